/*
 * Lights an icon while there is a limited sale other than the one last seen in the shop, or a new
 * scrip trade notice. Opening the shop marks both as seen.
 */
using UnityEngine;

/// <summary>
/// ショップのセール表示:限定セールかスクリップ交換の新着があればアイコンを出す。ショップを開くと既読になる
/// </summary>
public class ShopSaleCheck : MonoBehaviour
{
	public static int limitedID = -1;					// 限定セールのID(-1:なし)
	public static bool findScripTradeNotification;		// スクリップ交換の新着
	private static int seenLimitedID = -1;				// ショップで見た限定セール

	public GameObject icon;

	// ショップを開いた:今のセールと新着は見たことにする
	public static void IconOff()
	{
		seenLimitedID = limitedID;
		findScripTradeNotification = false;
	}

	public static bool IsIconOn()
	{
		// For example, limitedID 7 after IconOff gives off, and a new sale with ID 8 turns the
		// icon on again.
		return (limitedID != -1 && limitedID != seenLimitedID) || findScripTradeNotification;
	}

	void Update()
	{
		if (icon.activeSelf != IsIconOn())
		{
			icon.SetActive(IsIconOn());
		}
	}
}
