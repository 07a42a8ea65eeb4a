using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_ItemListScript : BodyMenuBase
{
	// この画面のオブジェクトをスタティックで保持。
	private static GameObject menuItemListScriptObject;

	public static GameObject MenuItemListScriptObject 
	{
		get { return menuItemListScriptObject; }
	}
	
	// カタログ表示中の項目	
	private static MenuCommon.ItemCatalogCategory catalogCategory;

	public static MenuCommon.ItemCatalogCategory CatalogCategory 
	{
		get { return catalogCategory; }
		set { catalogCategory = value; }
	}

	// 売りだし中かどうか	
	private static bool isSellMode;

	public static bool IsSellMode 
	{
		get { return isSellMode; }
	}

	// 売る装備	
	private static List<string> sellIDList;

	public static List<string> SellIDList 
	{
		get { return sellIDList; }
		set { sellIDList = value; }
	}

	// 選択しているキャラ	
	private static int selectCharacterIndex;

	public static int SelectCharacterIndex 
	{
		get { return selectCharacterIndex; }
		set { selectCharacterIndex = value; }
	}

	// 選択しているスロット	
	private static int selectSlotIndex;

	public static int SelectSlotIndex 
	{
		get { return selectSlotIndex; }
		set { selectSlotIndex = value; }
	}

	// 選択しているサポーター	
	private static int selectSupportIndex;

	public static int SelectSupportIndex 
	{
		get { return selectSupportIndex; }
		set { selectSupportIndex = value; }
	}

	/// <summary>
	/// Grid layout: item n sits at column n % 5 and row n / 5. For example, item 7 is at column 2,
	/// row 1, which is (-250 + 240, 100 - 120) = (-10, -20).
	/// </summary>
	public static readonly Vector3 CatalogItemBasePosition = new Vector3( - 250.0f, 100.0f, 0.0f ); // カタログアイテムの基本位置。
	public static readonly float CatalogItemSetOffsetWidth = 120.0f; // カタログアイテムセットのオフセット。横。
	public static readonly float CatalogItemSetOffsetHeight = - 120.0f; // カタログアイテムセットのオフセット。縦。
	public static readonly int CatalogItemSetSideNum = 5; // カタログアイテムセットの横の個数。

	/// <summary>
	/// In equipment-creation material selection there are two per row. For example, item 3 is at
	/// column 1, row 1, which is offset (298, -84) from the base position.
	/// </summary>
	public static readonly float CatalogItemEquipSetOffsetWidth = 298.0f; // カタログアイテムセットのオフセット。横。(装備作成画面での素材選択)
	public static readonly float CatalogItemEquipSetOffsetHeight = - 84.0f; // カタログアイテムセットのオフセット。縦。(装備作成画面での素材選択)
	public static readonly int CatalogItemEquipSetSideNum = 2; // カタログアイテムセットの横の個数。(装備作成画面での素材選択)

	public static readonly Vector3 OverFusionNumBasePosition = new Vector3( - 40.0f, - 38.0f, - 20.0f ); // カタログ品目のオーバー進化数表示の座標。
	public static readonly float OverFusionNumOffset = 8.0f; // カタログ品目のオーバー進化数表示のオフセット。
	
	/// <summary>
	/// One object is loaded per frame to spread creation cost across frames.
	/// </summary>
	public static readonly int CharaLoadNumPerFrame = 1; // 1フレームあたりのキャラ読み込み数。
	public static readonly int ItemLoadNumPerFrame = 1; // 1フレームあたりのアイテム読み込み数。

	public GameObject characterTemplate;
	public GameObject itemTemplate;
	public GameObject stockTemplate;
	public GameObject banpeiTemplate;

	public GameObject itemListParent;
	public GameObject itemListObject;
	public BodyCommonDraggableSetting dragSetting;
	
	// アイテムを装備させた時のキャラの見た目
	public GameObject equipViewObject_Weapon;
	public GameObject equipViewObject_Ability;
	
	// キャラ表示用カメラ
	public Camera itemListCamera;
	
	// 属性値表示位置
	public static readonly Vector3 AttributeBasePosition = new Vector3( 213.0f, 24.0f, - 50.0f );
	public static readonly Vector3 AttributeOffset = new Vector3( - 30.0f, 0.0f, 0.0f );
	public static readonly int AttributeLineNum = 5;
	
	// フィルターのチェックフラグ
	private bool isDispWeaponFilter;
	
	private bool isDispJobSkillFilter;
	
	private u_character listCharacterData; // 表示中のキャラ情報

	public u_character ListCharacterData
	{
		get { return listCharacterData; }
		set { listCharacterData = value; }
	}
	
	private u_item equipViewItem;
	
	private List<GameObject> itemData = new List<GameObject>(); // アイテムリスト
	
	private bool slotOverCheck; // スロットオーバーをチェックするかどうか
	
	/// <summary>
	/// Indexed by (int)catalogCategory, so its size must cover every category value. It is filled
	/// in Awake.
	/// </summary>
	private string[] catalogActivity = new string[ 26 ]; // カタログ表示時の説明文
	
	/// <summary>
	/// Same indexing as catalogActivity. An empty entry means no sub-category name is set. Index 0
	/// is deliberately empty.
	/// </summary>
	private string[] subCatalogName = new string[ 26 ]; // カタログ表示時のサブカテゴリー
	
	/// <summary>
	/// Search terms can be split on either a half-width or a full-width space.
	/// </summary>
	public static readonly char[] DelimiterChars = {
		' ',
		'　',
	}; // 全角アスキー混合検索用
	
	private string searchText; // 検索文
	
	private bool isSupportMode = false;
	
	private MainMenuScript mainMenuScript;
	
	/// <summary>
	/// Registers this instance in the static field and binds the shared tab and filter buttons to
	/// this object. Any screen that reads MenuItemListScriptObject sees the most recently awakened
	/// instance.
	/// </summary>
	private void Awake()
	{
		Menu_ItemListScript.menuItemListScriptObject = this.gameObject;

		mainMenuScript = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();

		// 説明文を生成。
		catalogActivity[ 0 ] = MenuCommon.ActivityTextDataDict[ 16 ];
		catalogActivity[ 1 ] = MenuCommon.ActivityTextDataDict[ 18 ];
		catalogActivity[ 2 ] = MenuCommon.ActivityTextDataDict[ 18 ];
		catalogActivity[ 3 ] = MenuCommon.ActivityTextDataDict[ 17 ];
		catalogActivity[ 4 ] = MenuCommon.ActivityTextDataDict[ 19 ];
		catalogActivity[ 5 ] = MenuCommon.ActivityTextDataDict[ 20 ];
		catalogActivity[ 6 ] = MenuCommon.ActivityTextDataDict[ 21 ];
		catalogActivity[ 7 ] = MenuCommon.ActivityTextDataDict[ 37 ];
		catalogActivity[ 8 ] = MenuCommon.ActivityTextDataDict[ 32 ];
		catalogActivity[ 9 ] = MenuCommon.ActivityTextDataDict[ 26 ];
		catalogActivity[ 10 ] = MenuCommon.ActivityTextDataDict[ 27 ];
		catalogActivity[ 11 ] = MenuCommon.ActivityTextDataDict[ 25 ];
		catalogActivity[ 12 ] = MenuCommon.ActivityTextDataDict[ 31 ];
		catalogActivity[ 13 ] = MenuCommon.ActivityTextDataDict[ 35 ];
		catalogActivity[ 14 ] = MenuCommon.ActivityTextDataDict[ 38 ];
		catalogActivity[ 15 ] = MenuCommon.ActivityTextDataDict[ 36 ];
		catalogActivity[ 16 ] = MenuCommon.ActivityTextDataDict[ 39 ];
		catalogActivity[ 17 ] = MenuCommon.ActivityTextDataDict[ 41 ];
		catalogActivity[ 18 ] = MenuCommon.ActivityTextDataDict[ 42 ];
		catalogActivity[ 19 ] = MenuCommon.ActivityTextDataDict[ 43 ];
		catalogActivity[ 20 ] = MenuCommon.ActivityTextDataDict[ 45 ];
		catalogActivity[ 21 ] = MenuCommon.ActivityTextDataDict[ 55 ];
		catalogActivity[ 22 ] = MenuCommon.ActivityTextDataDict[ 47 ];
		catalogActivity[ 23 ] = MenuCommon.ActivityTextDataDict[ 49 ];
		catalogActivity[ 24 ] = MenuCommon.ActivityTextDataDict[ 50 ];
		catalogActivity[ 25 ] = MenuCommon.ActivityTextDataDict[ 51 ];

		// サブカテゴリ―設定
		subCatalogName[ 0 ] = string.Empty;
		subCatalogName[ 1 ] = "メモリアステータス";
		subCatalogName[ 2 ] = "メモリアステータス";
		subCatalogName[ 3 ] = "メモリアリスト";
		subCatalogName[ 4 ] = "アイテムリスト";
		subCatalogName[ 5 ] = "レベルアップ";
		subCatalogName[ 6 ] = "EXフュージョン";
		subCatalogName[ 7 ] = "オーバーフュージョン";
		subCatalogName[ 8 ] = "スキルフュージョン";
		subCatalogName[ 9 ] = "レベルアップ";
		subCatalogName[ 10 ] = "EX錬金";
		subCatalogName[ 11 ] = "素材選択";
		subCatalogName[ 12 ] = "素材選択";
		subCatalogName[ 13 ] = "素材選択";
		subCatalogName[ 14 ] = "素材選択";
		subCatalogName[ 15 ] = "素材選択";
		subCatalogName[ 16 ] = "スキルフュージョン";
		subCatalogName[ 17 ] = "プラスチョコボ";
		subCatalogName[ 18 ] = "素材選択";
		subCatalogName[ 19 ] = "封印されし能力の解放";
		subCatalogName[ 20 ] = "リーダーメモリア";
		subCatalogName[ 21 ] = "素材選択";
		subCatalogName[ 22 ] = "解放されし能力の再封印";
		subCatalogName[ 23 ] = "メモリアリスト";
		subCatalogName[ 24 ] = "メモリアリスト";
		subCatalogName[ 25 ] = "プラスチョコボの上限解放";

		// スクロールビューはこの画面のものを登録しておく
		itemListParent.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();

		// タブ
		UIButtonMessage tab1 = MainMenuScript.ListTabObject.transform.Find( "ListTab_0/ON/ListTab" ).GetComponent<UIButtonMessage>(); // 武器
		UIButtonMessage tab2 = MainMenuScript.ListTabObject.transform.Find( "ListTab_1/ON/ListTab" ).GetComponent<UIButtonMessage>(); // メモリア
		UIButtonMessage tab3 = MainMenuScript.ListTabObject.transform.Find( "ListTab_2/ON/ListTab" ).GetComponent<UIButtonMessage>(); // アイテム
		UIButtonMessage tab4 = MainMenuScript.ListTabObject.transform.Find( "ListTab_3/ON/ListTab" ).GetComponent<UIButtonMessage>(); // プレミアムメモリア
		UIButtonMessage tab5 = MainMenuScript.ListTabObject.transform.Find( "ListTab_4/ON/ListTab" ).GetComponent<UIButtonMessage>(); // バンプールメモリア

		// 武器フィルター展開ボタン
		UIButtonMessage weaponFilterButton = MainMenuScript.ListTabObject.transform.Find( "ListTab_0/Button" ).GetComponent<UIButtonMessage>();

		// ジョブスキルフィルター展開ボタン
		UIButtonMessage jobSkillFilterButton = MainMenuScript.ListTabObject.transform.Find( "ListTab_3/Button" ).GetComponent<UIButtonMessage>();
		
		// Every tab row sends its messages to this object, so the method names below must exist on
		// this component. NGUI sends them by name.
		tab1.target = tab2.target = tab3.target = tab4.target = tab5.target
		            = weaponFilterButton.target = jobSkillFilterButton.target = this.gameObject;
		
		tab1.functionName = "pushTab0";
		tab2.functionName = "pushTab1";
		tab3.functionName = "pushTab2";
		tab4.functionName = "pushTab3";
		tab5.functionName = "pushTab4";
		weaponFilterButton.functionName = "pushWeaponFilter";
		jobSkillFilterButton.functionName = "pushJobSkillFilter";

		//2段表示。
		{
			UIButtonMessage tab6 = MainMenuScript.ListTab2Object.transform.Find( "ListTab_0/ON/ListTab" ).GetComponent<UIButtonMessage>(); // 武器
			UIButtonMessage tab7 = MainMenuScript.ListTab2Object.transform.Find( "ListTab_1/ON/ListTab" ).GetComponent<UIButtonMessage>(); // メモリア
			UIButtonMessage tab8 = MainMenuScript.ListTab2Object.transform.Find( "ListTab_2/ON/ListTab" ).GetComponent<UIButtonMessage>(); // アイテム
			UIButtonMessage tab9 = MainMenuScript.ListTab2Object.transform.Find( "ListTab_3/ON/ListTab" ).GetComponent<UIButtonMessage>(); // プレミアムメモリア
			UIButtonMessage tab10 = MainMenuScript.ListTab2Object.transform.Find( "ListTab_4/ON/ListTab" ).GetComponent<UIButtonMessage>(); // バンプールメモリア
			// 武器フィルター展開ボタン
			UIButtonMessage weaponFilterButton2 = MainMenuScript.ListTab2Object.transform.Find( "ListTab_0/Button" ).GetComponent<UIButtonMessage>();

			tab6.target = tab7.target = tab8.target = tab9.target = tab10.target
						= weaponFilterButton2.target = this.gameObject;
			
			tab6.functionName = "pushTab0";
			tab7.functionName = "pushTab1";
			tab8.functionName = "pushTab2";
			tab9.functionName = "pushTab3";
			tab10.functionName = "pushTab4";
			weaponFilterButton2.functionName = "pushWeaponFilter";
		}

		//3段目表示。
		{
			// The third row uses pushTab5 to pushTab7. They are not the same handlers as the first
			// two rows.
			UIButtonMessage tab11 = mainMenuScript.listTab3Object.transform.Find( "ListTab_0/ON/ListTab" ).GetComponent<UIButtonMessage>();
			UIButtonMessage tab12 = mainMenuScript.listTab3Object.transform.Find( "ListTab_1/ON/ListTab" ).GetComponent<UIButtonMessage>();
			UIButtonMessage tab13 = mainMenuScript.listTab3Object.transform.Find( "ListTab_2/ON/ListTab" ).GetComponent<UIButtonMessage>();

			tab11.target = tab12.target = tab13.target = this.gameObject;

			tab11.functionName = "pushTab5";
			tab12.functionName = "pushTab6";
			tab13.functionName = "pushTab7";
		}
		//通常サポート。
		if(MenuCommon.isSupportMemoriaEnabled)
		{
			UIButtonMessage btn = mainMenuScript.changeNormalSupportButton.transform.Find( "button" ).GetComponent<UIButtonMessage>();
			btn.target = this.gameObject;
			btn.functionName = "pushNormalSupportChangeButton";		
		}

		// Called after the buttons are bound, so the filter state is set up before the first list
		// is shown.
		MainMenuScript.setWeaponFilter();
		MainMenuScript.setJobSkillFilter();
	}

	public override GameObject Initialize()
	{
		return this.gameObject;
	}

	void Update()
	{
		// Saves scroll only while the list is visible, not waiting on a scroll load, and not
		// changing scenes. Otherwise a half-loaded or hidden list would overwrite the saved
		// position. The key is per category; for example, category value 4 saves under "catalog4".
		if( !dragSetting.IsScrollLoadWaiting && itemListParent.activeSelf && !MainMenuScript.BodySceneChangeFlag )
			dragSetting.saveScroll( "catalog" + ( int )catalogCategory );
	}

	/// <summary>
	/// The argument must be an ItemListCategoryIndexSet, or the cast throws InvalidCastException.
	/// This method resets the whole screen for the new category and then starts drawing through
	/// updateListData.
	/// </summary>
	private void setItemList( object type )
	{
		ItemListCategoryIndexSet param = ( ItemListCategoryIndexSet )type;
		//サポートメモリアの設定。
		if(!MenuCommon.isSupportMemoriaEnabled) 
		{
			isSupportMode = false;
		}
		//サポート設定可能な画面。
		else if(param.Category == MenuCommon.ItemCatalogCategory.CharacterList
		        || param.Category == MenuCommon.ItemCatalogCategory.FusionCharacter 
		        || param.Category == MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion
		        || param.Category == MenuCommon.ItemCatalogCategory.SelectPartySupport
		       )
		{
			//パーティ選択画面からの呼び出し。
			if(param.Category == MenuCommon.ItemCatalogCategory.SelectPartySupport)
			{
				isSupportMode = true;
			}
			//合成対象でサポートメモリア。
			else if(param.Category == MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion 
			   	&& Menu_PartyScript.FusionTarget.isSupport())
			{
				isSupportMode = true;
			}
			//メモリア一覧、進化一覧なら、サポートのみの一覧か。
			else if(param.Category == MenuCommon.ItemCatalogCategory.CharacterList 
			   		|| param.Category == MenuCommon.ItemCatalogCategory.FusionCharacter)
			{
				// Support filters are the range from SupportHight (inclusive) up to SupportNone
				// (exclusive). SupportNone and every filter outside that range give the normal
				// list. New support filter values must stay inside this range.
				if(MenuCommon.Sort.FilterSortSetting[(int)param.Category].filter >= MenuCommon.Filter.SupportHight 
				   	&& MenuCommon.Sort.FilterSortSetting[(int)param.Category].filter < MenuCommon.Filter.SupportNone)
				{
					isSupportMode = true;
				}
				else
				{				
					isSupportMode = false;
				}
			}
			else if(catalogCategory != param.Category)
			{
				isSupportMode = false;
			}
		}
		else
		{
			isSupportMode = false;
		}
		
		// Keep this assignment after the support-mode decision above. The branch that compares
		// catalogCategory with param.Category relies on catalogCategory still holding the previous
		// category. If this line moves earlier, that check is always false, and isSupportMode
		// would never reset when entering a new category.
		catalogCategory = param.Category;

		// 天井タブを切り替え
		MainMenuScript.changeCategory( MenuCommon.MenuType.Party );
		
		// カタログ初期化
		isSellMode = false;
		// Entering the list always leaves sell mode and drops any pending sell selection.
		sellIDList = null;
		
		// 表示するUIを設定していく
		MenuCommon.UI dispUi = MenuCommon.UI.Categorie |
							   MenuCommon.UI.ReturnButton |
							   MenuCommon.UI.ScrollActivity |
		                       MenuCommon.UI.ScrollBar;

		// 追加で表示するUIを設定していく
		MenuCommon.UI2 dispUi2 = MenuCommon.UI2.SearchBox;

		// The ChocoboDungeonCharacter list is the only one shown without the count display.
		if (catalogCategory != MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter) {
			dispUi |= MenuCommon.UI.DispNum;
		}

		dragSetting.changeDispFilter( true );
		
		MainMenuScript.setScrollBarLength( itemListParent.GetComponent<BodyCommonDraggableSetting>() );

		// catalogActivity and subCatalogName are indexed by the category cast to int. Both hold 26
		// entries, so every category shown here must have a value from 0 to 25, or this throws
		// IndexOutOfRangeException.
		MainMenuScript.updateMaterialWindow( catalogActivity[ ( int )catalogCategory ] );

		if(isSupportMode)
		{
			MainMenuScript.setSubCategoryName( "サポートメモリアリスト", true );
		}
		else if ( !string.IsNullOrEmpty( subCatalogName[ ( int )catalogCategory ] ) )
		{
			MainMenuScript.setSubCategoryName( subCatalogName[ ( int )catalogCategory ], false );
		}
		if (!MainMenuScript.IsTutorial)
		{
			if(MenuCommon.isSupportMemoriaEnabled)
			{
				// The normal/support switch is offered only on CharacterList and FusionCharacter,
				// only outside the tutorial, and only when support memoria is enabled.
				if(catalogCategory ==  MenuCommon.ItemCatalogCategory.CharacterList
				   || catalogCategory ==  MenuCommon.ItemCatalogCategory.FusionCharacter)
				{
					dispUi2 |= MenuCommon.UI2.NormalSupportChange;
				}
			}	
		}
		
		mainMenuScript.supportChangeSetting(isSupportMode);
		
		isDispWeaponFilter = false;
		isDispJobSkillFilter = false;
		equipViewItem = null;
		
		switch( catalogCategory ) 
		{
		case MenuCommon.ItemCatalogCategory.Weapon: // 所持武器
		case MenuCommon.ItemCatalogCategory.NoOwnerItem: // キャラ専属アイテムの素材を選択
			// パーティメンバーのスロットを保存しておく
			selectSlotIndex = param.Index;
			listCharacterData = param.Character;
			
			// アイテム画像を上げるウィンドウ用
			Menu_PartyScript.SelectStatusDetail = listCharacterData;
			
			// Both Weapon and NoOwnerItem need param.Character to be set, because its Id is read
			// here and later by the remove-button checks.
			equipViewItem = MenuCommon.UserItem.getItemData( listCharacterData.Id, selectSlotIndex );
			// The equipped-item view is shown only when something is equipped in the selected
			// slot.
			if( null != equipViewItem )
				dispUi |= MenuCommon.UI.EquipView;
			break;
		}
		
		switch( catalogCategory ) 
		{
		case MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter:
			// プレミアムスキルフュージョンの右側の情報
			dispUi |= MenuCommon.UI.PremiumSkillInfo;
			break;
		}
		
		// These handlers are rewired on every call because the buttons belong to MainMenuScript
		// and may be pointed elsewhere by other screens.
		MainMenuScript.FilterSortButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
		MainMenuScript.FilterSortButtonObject.GetComponent<UIButtonMessage>().functionName = "pushFilerSortButton";
		MainMenuScript.ListOrderButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
		MainMenuScript.ListOrderButtonObject.GetComponent<UIButtonMessage>().functionName = "pushOrderButton";

		// During the tutorial, sort, sell, expand and remove buttons are all left hidden.
		if (!MainMenuScript.IsTutorial)
		{
			// カタログ表示の時の並び替え
			{
				dispUi |= MenuCommon.UI.FilterSort;
			}
		
			// 売却ボタン
			bool isDispModeChangeButton = false;
			switch( catalogCategory )
			{
			case MenuCommon.ItemCatalogCategory.CharacterList:
			case MenuCommon.ItemCatalogCategory.ItemList:
				isDispModeChangeButton = true;
				break;
			}
		
			if (isDispModeChangeButton)
			{
				dispUi |= MenuCommon.UI.SellModeButton;
				MainMenuScript.SellModeButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
				MainMenuScript.SellModeButtonObject.GetComponent<UIButtonMessage>().functionName = "pushSellModeButton";
			
				MainMenuScript.SellModeButtonObject.transform.Find( "ButtonText" ).GetComponent<UILabel>().text = "返喚";
			}
			
			// 拡張ボタン
			bool isDispExtendButton = false;
			// isSellMode was just set to false above, so this check always passes here.
			if( !isSellMode )
			{
				switch( catalogCategory )
				{
				case MenuCommon.ItemCatalogCategory.ItemList:
					// The expand button appears only while the current inventory size is below the
					// master-data cap. It disappears once the cap is reached.
					if( MenuCommon.UserItem.InventoryNum < MasterData.UserDefaultData.ItemInventoryCap )
						isDispExtendButton = true;
					break;
				case MenuCommon.ItemCatalogCategory.CharacterList:
					if( MenuCommon.UserUnit.InventoryNum < MasterData.UserDefaultData.CharacterInventoryCap )
						isDispExtendButton = true;
					break;
				}
			}
		
			if (isDispExtendButton)
			{
				dispUi |= MenuCommon.UI.ExtensionButton;
				MainMenuScript.ExtensionButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
				MainMenuScript.ExtensionButtonObject.GetComponent<UIButtonMessage>().functionName = "pushExtensionButton";
			}

			//リムーブボタン
			bool isDispRemoveButton = false;
			
			switch( catalogCategory )
			{
			case MenuCommon.ItemCatalogCategory.SelectPartyCharacter: // パーティメンバーのキャラ選択
				// The leader slot never gets a remove button, and neither does a slot that is
				// already empty.
				if( selectCharacterIndex != MenuCommon.UserUnit.getCurrentParty().LeaderIndex )
				{
					// パーティ枠がすでに空の場合は表示しない
					if( !string.IsNullOrEmpty( MenuCommon.UserUnit.getCurrentParty().getPartySlotCharacterID( selectCharacterIndex ) ) )
						isDispRemoveButton = true;
				}
				break;
			case MenuCommon.ItemCatalogCategory.Weapon: // 所持武器
				if( !Menu_PartyScript.IsLeaderSelect && !listCharacterData.isPartyMember() )
				{
					foreach(KeyValuePair<string, u_item> item in MenuCommon.UserItem.PossData)
					{
						// Checks for an item this character has equipped in slot 0.
						if( item.Value.OwnerId == listCharacterData.Id && item.Value.EquipSlot == 0 )
						{
							isDispRemoveButton = true;
							break;
						}
					}
				}
				break;
			case MenuCommon.ItemCatalogCategory.NoOwnerItem: // キャラ専属アイテムの素材を選択
				foreach(KeyValuePair<string, u_item> item in MenuCommon.UserItem.PossData)
				{
					// Unlike Weapon, this checks the slot that was passed in, not slot 0.
					if( item.Value.OwnerId == listCharacterData.Id && item.Value.EquipSlot == selectSlotIndex)
					{
						isDispRemoveButton = true;
						break;
					}
				}
				break;
			case MenuCommon.ItemCatalogCategory.SelectPartySupport:
				if( !string.IsNullOrEmpty( MenuCommon.UserUnit.getCurrentParty().getPartySlotSupportID( selectSupportIndex ) ) )
					isDispRemoveButton = true;
				break;
			case MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter: // パーティメンバーのキャラ選択
				// Same rule as the main party: no remove button on the leader slot or on an empty
				// slot.
				if (Menu_ChocoboParty.ChocoboEdit.TempLeaderIndex != Menu_ChocoboParty.ChocoboEdit.TempPartySelectIndex)
				{
					// パーティ枠がすでに空の場合は表示しない
					if( !string.IsNullOrEmpty( Menu_ChocoboParty.ChocoboEdit.TempParty[ Menu_ChocoboParty.ChocoboEdit.TempPartySelectIndex ] ) )
						isDispRemoveButton = true;
				}
				break;
			}
		
			if (isDispRemoveButton)
			{
				dispUi |= MenuCommon.UI.RemoveButton;
				MainMenuScript.RemoveButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
				MainMenuScript.RemoveButtonObject.GetComponent<UIButtonMessage>().functionName = "pushRemoveButton";
			
				// リーダーは押下不可能
				if( catalogCategory == MenuCommon.ItemCatalogCategory.Weapon )
				{
					if( listCharacterData.isPartyMember() )
						Menu_PartyScript.IsSetRemoveButtonBlack = true;
					else
						Menu_PartyScript.IsSetRemoveButtonBlack = false;
				}
				else
				{
					Menu_PartyScript.IsSetRemoveButtonBlack = false;
				}
			
				if( Menu_PartyScript.IsSetRemoveButtonBlack )
					MainMenuScript.RemoveButtonObject.transform.Find( "Background" ).GetComponent<UISprite>().color = Color.gray;
				else
					MainMenuScript.RemoveButtonObject.transform.Find( "Background" ).GetComponent<UISprite>().color = Color.white;
			}
		}

		// リストタブ
		bool isListTab = true;
		// Every category must appear in one of these groups. A category missing from both keeps
		// the default true and is counted as a character list.
		switch( catalogCategory )
		{
		case MenuCommon.ItemCatalogCategory.SelectPartyCharacter:
		case MenuCommon.ItemCatalogCategory.CharacterList:
		case MenuCommon.ItemCatalogCategory.FusionCharacter:
		case MenuCommon.ItemCatalogCategory.ExFusionCharacter:
		case MenuCommon.ItemCatalogCategory.OverFusionCharacter:
		case MenuCommon.ItemCatalogCategory.SkillFusionPremium:
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
		case MenuCommon.ItemCatalogCategory.SkillFusionMaterial:
		case MenuCommon.ItemCatalogCategory.OverFusionMaterial:
		case MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter:
		case MenuCommon.ItemCatalogCategory.PlusUpFusionCharacter:
		case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
		case MenuCommon.ItemCatalogCategory.SelectLeader:
		case MenuCommon.ItemCatalogCategory.SelectPartySupport:
		case MenuCommon.ItemCatalogCategory.PlusUpOverLimitCharacter:
		case MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter:
			isListTab = true;
			break;
		case MenuCommon.ItemCatalogCategory.Weapon:
		case MenuCommon.ItemCatalogCategory.NoOwnerItem:
		case MenuCommon.ItemCatalogCategory.ItemList:
		case MenuCommon.ItemCatalogCategory.ItemAlchemy:
		case MenuCommon.ItemCatalogCategory.ItemExAlchemy:
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
		case MenuCommon.ItemCatalogCategory.SkillPrismMaterial:
		case MenuCommon.ItemCatalogCategory.AdditionalMysticWeapon:
		case MenuCommon.ItemCatalogCategory.GilgameshPresent:
		case MenuCommon.ItemCatalogCategory.RecycleWeapon:
			isListTab = false;
			break;
		}

		// Character categories count units and item categories count items. The cap shown is the
		// inventory size plus the quest allowance.
		if( isListTab )
			MainMenuScript.updateDispNum( MenuCommon.UserUnit.PossData.Count, MenuCommon.UserUnit.InventoryNum + MenuCommon.UserUnit.InventoryNum_Quest);
		else
			MainMenuScript.updateDispNum( MenuCommon.UserItem.PossData.Count, MenuCommon.UserItem.InventoryNum + MenuCommon.UserItem.InventoryNum_Quest);

		// A list-tab category in support mode gets the third tab row, not the first. Non-list
		// categories always get the second row, whatever isSupportMode is.
		if( isListTab && isSupportMode ) {
			dispUi2 |= MenuCommon.UI2.ListTab3;
		} else if(isListTab) {
			dispUi |= MenuCommon.UI.ListTab;
		} else {
			dispUi |= MenuCommon.UI.ListTab2;
		}
		
		switch( catalogCategory )
		{
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
		case MenuCommon.ItemCatalogCategory.GilgameshPresent:
			dispUi |= MenuCommon.UI.MatSelectWindow;
			// Both the material window here and the plus-fusion window below route Clear and OK to
			// the same handlers.
			MainMenuScript.SelectMaterialObject.transform.Find( "ClearButton" ).GetComponent<UIButtonMessage>().target = this.gameObject;
			MainMenuScript.SelectMaterialObject.transform.Find( "ClearButton" ).GetComponent<UIButtonMessage>().functionName = "selectMaterialClearButton";
			MainMenuScript.SelectMaterialObject.transform.Find( "OKButton" ).GetComponent<UIButtonMessage>().target = this.gameObject;
			MainMenuScript.SelectMaterialObject.transform.Find( "OKButton" ).GetComponent<UIButtonMessage>().functionName = "selectMaterialOKButton";
			break;
		}
		
		switch( catalogCategory )
		{
		case MenuCommon.ItemCatalogCategory.ExFusionCharacter:
		case MenuCommon.ItemCatalogCategory.OverFusionCharacter:
		case MenuCommon.ItemCatalogCategory.SkillFusionPremium:
		case MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter:
		case MenuCommon.ItemCatalogCategory.PlusUpFusionCharacter:
			dispUi |= MenuCommon.UI.MenuHelp;
			break;
		}

		switch( catalogCategory )
		{
		case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
			dispUi2 |= MenuCommon.UI2.PlusFusionMatWindow;
			PlusFusionMatWindow plusFusionMatWindow = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().plusFusionMatWindow;
			plusFusionMatWindow.clearButton.target = this.gameObject;
			plusFusionMatWindow.clearButton.functionName = "selectMaterialClearButton";
			plusFusionMatWindow.okButton.target = this.gameObject;
			plusFusionMatWindow.okButton.functionName = "selectMaterialOKButton";
			break;
		}

		// Applied once, after every flag in dispUi and dispUi2 has been combined. Flags added
		// after this call would not take effect until the next setItemList.
		MainMenuScript.setUI( dispUi , dispUi2 );
		
		switch( catalogCategory )
		{
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
		case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
		case MenuCommon.ItemCatalogCategory.GilgameshPresent:
			Menu_PartyScript.TempMaterialBox = new Dictionary<int, RecipeMaterial>();
			// Copies slots 0 to 9 into a fresh dictionary, so selections made in this list go into
			// TempMaterialBox, not MaterialBox. MaterialBox must have a value for each of these
			// ten keys.
			for( int i = 0 ; i < 10 ; i++ ) {
				Menu_PartyScript.TempMaterialBox[ i ] = Menu_PartyScript.MaterialBox[ i ];
			}
			
			// Runs after TempMaterialBox is rebuilt and before checkEnableItemInList, so the
			// enable flags are computed from the cleared catalog state.
			clearItemCatalog();
			
			// その素材じゃ作成不可能かどうかのフラグを準備
			checkEnableItemInList();
			break;
		}
		
		// ステータスアップ分の情報を保持するオブジェクト
		if( catalogCategory == MenuCommon.ItemCatalogCategory.CharacterList ){
			// A new object is created each time CharacterList opens.
			GameObject obj = new GameObject( "info_memoriaachieve_apiobj" );
			Info_memoriaachieve ARachieve = obj.AddComponent<Info_memoriaachieve>();
			ARachieve.startCheck();
		} 
		
		// 表示開始
		updateListData();
	}
}
