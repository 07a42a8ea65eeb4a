using UnityEngine;

namespace IdxResCS {
	/// <summary>
	/// BgmData:BGMの一覧(IdxRes_Bgm)
	/// </summary>
	public class BgmData {
		/// <summary> ID </summary>
		public int id;

		/// <summary> ID文字列(バンク名) </summary>
		public string strId;

		/// <summary> バトルで使うBGM(先にダウンロードする) </summary>
		public bool isBattle;
	}
}
