/*
 * Shows one row of the incoming friend-request list and opens screens for that request. setData
 * copies the request into the labels and clears the click lock. A tap stores the request in
 * Friend_Main.selectReqFriendDat and opens the agree window. A long tap stores the friend and
 * calls goFriendUnitInfo.
 */
using UnityEngine;

public class Friend_RequestDragContents : MonoBehaviour
{
	public UILabel userName;
	public UILabel hp;
	public UILabel jobLv;
	public UILabel jobName;
	public UILabel rank;
	public UILabel date;
	public UISprite charaGra;
	public UISprite rareGra;

	private Friend_Main.RequestFriend reqFriend;
	/// <summary>
	/// Static, so a tap on any row locks every row until the next setData call.
	/// </summary>
	public static bool isClick = false;

	public void setData(Friend_Main.RequestFriend rFriend){
		reqFriend = rFriend;

		userName.text = rFriend.friend.name;
		hp.text = rFriend.friend.friend.Hp.ToString ();
		jobLv.text = "Lv." + rFriend.friend.friend.Lv.ToString ();
		jobName.text = rFriend.friend.friend.getName();
		charaGra.atlas.replacement = AssetLoader.GetCharaAtlas();
		// A gid of 12 selects "Menu_Job_012_0".
		charaGra.spriteName = string.Format("Menu_Job_{0:D3}_0", rFriend.friend.friend.getGid());
		
		string iconName = MenuCommon.getGradeIconName(rFriend.friend.friend);
		if( string.IsNullOrEmpty( iconName ) ) {
			rareGra.gameObject.SetActive( false );
		} else {
			rareGra.gameObject.SetActive( true );
			rareGra.spriteName = iconName;
		}
		rank.text = rFriend.friend.rank.ToString();
		date.text = rFriend.mail.reg_date.ToString(2);

		isClick = false;
	}

	private void WindowClick(){
		if(isClick)return;
		isClick = true;
		JalvodexUtility.PlaySE_OK();

		Friend_Main.selectReqFriendDat = reqFriend;
		MainMenuScript.changeBodyMenu("Menu_Friend",Friend_Main.GobjMyself,"agreeWiindowStart",null,false,true);
	}

	private void LongTap(){
		if(isClick)return;
		isClick = true;
		Friend_Main.selectFriendDat = reqFriend.friend;
		Transform parentTra = Find.FindParent(gameObject.transform, "Menu_Friend");
		parentTra.GetComponent<Friend_Main>().goFriendUnitInfo();
	}

}
