/*
 * Friend search screen. It shows the player's own user ID and checks the typed friend ID. A valid
 * ID is stored in Friend_Main.searchFrienfID and the screen switches to the request window.
 */
using UnityEngine;

public class Friend_Search : MonoBehaviour {
	public UILabel ul_userID_myself;
	public UILabel ul_userID_friend;
	public UIInput ui_userID_friend;
	public UILabel ul_error_message;

	public void OnStart(){
		ui_userID_friend.text = ui_userID_friend.defaultText;
		ul_userID_myself.text = MenuCommon.UserCore.NativeUserID.ToString ();
		ul_error_message.text = string.Empty;
	}

	private void searchClick(){
		if( !CheckInput() ) return;
		
		Friend_Main.searchFrienfID = ui_userID_friend.text;
		MainMenuScript.changeBodyMenu("Menu_Friend",Friend_Main.GobjMyself,"requestWiindowStart",null,false,true);
		JalvodexUtility.PlaySE_OK();
	}

	private bool CheckInput() {
		bool ret = true;
		// If either check fails, the input goes back to its default text and a red error is shown.
		// OnSubmit clears that error.
		if( Utility.CheckSurrogateOrCombiningCharacter( ui_userID_friend.text ) ) {
			ret = false;
		} else if( !Utility.isIncludeFont( ui_userID_friend ) ) {
			ret = false;
		}
		if( !ret ) {
			ui_userID_friend.text = ui_userID_friend.defaultText;
			ul_error_message.text = "[ff0000]使用できない文字列が含まれています";
		}
		return ret;
	}
	
	// 検索入力ボックス
	private void OnSubmit() {
		ul_error_message.text = string.Empty;
	}
}
