/*
 * Confirmation window whose No button plays a sound and hides it.
 */
using UnityEngine;

/// <summary>
/// スクリップ交換の確認ウィンドウ(いいえで閉じる)
/// </summary>
public class ScripShopExWindow : MonoBehaviour
{
	public void selectNo()
	{
		SoundDrv.PlaySe("se1001");
		gameObject.SetActive(false);
	}
}
