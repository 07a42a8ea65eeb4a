/*
 * Fills a friend-request panel with another user's character, rank and message, then handles its
 * buttons. Character info opens the party equip menu for that character and shows the user's
 * items. Request asks a yes/no question, and a yes calls requestStart on the Friend_Main found on
 * the ancestor named "Menu_Friend". Cancel presses the main menu's back button. One isClick flag
 * blocks repeated taps, and only OnStart, clickOK or clickNo clear it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Friend_Request : MonoBehaviour {
	public UILabel userName;
	public UILabel hp;
	public UILabel jobLv;
	public UILabel jobName;
	public UILabel userRank;
	public UILabel userMessage;
	public UISprite charaGra;
	public UISprite rareGra;

	//設定
	private List<u_item> itemList;
	private u_character Chara;

	private bool isClick = false;

	public void OnStart(){
		isClick = false;
	}

	public void setData(u_character chara, List<u_item> i_list,string name,string message, int rank){
		itemList = i_list; Chara = chara;

		userName.text = name;
		userMessage.text = message;
		hp.text = chara.Hp.ToString ();
		jobLv.text = "Lv." + chara.Lv.ToString ();
		jobName.text = chara.getName();
		userRank.text = rank.ToString();
		charaGra.atlas.replacement = AssetLoader.GetCharaAtlas();
		// The job id is padded to three digits, so a gid of 7 gives "Menu_Job_007_0".
		charaGra.spriteName = string.Format("Menu_Job_{0:D3}_0", chara.getGid());
		
		string iconName = MenuCommon.getGradeIconName(chara);
		// An empty grade icon name hides the rarity sprite instead of showing a blank one.
		if( string.IsNullOrEmpty( iconName ) ) {
			rareGra.gameObject.SetActive( false );
		} else {
			rareGra.gameObject.SetActive( true );
			rareGra.spriteName = iconName;
			Utility.Log (iconName);
		}
	}

	private void charaInfoClick(){
		if( isClick ) return;
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		// The static hands this user's items to the guest display before the party menu opens.
		Menu_GuestSelectScript.GuestItemDisplay = itemList;
		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", Chara ,false,true);
	}

	// フレンド申請ボタン
	private void requestClick(){
		if( isClick ) return;
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO,"このユーザーに\nフレンド申請しますか？", Vector2.zero, gameObject, "clickOK", "はい", gameObject, "clickNo", "いいえ", false);
	}

	private void clickOK(){
		isClick = false;
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.closeMenuWindow();
		Transform parentTra = Find.FindParent(gameObject.transform, "Menu_Friend");
		parentTra.GetComponent<Friend_Main>().requestStart();
	}
	private void clickNo(){
		isClick = false;
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.closeMenuWindow();
	}

	// キャンセル
	private void cancelClick(){
		if( isClick ) return;
		isClick = true;

		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
	}
}
