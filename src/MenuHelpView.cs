/*
 * Plays a click sound and hides the help panel when its OK button is pressed.
 */
using UnityEngine;

/// <summary>
/// メニューのヘルプ表示(OKで閉じる)
/// </summary>
public class MenuHelpView : MonoBehaviour
{
	public void pushOk()
	{
		SoundDrv.PlaySe("se1001");
		gameObject.SetActive(false);
	}
}
