/*
 * Shows one mail's title, body, date and sender, and sets up its two buttons from the mail's gift
 * count and state. setData fills the labels and decides whether the second button claims gifts or
 * deletes the mail; UIButtonMessage then calls the chosen handler by name. The static isClick flag
 * blocks repeated presses. Only OnStart and the two replies to the delete dialog clear it, so
 * after clickOK or clickGetItem it stays set.
 */
using UnityEngine;

public class Friend_MailWindow : MonoBehaviour {
	
	public UILabel Title;		//タイトル
	public UILabel Body;		//本文
	public UILabel dateTime;	//日付
	public UILabel fromName;	//送信したユーザーネーム

	public UIDraggablePanel drag_panel;		//ドラックペインの場所リセットのため

	private Friend_Main.Mail mailDat;
	public GameObject okBtn;
	public GameObject dlBtn;
	/// <summary>
	/// Static, so every instance shares the same press lock.
	/// </summary>
	public static bool isClick = false;

	public GameObject mailwindow;
	public GameObject giftIcon;

	// Use this for initialization
	private void OnStart () {
		isClick = false;
		drag_panel.ResetPosition ();
	}

	//呼び出したら有効化して中身を入れる
	public void setData(Friend_Main.Mail mail) {

		mailwindow.SetActive (true);

		mailDat = mail;
		Title.text = mailDat.title;
		Body.text = mailDat.body;
		dateTime.text =  mailDat.toStringRegDate ();
		fromName.text = "From："+ mailDat.from_name;


		UILabel tbutton = okBtn.transform.FindChild("ButtonText").GetComponent<UILabel>();
		UIButtonMessage bt = okBtn.GetComponent<UIButtonMessage>();
		tbutton.text = "OK";
		bt.functionName = "clickOK";

		UILabel bbutton = dlBtn.transform.FindChild("ButtonText").GetComponent<UILabel>();
		UIButtonMessage bb = dlBtn.GetComponent<UIButtonMessage>();

		//ギフトがあったら　＆　	state == 3		か			|| 2
		if( mail.gift_num > 0 && (mail.state == 3 || mail.state == 2)){
			bbutton.text = "受け取る";
			bb.functionName = "clickGetItem";
			giftIcon.SetActive(true);
		}else{
			bbutton.text = "削除";
			bb.functionName = "clickDelete";
			giftIcon.SetActive(false);
		}


	}

	//OK
	private void clickOK() {
		if (isClick) {
			return;
		}
		//多重禁止
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		//NGUIのアレ
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
	}
	
	//消す
	private void clickDelete() {
		if (isClick) {
			return;
		}
		//多重禁止
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		// The yes/no dialog calls deleteReadingMailYes or deleteReadingMailNo on this object, and
		// both of them clear isClick.
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[30],
			Vector2.zero, gameObject, "deleteReadingMailYes", "はい",  gameObject, "deleteReadingMailNo", "いいえ",  false, "プレミアムメモリアを返喚する");

	}


	private void deleteReadingMailYes()
	{
		MainMenuScript.closeMenuWindow();
		JalvodexUtility.PlaySE_OK();
		isClick = false;
		// Walks up the hierarchy to the object named Menu_Friend to reach its Friend_Main.
		Transform friendMenu = Find.FindParent(this.gameObject.transform, "Menu_Friend");
		friendMenu.GetComponent<Friend_Main>().deleteReadingMail();
	}

	private void deleteReadingMailNo()
	{
		MainMenuScript.closeMenuWindow();
		JalvodexUtility.PlaySE_OK();
		isClick = false;
	}


	//アイテム取る
	private void clickGetItem() {
		if (isClick) {
			return;
		}
		//多重禁止
		isClick = true;

		JalvodexUtility.PlaySE_OK();

		// A mail without a gift script opens the receive screen through getMailGift, and one with
		// a script opens it through setGiftList.
		if( mailDat.gift_script == null){
			//以前の仕様の受取画面
			MainMenuScript.changeBodyMenu("Menu_Friend",Friend_Main.GobjMyself,"getMailGift",null,false,true);
		}else{
			//新送信仕様の受取画面
			MainMenuScript.changeBodyMenu("Menu_Friend",Friend_Main.GobjMyself,"setGiftList",null,false,true);
		}



	}


}
