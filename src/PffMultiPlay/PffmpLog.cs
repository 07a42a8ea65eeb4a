using UnityEngine;

namespace PffMultiPlay
{
	/// <summary>
	/// マルチプレイマネージャーに付くログ用コンポーネント
	/// （ログの中身はマネージャー自身が queueDebugLog に持つ）
	/// </summary>
	public class PffmpLog : MonoBehaviour
	{
	}
}
