/*
 * Confirmation window for a character series. dispWindow stores the character, premium skill and
 * weapon and fills in the labels. Yes and the debug button hide the window and start
 * initial-character creation for the selected series. No only hides it. Info hides it, builds a
 * level-1 character with a dummy equipped weapon and opens the party equipment screen with them.
 * IsDisplayInfo tells callers the window was hidden for that screen, and reopen shows it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RookieBonusWindow : MonoBehaviour {

	public UILabel title = null;
	public UISprite icon = null;
	public UILabel info = null;
	public GameObject debug = null;


	m_unit_character		unitData=null;					//対象キャラ
	int						premiumSkillId = 0;				//使用するプレミアムスキル
	m_unit_weapon			weaponData = null;				//貰える武器

	bool	isDisplayInfo = false;

	public bool IsDisplayInfo {
		get{ return isDisplayInfo; }
	}

	// Use this for initialization
	void Start () {
		// The window is centred on x and y with its depth kept, then hidden until dispWindow is
		// called.
		gameObject.transform.localPosition = new Vector3(0.0f,0.0f,gameObject.transform.localPosition.z);
		gameObject.SetActive(false);
		isDisplayInfo = false;
		debug.SetActive(false);
	}

	/*
	 * ウィンドウを表示します.
	*/
	public void dispWindow(string series_name,m_unit_character unit_data,int premium_skill_id,m_unit_weapon weapon_data){
		isDisplayInfo = false;
		unitData =unit_data;
		premiumSkillId = premium_skill_id;
		weaponData = weapon_data;
		
		gameObject.SetActive(true);
		title.text = string.Format("「{0}」\nで良いですか？",series_name);
		icon.atlas = AssetLoader.GetCharaAtlas(); 
		// Gid is zero-padded to three digits, so Gid 7 gives Menu_Job_007_0.
		icon.spriteName = string.Format("Menu_Job_{0:D3}_0",unitData.Gid);
		info.text = string.Format("チュートリアル終了後に\n「{0}」を\nプレゼントします",unitData.Name);

	}
	public void reopen(){
		isDisplayInfo = false;
		gameObject.SetActive(true);

	}



	public void pushYes(){
		SoundDrv.PlaySe("se1001");
		gameObject.SetActive(false);
		GameObject aa = new GameObject("character_initcharacter_apiobj");
		Character_initcharacter character_initcharacterObj= (Character_initcharacter)aa.AddComponent<Character_initcharacter>();
		// SelectSeries is sent plus one, so series 0 goes out as 1. The last argument is false
		// here and true in pushDebug, which is otherwise the same.
		character_initcharacterObj.startCreate(0,TitleDesignation.TitleDesignationObject.GetComponent<TitleDesignation>().SelectSeries+1,false);

	}

	public void pushNo()
	{
		SoundDrv.PlaySe("se1001");
		gameObject.SetActive(false);
		return;
	}
	
	/// <summary>
	/// This needs dispWindow to have run first, because it reads unitData and weaponData without a
	/// null check.
	/// </summary>
	public void pushInfo()
	{
		isDisplayInfo = true;
		//SE再生
		SoundDrv.PlaySe("se1001");
		gameObject.SetActive(false);

			
		// The character shown is built from master base stats at level 1 with no experience, plus
		// the stored premium skill.
		u_character showChara = new u_character();
		showChara.Id = "-1";
		showChara.Uid = 0;
		showChara.Cid = unitData.Cid;
		showChara.Rare = unitData.Rare;
		showChara.Exp = 0;
		showChara.Lv = 1;
		showChara.Hp = unitData.Hp;
		showChara.Str = unitData.Str;
		showChara.Int = unitData.Int;
		showChara.Agi = unitData.Agi;
		showChara.Luk = unitData.Luk;
		showChara.PremiumSkillID = premiumSkillId;


		// 装備中武器ダミーのセット
		if (Menu_GuestSelectScript.GuestItemDisplay == null) Menu_GuestSelectScript.GuestItemDisplay = new List<u_item>();
		
		Menu_GuestSelectScript.GuestItemDisplay.Clear();
		u_item dummy = new u_item();
		dummy.Id = "-1";
		dummy.Uid = showChara.Uid;
		dummy.Iid = weaponData.Id;
		dummy.Kind = 0;
		dummy.Exp = 0;
		dummy.Lv = 1;
		// OwnerId copies the character's Id of -1, and EquipSlot 0 places the weapon in the first
		// slot.
		dummy.OwnerId = showChara.Id;
		dummy.EquipSlot = 0;
		dummy.Hp = weaponData.Hp;
		dummy.Str = weaponData.Str;
		dummy.Agi = weaponData.Agi;
		dummy.Int = weaponData.Int;
		dummy.Luk = weaponData.Luk;
		dummy.Def = weaponData.Def;
		dummy.Mdef = weaponData.Mdef;

		Menu_GuestSelectScript.GuestItemDisplay.Add(dummy);

		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", showChara,false,true);
	}
	public void pushDebug(){
		gameObject.SetActive(false);
		GameObject aa = new GameObject("character_initcharacter_apiobj");
		Character_initcharacter character_initcharacterObj= (Character_initcharacter)aa.AddComponent<Character_initcharacter>();
		character_initcharacterObj.startCreate(0,TitleDesignation.TitleDesignationObject.GetComponent<TitleDesignation>().SelectSeries+1,true);	
	}
}
