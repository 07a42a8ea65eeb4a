/*
 * Runs the chocobo party confirmation screen, keeping five working slots of chocobo keys and a
 * leader index. Each entry fills slot 4 with a dungeon chocobo if it is empty, restores the static
 * saved party once, then rebuilds every member item and the HP and heal totals. Slot items call
 * back here to change the leader or to pick a chocobo.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_ChocoboParty : BodyMenuBase {
	
	public static Menu_ChocoboParty ChocoboEdit;
	public static GameObject ChocoboEditObj;
	public GameObject chocoboPartyEditObj;
	public ChocoboParty chocoboParty;
	
	public UILabel chocoboPartyHP;
	public UILabel chocoboPartyPray;
	
	public ItemTemplateEnabledManager enableSetting;
	
	/// <summary>
	/// Keys into MenuCommon.UserUnit.Chocobo, with an empty string for an unfilled slot; the getter
	/// returns this same array, so callers can change slots in place.
	/// </summary>
	private string[] tempParty = new string[5];
	public string[] TempParty {
		get {
			return tempParty;
		}
	}

	public static int beforeLeader = 0;
	private int tempLeaderIndex;
	public int TempLeaderIndex {
		get {
			return tempLeaderIndex;
		}
		set {
			tempLeaderIndex = value;
		}
	}

	private int tempPartySelectIndex;
	public int TempPartySelectIndex {
		get {
			return tempPartySelectIndex;
		}
	}

	/// <summary>
	/// Statics outlive this menu; the saved party and leader are copied in only while
	/// usedBeforeParty is false.
	/// </summary>
	public static bool usedBeforeParty = false;
	public static string[] beforeParty = new string[5];

	void Awake()
	{
		ChocoboEditObj = gameObject;
		ChocoboEdit = this;

		for( int i = 0; i < 5; i++ )
		{
			tempParty[i] = string.Empty;
		}
		tempLeaderIndex = 0;
	}
	
	public override GameObject Initialize()
	{
		return gameObject;
	}
	
	void chocoboPartyEdit()
	{
		//０頭目が空なら黄チョコを入れる
		if( string.IsNullOrEmpty( tempParty[4] ) == true )
		{
			// Takes the first isDungeonChocobo entry in dictionary order; if none exists, the slot
			// stays empty.
			foreach( KeyValuePair<string, u_character> character in MenuCommon.UserUnit.Chocobo )
			{
				if( character.Value.isDungeonChocobo )
				{
					tempParty[4] = character.Key;
					break;
				}
			}
		}

		MainMenuScript.changeCategory( MenuCommon.MenuType.Party );
		MainMenuScript.setUI( MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None );
		MainMenuScript.setSubCategoryName("出発確認", false);
		chocoboPartyEditObj.SetActive(true);

		//個度キャンセルしてなかったときのみ保存してある
		if( usedBeforeParty == false )
		{
			// Set before copying, so this restore runs once; saved keys the user no longer owns
			// are skipped and leave that slot unchanged.
			usedBeforeParty = true;
			for( int i = 0; i < 5; i++ )
			{
				if( ( string.IsNullOrEmpty( beforeParty[i] ) == false ) &&
				   ( MenuCommon.UserUnit.Chocobo.ContainsKey( beforeParty[i] ) == true ) )
				{
					tempParty[i] = beforeParty[i];
				}
			}
			tempLeaderIndex = beforeLeader;
		}
		

		int hp = 0;
		int pray = 0;

		for( int i = 0; i < 5; i++ )
		{
			MenuCommon.MemoriaSet memoriaSet = null;
			
			// メモリアハートをキャラクター(ID)でチェック
			if( ( string.IsNullOrEmpty( tempParty[i] ) == false ) &&
			    ( MenuCommon.UserUnit.Chocobo.ContainsKey( tempParty[i]) == true ) ) {
				// メモリアハートのデータと武器を取得
				memoriaSet = new MenuCommon.MemoriaSet();
				memoriaSet.Memoria = MenuCommon.UserUnit.Chocobo[tempParty[i]];
				if (!memoriaSet.Memoria.isDungeonChocobo) {
					// The first StrWeapon key selects a ChocoboWeaponData entry, whose WeaponID
					// gives the UnitWeaponData Id and LimitLv for the weapon.
					u_item option = new u_item( 2, MasterData.UnitWeaponData[MasterData.ChocoboWeaponData[memoriaSet.Memoria.getUnitData().StrWeapon[0]].WeaponID].Id, MasterData.UnitWeaponData[MasterData.ChocoboWeaponData[memoriaSet.Memoria.getUnitData().StrWeapon[0]].WeaponID].LimitLv );
					option.EquipSlot = 0;
					memoriaSet.Item.Add( option );
				}
				// パラメータ算出
				int addHp;
				int addPray;
				memoriaSet.calcPartyStatus( out addHp, out addPray );
				hp += addHp;
				pray += addPray;
			}
			// Empty or unowned slots get a null set and add nothing to the totals; the third
			// argument is false only for slot 4.
			chocoboParty.memberItem[i].Initialize(memoriaSet, (i == tempLeaderIndex), i == 4 ? false : true,false);
			if (memoriaSet != null) {
				chocoboParty.memberItem[i].transform.GetComponent<CatalogItemOption>().CharacterStatus = memoriaSet.Memoria;
			} else {
				chocoboParty.memberItem[i].transform.GetComponent<CatalogItemOption>().CharacterStatus = null;
			}
		}
		// パーティー全体HP,回復力を表示
		chocoboPartyHP.text = hp.ToString();
		int frame = BattleCommon.GetHealRate( hp, pray, 1.0f );
		chocoboPartyPray.text = frame.ToString();
		// Start stays disabled while the leader slot is empty, even if other slots are filled.
		enableSetting.setEnabled( string.IsNullOrEmpty( tempParty[tempLeaderIndex] ) == false );
	}
	
	public void selectChocoboLeader( int index )
	{
		// Tapping the current leader again goes to the item itself and leaves the index unchanged.
		if( index == tempLeaderIndex )
		{
			chocoboParty.memberItem[index].selectLeader();
		}
		else
		{
			tempLeaderIndex = index;
			for( int i = 0; i < 5; i++ )
			{
				chocoboParty.memberItem[i].setDispLeaderText( false );
				chocoboParty.memberItem[i].changeLeaderIcon( i == tempLeaderIndex );
			}
			enableSetting.setEnabled( string.IsNullOrEmpty( tempParty[tempLeaderIndex] ) == false );
		}
	}
	
	public void selectChocoboParty( int index )
	{
		SoundDrv.PlaySe("se1001");
		tempPartySelectIndex = index;
		MainMenuScript.changeBodyMenu( "Menu_ItemList", Menu_ItemListScript.MenuItemListScriptObject, "setItemList", new Menu_ItemListScript.ItemListCategoryIndexSet( MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter ), false, true );
	}
	
	void selectChocoboPartyStart()
	{
		// Uses the same check as the enable flag, so a tap while disabled does nothing.
		if( string.IsNullOrEmpty( tempParty[tempLeaderIndex] ) == false ) {
			// 出発画面へ
			SoundDrv.PlaySe("se1001");
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
		}
	}
}
