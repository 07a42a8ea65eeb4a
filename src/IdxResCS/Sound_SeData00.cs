using UnityEngine;

namespace IdxResCS {
	/// <summary>
	/// Sound_SeData00:SEパックの一覧(IdxRes_SoundNN)
	/// </summary>
	public class Sound_SeData00 {
		/// <summary> ID </summary>
		public int id;

		/// <summary> ID文字列(バンク名) </summary>
		public string strId;
	}
}
