/*
 * Shows one entry of the incoming friend request list and handles its buttons. setData fills in
 * the labels, job sprite and grade icon. The agree and delete taps open a yes/no window whose
 * answers are routed by method name to clickAgreeOK, clickDeleteOK or clickNo on this object. The
 * accept and delete answers find the Friend_Main on the Menu_Friend ancestor to act on the
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class Friend_Agree : MonoBehaviour
{
	public UILabel userName;
	public UILabel hp;
	public UILabel jobLv;
	public UILabel jobName;
	public UILabel userRank;
	public UILabel userMessage;
	public UISprite charaGra;
	public UISprite rareGra;

	private List<u_item> itemList;
	private u_character Chara;
	/// <summary>
	/// Blocks repeated taps on this entry. It is set on the first tap and cleared only by the
	/// window answer handlers and OnStart.
	/// </summary>
	private bool	isClick;

	public void OnStart ()
	{
		isClick = false;
	}
	
	//フレンド申請リストのデータをセット
	public void setData(u_character chara,List<u_item> i_list, string name, string message, int rank)
	{
		itemList = i_list;
		Chara = chara;

		userName.text = name;
		userMessage.text = message;

		hp.text = chara.Hp.ToString();
		jobLv.text = "Lv." + chara.Lv.ToString();
		jobName.text = chara.getName();
		userRank.text = rank.ToString ();

		charaGra.atlas.replacement = AssetLoader.GetCharaAtlas();
		// The gid is padded to three digits, so gid 7 gives Menu_Job_007_0.
		charaGra.spriteName = string.Format("Menu_Job_{0:D3}_0",chara.getGid());
		
		string rareName = MenuCommon.getGradeIconName(chara);
		// An empty or null grade name hides the rarity icon.
		if(string.IsNullOrEmpty(rareName)){
			rareGra.gameObject.SetActive(false);
		} else {
			rareGra.gameObject.SetActive(true);
			rareGra.spriteName = rareName;
			Utility.Log(rareName);
		}
	}

	//ジョブ情報の確認
	private void charaInfoClick()
	{
		if (isClick)
		{
			return;
		}
		// This path never clears isClick, because the screen is switched away.
		isClick = true;
		
		//SE再生
		JalvodexUtility.PlaySE_OK();
		
		//以下他人のステータス画面に飛ぶ時に設定する
		Menu_GuestSelectScript.GuestItemDisplay = itemList;

		//ステータスウィンドウへ
		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", Chara, false, true );
	}

	//申請の承認
	private void agreeClick()
	{
		if (isClick)
		{
			return;
		}
		isClick = true;

		//SE再生
		JalvodexUtility.PlaySE_OK();

		// The callback names are strings dispatched to gameObject, so they must match the method
		// names below.
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO,
		                              "このユーザーの\nフレンド申請を承認しますか？",
		                              Vector2.zero,
		                              gameObject, "clickAgreeOK", "はい",
		                              gameObject, "clickNo", "いいえ",
		                              false,
		                              "プレミアムメモリアを返喚する");
	}

	private void clickAgreeOK()
	{
		isClick = false;

		//SE再生
		JalvodexUtility.PlaySE_OK();

		MainMenuScript.closeMenuWindow();
		
		// Walks up the hierarchy to the Menu_Friend object that owns the request list.
		Transform tr = Find.FindParent(this.gameObject.transform, "Menu_Friend");
		tr.GetComponent<Friend_Main>().requestAgree();
	}

	private void deleteClick()
	{
		if (isClick)
		{
			return;
		}
		isClick = true;

		//SE再生
		JalvodexUtility.PlaySE_OK();

		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO,
		                              "このユーザーの\nフレンド申請を削除しますか？",
		                              Vector2.zero,
		                              gameObject, "clickDeleteOK", "はい",
		                              gameObject, "clickNo", "いいえ",
		                              false,
		                              "プレミアムメモリアを返喚する");
	}

	private void clickDeleteOK()
	{
		isClick = false;

		//SE再生
		JalvodexUtility.PlaySE_OK();

		MainMenuScript.closeMenuWindow();

		Transform tr = Find.FindParent(this.gameObject.transform, "Menu_Friend");
		tr.GetComponent<Friend_Main>().deleteRequest();

	}

	private void clickNo()
	{
		isClick = false;

		//SE再生
		JalvodexUtility.PlaySE_OK();

		MainMenuScript.closeMenuWindow();
	}
}
