/*
 * One gift cell in the mail gift list. setData fills the icon, rarity frame and count from a
 * Friend_Main.Gift and remembers the owning list window. A tap toggles the selection, and
 * GetActiveItemID reports the gift id the window collects.
 */
using UnityEngine;

/// <summary>
/// メールのギフト一覧の一マス。タップで受け取る対象に選ぶ・外す
/// </summary>
public class Friend_MailItem : MonoBehaviour
{
	public UISprite icon;
	public UISprite rareFrame;
	public UILabel quantity;
	public GameObject checkMark;
	public GameObject receivedMark;

	private Friend_Main.Gift giftDat;
	private Friend_MailItemListWindow listWindow;
	private bool isSelect;

	public void setData(Friend_Main.Gift gift, Friend_MailItemListWindow window)
	{
		giftDat = gift;
		listWindow = window;
		icon.spriteName = MenuCommon.GetIconSprName(gift.item_category, gift.item_no);
		rareFrame.spriteName = MenuCommon.GetRarityFrameSprName(gift.item_category, gift.item_no);
		quantity.text = "x" + gift.item_quantity;
		// 受取済みのギフトは選べない。未受取のものは最初から選んだ状態にする
		receivedMark.SetActive(gift.flag != 0);
		// Example: flag 0 gives isSelect true with the check shown; flag 1 shows the received mark
		// and leaves the cell unselected.
		isSelect = (gift.flag == 0);
		checkMark.SetActive(isSelect);
	}

	/// <summary>選ばれていればギフトのID、そうでなければ-1</summary>
	public int GetActiveItemID()
	{
		// Received gifts and unselected gifts both give -1, so the caller can skip any negative
		// result.
		if (giftDat == null || giftDat.flag != 0 || !isSelect)
		{
			return -1;
		}
		return giftDat.id;
	}

	private void OnClick()
	{
		if (giftDat == null || giftDat.flag != 0)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		isSelect = !isSelect;
		checkMark.SetActive(isSelect);
		// Reports the change to the owning window. listWindow is set together with giftDat, so a
		// tap before setData returns above instead of reaching this call.
		listWindow.CheckSelectItemNum();
	}
}
