/*
 * Handles the quest menu's options when an inventory is full: go to the character or item list,
 * fusion or alchemy, or buy more inventory space with gems. Each expand button opens a yes/no
 * dialog whose yes button calls the matching exec method by name on MenuQuestScriptObject. That
 * method checks the gem balance, blocks input and attaches an API component to a new GameObject.
 * finishExpand then removes the input block and shows a completion dialog whose button runs
 * goGenMapItem, which rebuilds the quest menu through genMapItem.
 */
using UnityEngine;
using System.Security.Cryptography;


public partial class Menu_QuestScript : BodyMenuBase
{

	private void pushGotoCharacterListButton( )
	{
		SoundDrv.PlaySe( "se1001" );

		// The character list and item list buttons differ only in IsPartyMemberFront (true here,
		// false for items) and in the catalog category passed to setItemList.
		Menu_PartyScript.IsSetRemoveButton			= false;
		Menu_PartyScript.IsPartyMemberFront			= true;
		Menu_PartyScript.IsInitializeFilter			= true;
		MenuCommon.expRatioCheckFlag		= true;

		MainMenuScript.changeBodyMenu(
			"Menu_ItemList",
			Menu_ItemListScript.MenuItemListScriptObject,
			"setItemList",
			new Menu_ItemListScript.ItemListCategoryIndexSet( MenuCommon.ItemCatalogCategory.CharacterList ),
			false,
			true );
	}

	private void pushGotoFusionButton()
	{
		SoundDrv.PlaySe( "se1001" );

		MainMenuScript.changeBodyMenu( "Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setFusionTopMenu", null, false, true );
	}

	private void pushExpandCharacterInventoryButton()
	{
		SoundDrv.PlaySe( "se1001" );

		// The dialog text is formatted with the gem cost of the expansion, and yes calls
		// execExpandCharacterInventory.
		MainMenuScript.dispMenuWindow(
			MenuCommon.WindowType.YES_NO,
			string.Format( MenuCommon.WindowTextDataDict[ 51 ], Define.getUseGemNum( Define.eUseGemDefine.MEMORIA_EXTEND ) ),
			Vector2.zero,
			MenuQuestScriptObject,
			"execExpandCharacterInventory", "はい",
			null, null,
			"いいえ" );
		return;
	}

	private void pushGotoItemListButton( )
	{
		SoundDrv.PlaySe( "se1001" );

		Menu_PartyScript.IsSetRemoveButton			= false;
		Menu_PartyScript.IsPartyMemberFront			= false;
		Menu_PartyScript.IsInitializeFilter			= true;
		MenuCommon.expRatioCheckFlag		= true;

		MainMenuScript.changeBodyMenu(
			"Menu_ItemList",
			Menu_ItemListScript.MenuItemListScriptObject,
			"setItemList",
			new Menu_ItemListScript.ItemListCategoryIndexSet( MenuCommon.ItemCatalogCategory.ItemList ),
			false,
			true );

	}

	// 合成
	private void pushGotoAlchemyButton()
	{
		SoundDrv.PlaySe( "se1001" );

		MainMenuScript.changeBodyMenu( "Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setAlchemyTopMenu" , null , false , true );
	}

	private void pushExpandItemInventoryButton( )
	{
		SoundDrv.PlaySe( "se1001" );
		
		MainMenuScript.dispMenuWindow(
			MenuCommon.WindowType.YES_NO,
			string.Format( MenuCommon.WindowTextDataDict[ 52 ], Define.getUseGemNum( Define.eUseGemDefine.ITEM_EXTEND ) ),
			Vector2.zero,
			MenuQuestScriptObject,
			"execExpandItemInventory", "はい",
			null, null,
			"いいえ" );
		return;
	}

	private void execExpandCharacterInventory( )
	{
		SoundDrv.PlaySe( "se1001" );

		MainMenuScript.closeMenuWindow();
		// Only checks that the balance is above zero, not that it covers the cost shown in the
		// dialog; with zero gems, message 14 is shown instead.
		if( MenuCommon.UserPoint.Gem > 0 ) {
			// The input mask stays up until finishExpand closes it.
			MainMenuScript.dispMenuInputMask();
			GameObject apiObj = new GameObject( "character_expandinventory_apiobj" );
            Character_expandinventory apiClass = apiObj.AddComponent<Character_expandinventory>();
			// The component is passed the current character inventory count.
			apiClass.startSet( MenuCommon.UserUnit.InventoryNum );
		} else {
			MainMenuScript.dispMenuWindow(
				MenuCommon.WindowType.OK,
				MenuCommon.WindowTextDataDict[ 14 ],
				Vector2.zero );
		}
		return;
	}

	private void execExpandItemInventory( )
	{
		SoundDrv.PlaySe( "se1001" );

		MainMenuScript.closeMenuWindow();
		// Same flow as the character expansion, using the item inventory count.
		if( MenuCommon.UserPoint.Gem > 0 ) {
			MainMenuScript.dispMenuInputMask();
			GameObject apiObj = new GameObject( "item_expandinventory_apiobj" );
			Item_expandinventory apiClass = apiObj.AddComponent<Item_expandinventory>();
			apiClass.startSet( MenuCommon.UserItem.InventoryNum );
		} else {
			MainMenuScript.dispMenuWindow(
				MenuCommon.WindowType.OK,
				MenuCommon.WindowTextDataDict[ 14 ],
				Vector2.zero );
		}
		return;
	}

	public static void finishExpand()
	{
		MainMenuScript.closeMenuInputMask();
		MainMenuScript.dispMenuWindow(
			MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[ 53 ],
			Vector2.zero,
			menuQuestScriptObject,
			"goGenMapItem", "はい" );
		// Runs as soon as the dialog is shown; goGenMapItem runs later, when the player presses
		// the button.
		IsQuestSelect			= false;
	}

	private void goGenMapItem()
	{
		MainMenuScript.closeMenuWindow();

		SoundDrv.PlaySe( "se1001" );

		MainMenuScript.changeBodyMenu("Menu_Quest", MenuQuestScriptObject, "genMapItem" , null , true , true );
	}
}
