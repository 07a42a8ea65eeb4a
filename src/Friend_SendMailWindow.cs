/*
 * Mail compose window for writing to a friend. SendMail checks the title and body in a fixed
 * order. The first failure shows an OK dialog and returns, and for an empty or disallowed field it
 * also resets that field to its default text. If every check passes, the title and body go to
 * Friend_Main.setMailDat. A yes/no dialog then follows, and its yes calls sendMailStart on
 * Friend_Main.
 */
using UnityEngine;

public class Friend_SendMailWindow : MonoBehaviour
{
	public UILabel Title;
	public UIInput TitleInput;
	public UILabel Body;
	public UIInput BodyInput;
	public UIDraggablePanel drag_panel;
	public UILabel ToName;

	public void OnStart () {
		setDefault();
	}
	public void setDefault(){
		TitleInput.text = TitleInput.defaultText;
		BodyInput.text = BodyInput.defaultText;
		drag_panel.ResetPosition();
	}

	public void setData(Friend_Main.Friend friend){
		ToName.text = "[ffd200]" + friend.name;
	}

	private void CancelClic(){
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
		// Clears the friend list rows' shared click lock so they respond again after this window
		// closes.
		Friend_FriendDragContents.isClick = false;
		setDefault();
	}

	private void SendMail(){
		JalvodexUtility.PlaySE_OK();
		TitleInput.text = Utility.ReplaceCodeChara(TitleInput.text);
		// The body checks below read the Body label's text, while setMailDat receives
		// BodyInput.text.
		Body.text = Utility.ReplaceCodeChara(Body.text);
		if(TitleInput.text == TitleInput.defaultText || string.IsNullOrEmpty(TitleInput.text)){
			TitleInput.text = TitleInput.defaultText;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"タイトルを入力してください", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}
		// Up to 20 characters are allowed, so a 21-character title is rejected.
		if(TitleInput.text.Length > 20){
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"タイトルが長過ぎます", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}
		if(Body.text == BodyInput.defaultText || string.IsNullOrEmpty(Body.text)){
			BodyInput.text = BodyInput.defaultText;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"本文を入力してください", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}
		// A body of 257 characters or more is rejected.
		if(Body.text.Length > 256){
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"本文が文字数制限を超えています", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}
		if( Utility.CheckSurrogateOrCombiningCharacter( Body.text ) ) {
			BodyInput.text = BodyInput.defaultText;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"本文に使用できない\n文字列が含まれています", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}
		if( Utility.CheckSurrogateOrCombiningCharacter( TitleInput.text ) ) {
			TitleInput.text = TitleInput.defaultText;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"タイトルに使用できない\n文字列が含まれています", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}
		if( !Utility.isIncludeFont( TitleInput ) ) {
			TitleInput.text = TitleInput.defaultText;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"タイトルに使用できない\n文字列が含まれています", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}
		if( !Utility.isIncludeFont( BodyInput ) ) {
			BodyInput.text = BodyInput.defaultText;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,"本文に使用できない\n文字列が含まれています", Vector2.zero, null, null, "はい", null, null, "いいえ", false);
			return;
		}

		Utility.Log("Send Mail");
		Friend_Main.setMailDat(TitleInput.text,BodyInput.text);
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO,"この内容で\nメールを送信しますか？", Vector2.zero, Friend_Main.GobjMyself, "sendMailStart", "はい", null, null, "いいえ", false);
	}


}
