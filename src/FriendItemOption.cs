using UnityEngine;

/// <summary>
/// フレンド選択時の共通ボタンオプション
/// </summary>
public class FriendItemOption : MonoBehaviour {
	/// <summary>
	/// Button type chosen for a friend entry; defaults to 0.
	/// </summary>
	public int buttonType = 0;
}
