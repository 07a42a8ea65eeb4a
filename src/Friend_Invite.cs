/*
 * Shows how many invites remain and the invite code from Friend_Main.inviteDat. The LINE, Twitter
 * and mail buttons open that data's URL schemes. The info button opens a web view behind an input
 * mask with a close button.
 */
using UnityEngine;

public class Friend_Invite : MonoBehaviour {

	public UILabel inviteRemNum;
	public UILabel inviteCode;

	private void OnStart () {
		//残り人数
		inviteRemNum.text = "あと" + Friend_Main.inviteDat.rem_num + "人招待出来ます";
		//id
		inviteCode.text = Friend_Main.inviteDat.code;
	}

	private void clickLine()
	{
		Application.OpenURL (Friend_Main.inviteDat.scheme_line);
	}

	private void clickTwitter()
	{
		Application.OpenURL (Friend_Main.inviteDat.scheme_twitter);
	}

	private void clickMail()
	{
		Application.OpenURL (Friend_Main.inviteDat.scheme_mail);
	}
	
	private void clickInfo()
	{
		
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.setActiveWebView(true, DefineURL.InviteInfo, false);
	}
}
