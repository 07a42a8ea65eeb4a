/*
 * Shows one mail in the mail list. setData fills in the title, sender and date, and shows the gift
 * and new marks according to the mail's state. A tap opens the mail body, or in delete mode
 * toggles a check mark. The check mark adds or removes the mail's id in Friend_Main.deleteIdList
 * and enables the delete button only while that list is not empty.
 */
using UnityEngine;

public class Friend_MailDragContents : MonoBehaviour
{
	
	/// <summary>
	/// Static, so it is shared by every row and cleared by each setData call.
	/// </summary>
	private static bool  isClick;

	public UILabel dateTime;
	public UILabel fromName;
	public UILabel Title;
	public UILabel giftNum;
	public UnityEngine.GameObject goNew;
	public UnityEngine.GameObject goCheckMark;
	public UnityEngine.GameObject goGift;
	public UnityEngine.GameObject goItemNumObj;
	public UISprite window;

	private Friend_MailWindow friendW;

	private Friend_Main.Mail mailDat;
	private bool isCheck;

	//メールデータをセット
	public void setData(Friend_Main.Mail mail)
	{
		mailDat = mail;

		Title.text = mail.title;
		// NGUI color markup draws the sender name in that color.
		fromName.text = "From："+ "[ffd200]" + mail.from_name;
		dateTime.text = mail.toStringRegDate();

		goNew.SetActive(false);
		goGift.SetActive(false);
		goCheckMark.SetActive(true);

		// States 0, 1 and 4 show neither mark. State 2 shows the gift mark, and state 3 shows the
		// gift mark plus the new mark. gift_num 1 shows the gift icon without a count; gift_num 3
		// shows the count 3.
		switch(mail.state){
		case 0:
			//online,サーバで登録済だけど確認してない時
			//nop
			break;
		case 1:
			//offline時、saveしてない時
			//nop			
			break;
		case 2:
			//タップ済み、未保存
			if (mail.gift_num > 0) {
							goGift.SetActive(true);
							if (mail.gift_num > 1) {
									goItemNumObj.SetActive (true);
									giftNum.text = mail.gift_num.ToString();
							} else {
									goItemNumObj.SetActive (false);
							}
			}
			break;
		case 3:
			//保存済（タップ済み、タップされていない状態
			if (mail.gift_num > 0) {
							goGift.SetActive(true);
							if (mail.gift_num > 1) {
									goItemNumObj.SetActive (true);
									giftNum.text = mail.gift_num.ToString();
							} else {
									goItemNumObj.SetActive (false);
							}
						}
					
			goNew.SetActive(true);
			break;
		case 4:
			//削除済
			//nop
			break;
		}

			// Clears the check mark shown at the start and makes the row tappable again.
			setSelect ();
		isClick = false;
		isCheck = false;
	}
	
	//詳細を開く
	private void ClicItem()
	{
		//削除実行リストOpen時
		if (Friend_MailList.is_deleteMode)
		{
			ClicCheckBox();
		}
		else
		{
			if(isClick){
				return;
			}
			isClick = true;
			
			//SE再生
			JalvodexUtility.PlaySE_OK();
			
			Friend_Main.selectMailDat = mailDat;
			
			//メール本文画面へ切り替え
			MainMenuScript.changeBodyMenu("Menu_Friend",
			                              Friend_Main.GobjMyself,
			                              "getMailBody",
			                              null,false,true);
		}
	}

	//メールを触っていない時の表示
	public void setUnSelect()
	{
		if (mailDat == null) {
						return;
				}
		// In states 2 and 3 the row is greyed out and its collider is turned off, so it cannot be
		// tapped.
		if ((mailDat.state == 2) || (mailDat.state == 3) ) {
			window.color = Color.grey;
			this.gameObject.GetComponent<Collider>().enabled = false;}
		goCheckMark.SetActive (false);
	}

	//メールを触った時の表示
	public void setSelect()
	{
		window.color = Color.white;
		this.gameObject.GetComponent<Collider>().enabled = true;
		goCheckMark.SetActive (false);
		isCheck = false;
	}

	private void ClicCheckBox()
	{
		if (isCheck)
		{
			isCheck = false;
			Friend_Main.deleteIdList.Remove(mailDat.id);
			MainMenuScript.updateDeleteWindow(Friend_Main.deleteIdList.Count);
			goCheckMark.SetActive (false);
			// Unchecking the last mail disables the delete button.
			if(Friend_Main.deleteIdList.Count <= 0)
			{
				MainMenuScript.DeleteWindowObject.transform.FindChild("DeleteButton").GetComponent<UIButton>().isEnabled = false;
			}
			JalvodexUtility.PlaySE_OK();
		}
		else
		{
			isCheck = true;
			Friend_Main.deleteIdList.Add(mailDat.id);
			MainMenuScript.updateDeleteWindow(Friend_Main.deleteIdList.Count);
			goCheckMark.SetActive(true);
			if(Friend_Main.deleteIdList.Count > 0)
			{
				MainMenuScript.DeleteWindowObject.transform.FindChild("DeleteButton").GetComponent<UIButton>().isEnabled = true;
			}
			JalvodexUtility.PlaySE_OK();
		}
	}

}
