/*
 * Shows one friend in the friend list and handles its delete, mail and info buttons. Each button
 * first stores this friend in Friend_Main.selectFriendDat. Delete opens a yes/no window: yes goes
 * to deleteFriendAccept on Friend_Main.GobjMyself, and no goes to CloseWindow here. Mail switches
 * to the send-mail view, and info asks the Menu_Friend parent to show the unit.
 */
using UnityEngine;

public class Friend_FriendDragContents : MonoBehaviour
{
	
	public UILabel userName;
	public UILabel jobLv;
	public UILabel jobName;
	public UILabel rank;
	public UILabel lastLogin;
	public UISprite charaGra;
	public UISprite rareGra;

	Friend_Main.Friend Friend;
	/// <summary>
	/// Static, so one tap blocks every row until CloseWindow runs or Friend_FriendList.OnStart
	/// resets it.
	/// </summary>
	public static bool isClick;
	
	//フレンドデータをセット
	public void setData(Friend_Main.Friend friend)
	{
		Friend = friend;
		userName.text = friend.name;
		jobLv.text = "Lv." + friend.friend.Lv.ToString();
		jobName.text = friend.friend.getName();
		
		charaGra.atlas.replacement = AssetLoader.GetCharaAtlas();
		charaGra.spriteName = string.Format("Menu_Job_{0:D3}_0",friend.friend.getGid());
		string rareName = MenuCommon.getGradeIconName(friend.friend);
		if(string.IsNullOrEmpty(rareName)){
			rareGra.gameObject.SetActive(false);
		} else {
			rareGra.gameObject.SetActive(true);
			rareGra.spriteName = rareName;
		}
		rank.text = friend.rank.ToString();
		// last_login counts days. Zero or a negative value shows today, and 3 shows 3日前.
		if(friend.last_login <= 0)
		{
			lastLogin.text = "最終プレイ：今日";
		} else {
			lastLogin.text = "最終プレイ：" + friend.last_login + "日前";
		}
	}

	//削除
	private void friendDeleteClick()
	{
		//クリック防御
		if (isClick)
		{
			return;
		}
		isClick = true;

		Friend_Main.selectFriendDat = Friend;

		//SE再生
		JalvodexUtility.PlaySE_OK();
		
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO,
		                              string.Format(MenuCommon.WindowTextDataDict[32],Friend.name),
		                              Vector2.zero,
		                              Friend_Main.GobjMyself, "deleteFriendAccept", "はい",
		                              gameObject, "CloseWindow", "いいえ",
		                              false,
		                              "プレミアムメモリアを返喚する");
	}

	//メール
	private void friendMailClick()
	{
		//クリック防御
		if (isClick)
		{
			return;
		}
		isClick = true;
		
		//SE再生
		JalvodexUtility.PlaySE_OK();

		Friend_Main.selectFriendDat = Friend;

		//メール画面へ切り替え
		MainMenuScript.changeBodyMenu("Menu_Friend",
		                              Friend_Main.GobjMyself,
		                              "sendMailSet",
		                              null,false,true);
	}

	//ステータス画面
	private void frienfInfoClick()
	{
		//SE再生
		JalvodexUtility.PlaySE_OK();
		
		Friend_Main.selectFriendDat = Friend;
		Transform tr = Find.FindParent (this.gameObject.transform, "Menu_Friend");
		tr.GetComponent<Friend_Main> ().goFriendUnitInfo ();
	}

	private void CloseWindow()
	{
		isClick = false;
		
		//SE再生
		JalvodexUtility.PlaySE_OK();
		
		MainMenuScript.closeMenuWindow();
	}
}
