/*
 * Builds and runs the scrolling catalog screen that lists memoria, equipment, materials or stock
 * items, depending on the catalog category another screen opens it with. setItemList is the entry
 * point: it records the category, decides support mode, collects which shared header widgets and
 * buttons to show, and then calls updateListData. updateListData filters and sorts the data and
 * hands the result to a loading coroutine. Static fields carry the category, the sell selection
 * and the selected party, slot and support indexes, so other menu scripts can read or set them.
 * Sell mode and material selection each keep a working list (sellIDList and
 * Menu_PartyScript.TempMaterialBox) that only takes effect when the user confirms, and each change
 * to those lists ends by refreshing the marks or the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_ItemListScript : BodyMenuBase
{
	// この画面のオブジェクトをスタティックで保持。
	private static GameObject menuItemListScriptObject;

	/// <summary>
	/// Static handle set in Awake so other scripts can reach this screen without searching the
	/// scene; it holds whichever instance woke up last.
	/// </summary>
	public static GameObject MenuItemListScriptObject 
	{
		get { return menuItemListScriptObject; }
	}
	
	// カタログ表示中の項目	
	private static MenuCommon.ItemCatalogCategory catalogCategory;

	/// <summary>
	/// Used as an index into catalogActivity, subCatalogName and MenuCommon.Sort.FilterSortSetting,
	/// so its integer value must stay inside those arrays (0 to 25 for the two text tables).
	/// </summary>
	public static MenuCommon.ItemCatalogCategory CatalogCategory 
	{
		get { return catalogCategory; }
		set { catalogCategory = value; }
	}

	// 売りだし中かどうか	
	private static bool isSellMode;

	/// <summary>
	/// Read-only from outside. Only pushSellModeButton turns it on; setItemList and
	/// selectSellCancelbutton turn it off.
	/// </summary>
	public static bool IsSellMode 
	{
		get { return isSellMode; }
	}

	// 売る装備	
	private static List<string> sellIDList;

	/// <summary>
	/// Null while not selling. pushSellModeButton replaces it with an empty list, and setSellMark
	/// and checkSellItemList return early while it is null.
	/// </summary>
	public static List<string> SellIDList 
	{
		get { return sellIDList; }
		set { sellIDList = value; }
	}

	// 選択しているキャラ	
	private static int selectCharacterIndex;

	/// <summary>
	/// Party slot being edited. setItemList compares it with the current party's LeaderIndex, and
	/// pushRemoveButton clears that slot.
	/// </summary>
	public static int SelectCharacterIndex 
	{
		get { return selectCharacterIndex; }
		set { selectCharacterIndex = value; }
	}

	// 選択しているスロット	
	private static int selectSlotIndex;

	/// <summary>
	/// For Weapon and NoOwnerItem catalogs, setItemList copies it from the incoming parameter and
	/// uses it to look up the item already in that slot.
	/// </summary>
	public static int SelectSlotIndex 
	{
		get { return selectSlotIndex; }
		set { selectSlotIndex = value; }
	}

	// 選択しているサポーター	
	private static int selectSupportIndex;

	/// <summary>
	/// Support slot being edited. setItemList reads it to decide whether to show the remove button,
	/// and pushRemoveButton empties it.
	/// </summary>
	public static int SelectSupportIndex 
	{
		get { return selectSupportIndex; }
		set { selectSupportIndex = value; }
	}

	/// <summary>
	/// Catalog grid geometry in panel-local units: an origin, a step per column, a step per row and
	/// the number of cells in a row.
	/// </summary>
	public static readonly Vector3 CatalogItemBasePosition = new Vector3( - 250.0f, 100.0f, 0.0f ); // カタログアイテムの基本位置。
	public static readonly float CatalogItemSetOffsetWidth = 120.0f; // カタログアイテムセットのオフセット。横。
	public static readonly float CatalogItemSetOffsetHeight = - 120.0f; // カタログアイテムセットのオフセット。縦。
	public static readonly int CatalogItemSetSideNum = 5; // カタログアイテムセットの横の個数。

	/// <summary>
	/// Wider, shorter cells with two per row, used by loadStock. Stock entry 5 lands at column 5 %
	/// 2 = 1 and row 5 / 2 = 2, which gives x = -250 + 298 = 48 and y = 100 - 84 * 2 = -68.
	/// </summary>
	public static readonly float CatalogItemEquipSetOffsetWidth = 298.0f; // カタログアイテムセットのオフセット。横。(装備作成画面での素材選択)
	public static readonly float CatalogItemEquipSetOffsetHeight = - 84.0f; // カタログアイテムセットのオフセット。縦。(装備作成画面での素材選択)
	public static readonly int CatalogItemEquipSetSideNum = 2; // カタログアイテムセットの横の個数。(装備作成画面での素材選択)

	public static readonly Vector3 OverFusionNumBasePosition = new Vector3( - 40.0f, - 38.0f, - 20.0f ); // カタログ品目のオーバー進化数表示の座標。
	public static readonly float OverFusionNumOffset = 8.0f; // カタログ品目のオーバー進化数表示のオフセット。
	
	/// <summary>
	/// Per-frame load budgets for the list-building coroutines; 1 means one entry is created each
	/// frame.
	/// </summary>
	public static readonly int CharaLoadNumPerFrame = 1; // 1フレームあたりのキャラ読み込み数。
	public static readonly int ItemLoadNumPerFrame = 1; // 1フレームあたりのアイテム読み込み数。

	/// <summary>
	/// Prefabs cloned for each list entry. loadStock clones stockTemplate and copies its scale onto
	/// each clone.
	/// </summary>
	public GameObject characterTemplate;
	public GameObject itemTemplate;
	public GameObject stockTemplate;
	public GameObject banpeiTemplate;

	/// <summary>
	/// itemListParent is the scroll view whose draggable panel is bound to the shared scroll bar in
	/// Awake. itemListObject is the container that receives the entries and holds the NoItemText
	/// child.
	/// </summary>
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
	/// <summary>
	/// Each attribute icon sits 30 units left of the previous one, with AttributeLineNum icons per
	/// line.
	/// </summary>
	public static readonly Vector3 AttributeOffset = new Vector3( - 30.0f, 0.0f, 0.0f );
	public static readonly int AttributeLineNum = 5;
	
	// フィルターのチェックフラグ
	private bool isDispWeaponFilter;
	
	/// <summary>
	/// True while the job-skill filter panel is open. pushTab1 closes both filter panels and clears
	/// both flags, and setItemList resets them on entry.
	/// </summary>
	private bool isDispJobSkillFilter;
	
	/// <summary>
	/// Character whose slot is being edited in the Weapon and NoOwnerItem catalogs. setItemList
	/// sets it from the parameter and uses it to decide whether to show the remove button.
	/// </summary>
	private u_character listCharacterData; // 表示中のキャラ情報

	public u_character ListCharacterData
	{
		get { return listCharacterData; }
		set { listCharacterData = value; }
	}
	
	/// <summary>
	/// Item currently in the selected slot. When it is non-null, setItemList adds the EquipView
	/// panel to the header.
	/// </summary>
	private u_item equipViewItem;
	
	/// <summary>
	/// Entries built for the current list, in display order, so an index passed to setSellMark or
	/// setSelectMaterialMark maps back to its GameObject. clearItemCatalog destroys and clears
	/// them.
	/// </summary>
	private List<GameObject> itemData = new List<GameObject>(); // アイテムリスト
	
	private bool slotOverCheck; // スロットオーバーをチェックするかどうか
	
	/// <summary>
	/// Filled in Awake and indexed by (int)catalogCategory; a category value of 26 or more would
	/// throw when setItemList reads it.
	/// </summary>
	private string[] catalogActivity = new string[ 26 ]; // カタログ表示時の説明文
	
	private string[] subCatalogName = new string[ 26 ]; // カタログ表示時のサブカテゴリー
	
	/// <summary>
	/// Split characters for matchSearch, an ASCII space and an ideographic full-width space, so
	/// either one can separate search words.
	/// </summary>
	public static readonly char[] DelimiterChars = {
		' ',
		'　',
	}; // 全角アスキー混合検索用
	
	/// <summary>
	/// Null or empty means no search, and matchSearch then accepts every name.
	/// </summary>
	private string searchText; // 検索文
	
	/// <summary>
	/// True when the list shows support memoria. In setItemList it selects the third tab row and
	/// the support sub-heading.
	/// </summary>
	private bool isSupportMode = false;
	
	private MainMenuScript mainMenuScript;
	
	/// <summary>
	/// Points each shared header button at this object. On a press, the button's UIButtonMessage
	/// sends the message named in functionName to this object. This overwrites any target another
	/// screen set on the same buttons.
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
		
		// One chained assignment routes all five tabs and both filter buttons to this object.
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
			// The second tab row, used for item categories, repeats the first row's routing but
			// has no job-skill filter button.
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
			// The third row is reached through the instance field rather than a static. Its three
			// tabs map to pushTab5 to pushTab7, and setItemList shows this row for memoria lists
			// in support mode.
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
			// The normal/support switch button is wired only when support memoria are enabled.
			UIButtonMessage btn = mainMenuScript.changeNormalSupportButton.transform.Find( "button" ).GetComponent<UIButtonMessage>();
			btn.target = this.gameObject;
			btn.functionName = "pushNormalSupportChangeButton";		
		}

		// Prepares the shared filter panels once, when the screen is created.
		MainMenuScript.setWeaponFilter();
		MainMenuScript.setJobSkillFilter();
	}

	/// <summary>
	/// Returns this screen's root object. No state is reset here; setItemList does that.
	/// </summary>
	public override GameObject Initialize()
	{
		return this.gameObject;
	}

	void Update()
	{
		// Saves the scroll position every frame under a key for each category, for example
		// "catalog4" for category value 4, so reopening that catalog restores the position. It is
		// skipped while a scroll load is pending, while the list is hidden and during a scene
		// change, so a half-built or closing list does not overwrite the saved position.
		if( !dragSetting.IsScrollLoadWaiting && itemListParent.activeSelf && !MainMenuScript.BodySceneChangeFlag )
			dragSetting.saveScroll( "catalog" + ( int )catalogCategory );
	}

	private void setItemList( object type )
	{
		// The argument is typed object because it arrives as a message parameter; it must be an
		// ItemListCategoryIndexSet or this cast throws. The steps run in order: decide support
		// mode while catalogCategory still holds the previous category, store the new category,
		// collect header flags, apply them with setUI, prepare material buffers, then build the
		// list.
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
				// Support filters occupy the range from SupportHight up to, but not including,
				// SupportNone. Any filter in that range turns the memoria list into a support-only
				// list.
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
		
		// Stored only after the support decision above, because that decision compares against the
		// previous value.
		catalogCategory = param.Category;

		// 天井タブを切り替え
		MainMenuScript.changeCategory( MenuCommon.MenuType.Party );
		
		// カタログ初期化
		isSellMode = false;
		// Reopening a catalog always leaves sell mode, so sell marks never carry over between
		// visits.
		sellIDList = null;
		
		// 表示するUIを設定していく
		MenuCommon.UI dispUi = MenuCommon.UI.Categorie |
							   MenuCommon.UI.ReturnButton |
							   MenuCommon.UI.ScrollActivity |
		                       MenuCommon.UI.ScrollBar;

		// 追加で表示するUIを設定していく
		MenuCommon.UI2 dispUi2 = MenuCommon.UI2.SearchBox;

		// The Chocobo dungeon list is the only category that omits the owned-count display.
		if (catalogCategory != MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter) {
			dispUi |= MenuCommon.UI.DispNum;
		}

		dragSetting.changeDispFilter( true );
		
		// Sizes the shared scroll bar for this list's draggable setting before the list is built.
		MainMenuScript.setScrollBarLength( itemListParent.GetComponent<BodyCommonDraggableSetting>() );

		// Shows the activity text for the category chosen in Awake.
		MainMenuScript.updateMaterialWindow( catalogActivity[ ( int )catalogCategory ] );

		if(isSupportMode)
		{
			// Support mode overrides the category's own sub-heading.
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
				// The normal/support switch appears only outside the tutorial, and only for the
				// two plain memoria lists.
				if(catalogCategory ==  MenuCommon.ItemCatalogCategory.CharacterList
				   || catalogCategory ==  MenuCommon.ItemCatalogCategory.FusionCharacter)
				{
					dispUi2 |= MenuCommon.UI2.NormalSupportChange;
				}
			}	
		}
		
		// Tells the main menu which of the two memoria modes is active, so its switch matches this
		// list.
		mainMenuScript.supportChangeSetting(isSupportMode);
		
		isDispWeaponFilter = false;
		isDispJobSkillFilter = false;
		// Cleared for every category; only the Weapon/NoOwnerItem branch below sets it again.
		equipViewItem = null;
		
		switch( catalogCategory ) 
		{
		case MenuCommon.ItemCatalogCategory.Weapon: // 所持武器
		case MenuCommon.ItemCatalogCategory.NoOwnerItem: // キャラ専属アイテムの素材を選択
			// パーティメンバーのスロットを保存しておく
			selectSlotIndex = param.Index;
			// param.Character must be non-null for these two categories, because its Id is read on
			// the next lines.
			listCharacterData = param.Character;
			
			// アイテム画像を上げるウィンドウ用
			Menu_PartyScript.SelectStatusDetail = listCharacterData;
			
			// A non-null result means the slot is already filled, which adds the equipped-item
			// view to the header.
			equipViewItem = MenuCommon.UserItem.getItemData( listCharacterData.Id, selectSlotIndex );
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
		
		// The sort and order buttons are always rebound to this screen; the FilterSort flag that
		// shows them is added only outside the tutorial.
		MainMenuScript.FilterSortButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
		MainMenuScript.FilterSortButtonObject.GetComponent<UIButtonMessage>().functionName = "pushFilerSortButton";
		MainMenuScript.ListOrderButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
		MainMenuScript.ListOrderButtonObject.GetComponent<UIButtonMessage>().functionName = "pushOrderButton";

		if (!MainMenuScript.IsTutorial)
		{
			// カタログ表示の時の並び替え
			{
				dispUi |= MenuCommon.UI.FilterSort;
			}
		
			// 売却ボタン
			bool isDispModeChangeButton = false;
			// Only the plain memoria list and the plain item list offer sell mode.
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
			
				// Resets the label to the idle text, since sell mode was turned off earlier in
				// this method.
				MainMenuScript.SellModeButtonObject.transform.Find( "ButtonText" ).GetComponent<UILabel>().text = "返喚";
			}
			
			// 拡張ボタン
			bool isDispExtendButton = false;
			if( !isSellMode )
			{
				switch( catalogCategory )
				{
				case MenuCommon.ItemCatalogCategory.ItemList:
					// The extend button is offered only while the current capacity is below the
					// master cap. With a capacity of 300 and a cap of 400 it shows; at 400 it is
					// hidden.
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
				// The leader slot can never be emptied, and an already empty slot needs no remove
				// button.
				if( selectCharacterIndex != MenuCommon.UserUnit.getCurrentParty().LeaderIndex )
				{
					// パーティ枠がすでに空の場合は表示しない
					if( !string.IsNullOrEmpty( MenuCommon.UserUnit.getCurrentParty().getPartySlotCharacterID( selectCharacterIndex ) ) )
						isDispRemoveButton = true;
				}
				break;
			case MenuCommon.ItemCatalogCategory.Weapon: // 所持武器
				// Weapon: remove is offered only when the character is neither being chosen as
				// leader nor a party member, and owns an item in slot 0.
				if( !Menu_PartyScript.IsLeaderSelect && !listCharacterData.isPartyMember() )
				{
					foreach(KeyValuePair<string, u_item> item in MenuCommon.UserItem.PossData)
					{
						if( item.Value.OwnerId == listCharacterData.Id && item.Value.EquipSlot == 0 )
						{
							isDispRemoveButton = true;
							break;
						}
					}
				}
				break;
			case MenuCommon.ItemCatalogCategory.NoOwnerItem: // キャラ専属アイテムの素材を選択
				// Any item owned by this character in the selected slot means the slot is filled
				// and can be emptied.
				foreach(KeyValuePair<string, u_item> item in MenuCommon.UserItem.PossData)
				{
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
				// In the Chocobo party the temporary leader slot cannot be emptied; other slots
				// can, if they hold an id.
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
					// A party member in the Weapon catalog gets a gray remove button.
					// pushRemoveButton checks IsSetRemoveButtonBlack and returns without acting.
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
		// Chooses between unit counts and item counts for the count display, and between the
		// memoria and item tab rows. A category missing from both lists keeps the default of true.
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

		if( isListTab )
			MainMenuScript.updateDispNum( MenuCommon.UserUnit.PossData.Count, MenuCommon.UserUnit.InventoryNum + MenuCommon.UserUnit.InventoryNum_Quest);
		else
			MainMenuScript.updateDispNum( MenuCommon.UserItem.PossData.Count, MenuCommon.UserItem.InventoryNum + MenuCommon.UserItem.InventoryNum_Quest);

		// The support tab row is a UI2 flag, unlike the other two rows.
		if( isListTab && isSupportMode ) {
			dispUi2 |= MenuCommon.UI2.ListTab3;
		} else if(isListTab) {
			dispUi |= MenuCommon.UI.ListTab;
		} else {
			dispUi |= MenuCommon.UI.ListTab2;
		}
		
		// The material-selection categories show the shared select window, with its clear and OK
		// buttons routed to this screen.
		switch( catalogCategory )
		{
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
		case MenuCommon.ItemCatalogCategory.GilgameshPresent:
			dispUi |= MenuCommon.UI.MatSelectWindow;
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
		// PlusUpFusionMaterial uses its own material window but the same clear and OK handlers.
		case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
			dispUi2 |= MenuCommon.UI2.PlusFusionMatWindow;
			PlusFusionMatWindow plusFusionMatWindow = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().plusFusionMatWindow;
			plusFusionMatWindow.clearButton.target = this.gameObject;
			plusFusionMatWindow.clearButton.functionName = "selectMaterialClearButton";
			plusFusionMatWindow.okButton.target = this.gameObject;
			plusFusionMatWindow.okButton.functionName = "selectMaterialOKButton";
			break;
		}

		// Everything above only collects flags; the screen changes only when this call applies
		// them.
		MainMenuScript.setUI( dispUi , dispUi2 );
		
		switch( catalogCategory )
		{
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
		case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
		case MenuCommon.ItemCatalogCategory.GilgameshPresent:
			// Working copy of the ten material slots. Edits touch only TempMaterialBox until
			// selectMaterialOKButton copies it back, so backing out discards them.
			Menu_PartyScript.TempMaterialBox = new Dictionary<int, RecipeMaterial>();
			for( int i = 0 ; i < 10 ; i++ ) {
				Menu_PartyScript.TempMaterialBox[ i ] = Menu_PartyScript.MaterialBox[ i ];
			}
			
			// With the old entries removed, checkEnableItemInList only updates the count label
			// here; updateListData later clears the list again and rebuilds it.
			clearItemCatalog();
			
			// その素材じゃ作成不可能かどうかのフラグを準備
			checkEnableItemInList();
			break;
		}
		
		// ステータスアップ分の情報を保持するオブジェクト
		if( catalogCategory == MenuCommon.ItemCatalogCategory.CharacterList ){
			// A new helper object is created and starts its check each time the memoria list
			// opens.
			GameObject obj = new GameObject( "info_memoriaachieve_apiobj" );
			Info_memoriaachieve ARachieve = obj.AddComponent<Info_memoriaachieve>();
			ARachieve.startCheck();
		} 
		
		// 表示開始
		updateListData();
	}

	#region 一覧の作成
	// 読み込み中のコルーチン
	private Coroutine loadRoutine;

	/// <summary>
	/// キャラクター(メモリア)の一覧か
	/// </summary>
	static bool isCharacterCategory(MenuCommon.ItemCatalogCategory category)
	{
		// Any category not listed here counts as memoria, so a new item catalog must be added to
		// this list to be built from items.
		switch (category)
		{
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
			return false;
		}
		return true;
	}

	/// <summary>
	/// フィルター・検索・並び替えを反映して一覧を作り直す
	/// </summary>
	public void updateListData()
	{
		// Stopping the previous coroutine first keeps an old load from adding entries to the
		// rebuilt list.
		if (loadRoutine != null)
		{
			StopCoroutine(loadRoutine);
			loadRoutine = null;
		}
		clearItemCatalog();

		// The filter, sort and reverse settings are stored separately for each category.
		FilterSortSet fss = MenuCommon.Sort.FilterSortSetting[(int)catalogCategory];
		bool empty;
		// There are three builders: memoria, stock, and items. Stock is used only when the
		// Item_Stock tab is active in the item list or an alchemy screen; every other case builds
		// items.
		if (isCharacterCategory(catalogCategory))
		{
			List<SortClass_Memoria> list = makeMemoriaList(fss);
			empty = list.Count == 0;
			if (!empty)
			{
				loadRoutine = StartCoroutine(catalogCharaLoad(list));
			}
		}
		else if (fss.filter == FilterType.Item_Stock && (catalogCategory == MenuCommon.ItemCatalogCategory.ItemList || catalogCategory == MenuCommon.ItemCatalogCategory.ItemAlchemy || catalogCategory == MenuCommon.ItemCatalogCategory.ItemExAlchemy))
		{
			List<u_stock> list = makeStockList();
			empty = list.Count == 0;
			if (!empty)
			{
				loadRoutine = StartCoroutine(catalogStockLoad(list));
			}
		}
		else
		{
			List<SortClass_Item> list = makeItemList(fss);
			empty = list.Count == 0;
			if (!empty)
			{
				loadRoutine = StartCoroutine(catalogItemLoad(list));
			}
		}
		// NoItemText is shown exactly when the filtered list is empty, and then no loading
		// coroutine runs.
		itemListObject.transform.Find("NoItemText").gameObject.SetActive(empty);
		scrollReset();
	}

	/// <summary>
	/// 今のフィルターのタブ表示に合わせてから一覧を作り直す
	/// </summary>
	public void updateItemList()
	{
		// Brings the tab visuals in line with the stored filter before the list is rebuilt.
		setTab((int)MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].filter);
		updateListData();
	}

	/// <summary>
	/// 一覧に並べたものをすべて消す
	/// </summary>
	private void clearItemCatalog()
	{
		// The null check skips entries that were already destroyed elsewhere.
		foreach (GameObject obj in itemData)
		{
			if (obj != null)
			{
				Destroy(obj);
			}
		}
		itemData.Clear();
		// Walks children from the end to remove leftover entries named "sentinel". Destroy takes
		// effect at the end of the frame, so the children stay in place during the loop.
		for (int i = itemListObject.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = itemListObject.transform.GetChild(i).gameObject;
			if (child.name == "sentinel")
			{
				Destroy(child);
			}
		}
		// Emptied so the exemption list does not keep destroyed entries; loadStock adds the new
		// first entry again.
		dragSetting.disableExceptObject.Clear();
	}

	/// <summary>
	/// 一覧を先頭に戻す
	/// </summary>
	private void scrollReset()
	{
		// Returns the clipped view to the start of the list.
		dragSetting.clippingReset();
	}

	/// <summary>
	/// 検索文字列のすべての語を名前が含むか
	/// </summary>
	bool matchSearch(string name)
	{
		if (string.IsNullOrEmpty(searchText))
		{
			return true;
		}
		// A search made only of separators yields no words and so accepts every name.
		foreach (string word in searchText.Split(DelimiterChars, StringSplitOptions.RemoveEmptyEntries))
		{
			// A null name fails any non-empty search.
			if (name == null || name.IndexOf(word, StringComparison.OrdinalIgnoreCase) < 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 一覧に出すメモリアを集めて並べる
	/// </summary>
	List<SortClass_Memoria> makeMemoriaList(FilterSortSet fss)
	{
		// The Chocobo dungeon list reads the Chocobo collection; every other memoria list reads
		// the owned units.
		Dictionary<string, u_character> source = catalogCategory == MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter ? MenuCommon.UserUnit.Chocobo : MenuCommon.UserUnit.PossData;
		List<SortClass_Memoria> list = new List<SortClass_Memoria>();
		List<SortClass_Memoria> front = new List<SortClass_Memoria>();
		foreach (KeyValuePair<string, u_character> pair in source)
		{
			u_character c = pair.Value;
			m_unit_character m = c.getUnitData();
			// 素材の選択では強化する本人は出さない
			switch (catalogCategory)
			{
			// Material pickers leave out the unit being strengthened, so it cannot be fed to
			// itself.
			case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
			case MenuCommon.ItemCatalogCategory.SkillFusionMaterial:
			case MenuCommon.ItemCatalogCategory.OverFusionMaterial:
			case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
				if (Menu_PartyScript.FusionTarget != null && Menu_PartyScript.FusionTarget.Id == c.Id) continue;
				break;
			// The support-slot picker keeps only support units, before the filter check.
			case MenuCommon.ItemCatalogCategory.SelectPartySupport:
				if (!c.isSupport()) continue;
				break;
			}
			if (!matchFilter(c, m, fss) || !matchSearch(m.Name))
			{
				continue;
			}
			// Copies the sortable fields, with stats taken over all areas, into a record the
			// comparison delegates work on.
			SortClass_Memoria s = new SortClass_Memoria();
			s.Id = c.Id;
			s.Lv = c.Lv;
			s.No = m.DispId;
			s.Hp = c.getStatus(u_character.Status.HP, u_character.GetArea.ALL);
			s.Str = c.getStatus(u_character.Status.STR, u_character.GetArea.ALL);
			s.Int = c.getStatus(u_character.Status.INT, u_character.GetArea.ALL);
			s.Agi = c.getStatus(u_character.Status.AGI, u_character.GetArea.ALL);
			s.Luk = c.getStatus(u_character.Status.LUK, u_character.GetArea.ALL);
			s.Grade = m.Grade;
			s.Kind = m.Kind;
			s.Favorite = c.Favorite;
			s.OverFusion = c.OverFusionNum;
			s.OverFusionMax = m.OverFusionLimit;
			// パーティーメンバーを先頭に出す
			if (Menu_PartyScript.IsPartyMemberFront && c.isPartyMember())
			{
				// Party members go into a separate list that is placed in front when that option
				// is on.
				front.Add(s);
			}
			else
			{
				list.Add(s);
			}
		}
		// Each part is sorted and reversed on its own, so party members stay on top even in
		// reverse order. With party members A, B and others C, D, reversing gives B, A, D, C
		// rather than D, C, B, A.
		Comparison<SortClass_Memoria> cmp = memoriaComparison(fss.sort);
		front.Sort(cmp);
		list.Sort(cmp);
		if (fss.is_reverse)
		{
			front.Reverse();
			list.Reverse();
		}
		front.AddRange(list);
		return front;
	}

	/// <summary>
	/// メモリアのフィルター(タブ)に合うか
	/// </summary>
	bool matchFilter(u_character c, m_unit_character m, FilterSortSet fss)
	{
		// Relies on the enum order: every filter value from Support_Job upward is a support tab
		// and is handled before the normal tabs.
		if (fss.filter >= FilterType.Support_Job)
		{
			if (!c.isSupport()) return false;
			switch (fss.filter)
			{
			case FilterType.Support_Premium: return m.IsPremium;
			case FilterType.Support_Other: return !m.IsPremium;
			}
			return true;
		}
		// Support units are hidden from the normal tabs, except in the support-slot picker.
		if (c.isSupport() && catalogCategory != MenuCommon.ItemCatalogCategory.SelectPartySupport)
		{
			return false;
		}
		switch (fss.filter)
		{
		case FilterType.Memoria_Weapon:
			// 武器種で絞る(-1は全部)
			if (c.isMaterialMemoria()) return false;
			// fss.weapon of -1 accepts every weapon type. A unit whose StrWeapon is null fails any
			// specific type.
			return fss.weapon < 0 || (m.StrWeapon != null && m.StrWeapon.Contains(fss.weapon));
		case FilterType.Memoria_Job:
			return !c.isMaterialMemoria() && !m.IsPremium;
		case FilterType.Memoria_Premium:
			return m.IsPremium;
		case FilterType.Memoria_JobSkill:
			// A SkillID of 0 means no job skill, so that unit never shows in the job-skill tab.
			if (c.SkillID == 0) return false;
			return fss.jobskill < 0 || c.SkillID == fss.jobskill;
		case FilterType.Memoria_Other:
			return c.isMaterialMemoria();
		}
		// An unrecognized filter accepts every unit.
		return true;
	}

	/// <summary>
	/// Maps the stored sort to a comparison; the name suffixes mark ascending or descending. Any
	/// other value falls back to ascending ID.
	/// </summary>
	static Comparison<SortClass_Memoria> memoriaComparison(SortType sort)
	{
		switch (sort)
		{
		case SortType.Memoria_Favorite: return MenuSort.MenuCharaSort_Favorite_Asc;
		case SortType.Memoria_Lv: return MenuSort.MenuCharaSort_Lv_Des;
		case SortType.Memoria_Register: return MenuSort.MenuCharaSort_RegDate_Asc;
		case SortType.Memoria_Hp: return MenuSort.MenuCharaSort_HP_Des;
		case SortType.Memoria_Str: return MenuSort.MenuCharaSort_Str_Des;
		case SortType.Memoria_Int: return MenuSort.MenuCharaSort_Int_Des;
		case SortType.Memoria_Agi: return MenuSort.MenuCharaSort_Agi_Des;
		case SortType.Memoria_Luk: return MenuSort.MenuCharaSort_Luk_Des;
		case SortType.Memoria_Grade: return MenuSort.MenuCharaSort_Grade_Des;
		case SortType.Memoria_Party: return MenuSort.MenuCharaSort_Party;
		case SortType.Memoria_OverFusion: return MenuSort.MenuCharaSort_OverFusion_Des;
		}
		return MenuSort.MenuCharaSort_ID_Asc;
	}

	/// <summary>
	/// 一覧に出す装備・アイテムを集めて並べる
	/// </summary>
	List<SortClass_Item> makeItemList(FilterSortSet fss)
	{
		List<SortClass_Item> list = new List<SortClass_Item>();
		foreach (KeyValuePair<string, u_item> pair in MenuCommon.UserItem.PossData)
		{
			u_item item = pair.Value;
			MasterData.SlotItemKind kind = (MasterData.SlotItemKind)item.Kind;
			// Dedicated pickers fix the item kind by category; only the default branch consults
			// the tab filter.
			switch (catalogCategory)
			{
			case MenuCommon.ItemCatalogCategory.Weapon:
			case MenuCommon.ItemCatalogCategory.AdditionalMysticWeapon:
			case MenuCommon.ItemCatalogCategory.RecycleWeapon:
				if (kind != MasterData.SlotItemKind.Weapon) continue;
				break;
			case MenuCommon.ItemCatalogCategory.NoOwnerItem:
				if (kind == MasterData.SlotItemKind.Weapon || kind == MasterData.SlotItemKind.MaterialObject) continue;
				break;
			case MenuCommon.ItemCatalogCategory.SkillPrismMaterial:
			case MenuCommon.ItemCatalogCategory.GilgameshPresent:
				if (kind != MasterData.SlotItemKind.MaterialObject) continue;
				break;
			case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
				// 練成する本人は出さない
				if (Menu_PartyScript.AlchemyTarget != null && Menu_PartyScript.AlchemyTarget.Id == item.Id) continue;
				break;
			default:
				// 一覧ではタブで種類を絞る
				switch (fss.filter)
				{
				case FilterType.Item_Weapon:
					if (kind != MasterData.SlotItemKind.Weapon) continue;
					break;
				case FilterType.Item_Ability:
					if (kind != MasterData.SlotItemKind.Ability) continue;
					break;
				case FilterType.Item_Accessory:
					if (kind != MasterData.SlotItemKind.Equip) continue;
					break;
				case FilterType.Item_Material:
					if (kind != MasterData.SlotItemKind.MaterialObject) continue;
					break;
				}
				break;
			}
			// 武器種で絞る(-1は全部)
			if (kind == MasterData.SlotItemKind.Weapon && fss.weapon >= 0 && MasterData.UnitWeaponData[item.Iid].Kind != fss.weapon)
			{
				continue;
			}
			if (!matchSearch(item.getItemName()))
			{
				continue;
			}
			list.Add(makeSortItem(item));
		}
		list.Sort(itemComparison(fss.sort));
		if (fss.is_reverse)
		{
			list.Reverse();
		}
		return list;
	}

	/// <summary>
	/// Copies the item into a sort record, filling display number, rarity and flags from the master
	/// data that matches its kind.
	/// </summary>
	static SortClass_Item makeSortItem(u_item item)
	{
		SortClass_Item s = new SortClass_Item();
		s.Id = item.Id;
		s.Iid = item.Iid;
		s.Kind = item.Kind;
		s.Lv = item.Lv;
		s.OwnerId = item.OwnerId;
		s.RegDate = item.RegDate;
		s.Favorite = item.Favorite;
		s.AlcExp = item.getAlchemyExp();
		s.Hp = item.Hp;
		s.Str = item.Str;
		s.Int = item.Int;
		s.Agi = item.Agi;
		s.Luk = item.Luk;
		s.Def = item.Def;
		s.Mdef = item.Mdef;
		s.Avoid = item.getAvoid();
		s.Cri = item.getCritical();
		s.Charge = item.getChargeCount();
		s.SlotPlus = item.isSlotFree();
		s.LimitBreak = item.getLimitBreakDamage();
		// Eight element flags, one for each attribute slot on the owned item.
		s.Ele = new bool[] { item.Attr1 > 0, item.Attr2 > 0, item.Attr3 > 0, item.Attr4 > 0, item.Attr5 > 0, item.Attr6 > 0, item.Attr7 > 0, item.Attr8 > 0 };
		switch ((MasterData.SlotItemKind)item.Kind)
		{
		case MasterData.SlotItemKind.Weapon:
			m_unit_weapon w = MasterData.UnitWeaponData[item.Iid];
			s.DispId = w.DispId;
			s.Rare = w.Rare;
			// Marked as flying if either the master weapon or the owned item has the flag.
			s.Fly = w.AttrFly > 0 || item.AttrFly > 0;
			int[] attr = { w.Attr1, w.Attr2, w.Attr3, w.Attr4, w.Attr5, w.Attr6, w.Attr7, w.Attr8 };
			// Merges in the master weapon's attributes. An item with Attr3 of 0 on a weapon whose
			// Attr3 is 5 still gets Ele[2] set to true.
			for (int i = 0; i < 8; i++)
			{
				s.Ele[i] = s.Ele[i] || attr[i] > 0;
			}
			break;
		case MasterData.SlotItemKind.Ability:
			m_unit_ability a = MasterData.UnitAbilityData[item.Iid];
			s.DispId = a.DispId;
			s.Rare = a.Rare;
			s.AbiType = a.SorceryType;
			s.Fly = a.AttrFly > 0;
			break;
		// Kinds not listed here, including Equip, leave DispId and Rare at their defaults.
		case MasterData.SlotItemKind.MaterialObject:
			m_unit_material mat = MasterData.UnitMaterialData[item.Iid];
			s.DispId = mat.DispId;
			s.Rare = mat.Rare;
			break;
		}
		return s;
	}

	/// <summary>
	/// Same mapping scheme as memoriaComparison; any other value sorts by type ascending.
	/// </summary>
	static Comparison<SortClass_Item> itemComparison(SortType sort)
	{
		switch (sort)
		{
		case SortType.Item_Favorite: return MenuSort.MenuItemSort_Favorite_Asc;
		case SortType.Item_Lv: return MenuSort.MenuItemSort_Lv_Des;
		case SortType.Item_Register: return MenuSort.MenuItemSort_RegDate_Asc;
		case SortType.Item_Equip: return MenuSort.MenuItemSort_Owned_Asc;
		case SortType.Item_Rare: return MenuSort.MenuItemSort_Rare_Des;
		case SortType.Item_Exp: return MenuSort.MenuItemSort_AlchemyExp_Des;
		case SortType.Item_Hp: return MenuSort.MenuItemSort_HP_Des;
		case SortType.Item_Str: return MenuSort.MenuItemSort_Str_Des;
		case SortType.Item_Int: return MenuSort.MenuItemSort_Int_Des;
		case SortType.Item_Agi: return MenuSort.MenuItemSort_Agi_Des;
		case SortType.Item_Luk: return MenuSort.MenuItemSort_Luk_Des;
		case SortType.Item_Def: return MenuSort.MenuItemSort_Def_Des;
		case SortType.Item_Mdef: return MenuSort.MenuItemSort_Mdef_Des;
		case SortType.Item_Avoid: return MenuSort.MenuItemSort_Avoid_Des;
		case SortType.Item_Critical: return MenuSort.MenuItemSort_Critical_Des;
		case SortType.Item_Element: return MenuSort.MenuItemSort_Element;
		case SortType.Item_Charge: return MenuSort.MenuItemSort_Charge_Asc;
		case SortType.Item_SlotPlus: return MenuSort.MenuItemSort_SlotPlus;
		case SortType.Item_LimitBreak: return MenuSort.MenuItemSort_LimitBreak_Des;
		case SortType.Item_Special: return MenuSort.MenuItemSort_Special;
		}
		return MenuSort.MenuItemSort_Type_Asc;
	}

	/// <summary>
	/// 一覧に出すストック品
	/// </summary>
	List<u_stock> makeStockList()
	{
		List<u_stock> list = new List<u_stock>();
		foreach (KeyValuePair<string, u_stock> pair in MenuCommon.UserItem.Stock)
		{
			// Stock with a count of zero is left out.
			if (pair.Value.Num > 0 && matchSearch(pair.Value.getStockData().Name))
			{
				list.Add(pair.Value);
			}
		}
		// Stock is always in display-number order; the sort and reverse settings do not apply to
		// it.
		list.Sort(MenuSort.MenuScripSort_DispID_Asc);
		return list;
	}

	/// <summary>
	/// ストック品の読込
	/// </summary>
	private void loadStock(u_stock stock_data, int count)
	{
		// Entries are parented under itemListObject, so clearItemCatalog and the scroll view both
		// see them.
		GameObject temp = Instantiate(stockTemplate) as GameObject;
		temp.transform.parent = itemListObject.transform;
		temp.name = "CatalogItem" + count;
		// Uses the two-per-row equip grid; see the layout fields for a worked position.
		int set_count = count % CatalogItemEquipSetSideNum;
		int height_count = count / CatalogItemEquipSetSideNum;
		temp.transform.localPosition = new Vector3(
			CatalogItemBasePosition.x + CatalogItemEquipSetOffsetWidth * set_count,
			CatalogItemBasePosition.y + CatalogItemEquipSetOffsetHeight * height_count,
			CatalogItemBasePosition.z
		);
		temp.transform.localScale = stockTemplate.transform.localScale;

		// The id matches the entry's position in itemData, because entries are added in order
		// starting from 0.
		temp.GetComponent<MenuItemUtility>().id = count;
		temp.GetComponent<CatalogItemOption>().StockData = stock_data;
		UISprite icon = temp.transform.Find("Icon").GetComponent<UISprite>();
		icon.atlas = AssetLoader.GetItemAtlas();
		icon.spriteName = MenuCommon.GetIconSprName((int)Define.eItemType.stock, stock_data.Iid);
		temp.transform.Find("Name").GetComponent<UILabel>().text = stock_data.getStockData().Name;
		temp.transform.Find("Num").GetComponent<UILabel>().text = string.Format("×{0}", stock_data.Num);

		itemData.Add(temp);
		temp.SetActive(true);
		// The first entry is registered as an exception in the drag setting; clearItemCatalog
		// empties that list before each rebuild.
		if (count == 0)
		{
			dragSetting.disableExceptObject.Add(temp);
		}
	}
	#endregion

	#region タブ・並び替え
	private void pushTab0()
	{
		// Pressing the tab that is already active does nothing; otherwise the saved scroll goes
		// back to the top and the list is rebuilt.
		if (MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].filter != Menu_ItemListScript.FilterType.Memoria_Weapon)
		{
			SoundDrv.PlaySe("se1001");
			setTab(0);
			dragSetting.saveScroll("catalog" + (int)catalogCategory, 0);
			updateListData();
		}
	}

	private void pushTab1()
	{
		if (MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].filter != Menu_ItemListScript.FilterType.Memoria_Job)
		{
			SoundDrv.PlaySe("se1001");
			setTab(1);
			// Leaving for this tab closes any open weapon or job-skill filter panel and clears
			// both flags.
			if (isDispWeaponFilter || isDispJobSkillFilter)
			{
				MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.JobSkillFilter);
				isDispWeaponFilter = false;
				isDispJobSkillFilter = false;
			}
			dragSetting.saveScroll("catalog" + (int)catalogCategory, 0);
			updateListData();
		}
	}

	/// <summary>
	/// 並び替えウィンドウを開く
	/// </summary>
	private void pushFilerSortButton()
	{
		SoundDrv.PlaySe("se1001");
		bool is_character = isCharacterCategory(catalogCategory);
		// Memoria use 12 sort names and items use 21.
		string[] names = is_character ? MemoriaSortName : ItemSortName;
		GameObject window = MainMenuScript.dispFilterSortWindow();
		// If the window cannot be shown, nothing is wired.
		if (window == null)
		{
			return;
		}
		SortType now = MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].sort;
		// Buttons are found by the name Sort_0, Sort_1 and so on; buttons past the end of the name
		// list are hidden.
		for (int i = 0; i < MainMenuScript.SortTypeNum; i++)
		{
			GameObject button = window.transform.Find("Sort_" + i).gameObject;
			bool use = i < names.Length;
			button.SetActive(use);
			if (!use)
			{
				continue;
			}
			button.transform.Find("Label").GetComponent<UILabel>().text = names[i];
			// The selection marker compares the stored SortType integer with the button index, so
			// the order of the name arrays must match the SortType numbering.
			button.transform.Find("Select").gameObject.SetActive((int)now == i);
			UIButtonMessage message = button.GetComponent<UIButtonMessage>();
			message.target = this.gameObject;
			message.functionName = "selectSortType";
		}
	}

	// 並び替えの名前(SortTypeの順)
	private static readonly string[] MemoriaSortName = { "お気に入り", "レベル", "入手順", "図鑑番号", "HP", "攻撃力", "魔力", "素早さ", "運", "グレード", "パーティー", "オーバーフュージョン" };
	/// <summary>
	/// Index i labels button Sort_i, and selectSortType stores i as the SortType.
	/// </summary>
	private static readonly string[] ItemSortName = { "お気に入り", "レベル", "入手順", "装備中", "種類", "レア度", "錬金経験値", "HP", "攻撃力", "魔力", "素早さ", "運", "防御力", "魔法防御", "回避", "クリティカル", "属性", "チャージ", "スロット", "限界突破", "特効" };

	/// <summary>
	/// 並び替えを選んだ(ボタン名 Sort_番号)
	/// </summary>
	private void selectSortType(GameObject button)
	{
		SoundDrv.PlaySe("se1001");
		// Takes the number from the button name: "Sort_7" gives 7, stored as (SortType)7. A name
		// without a number after the prefix makes int.Parse throw.
		int index = int.Parse(button.name.Substring("Sort_".Length));
		MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].sort = (SortType)index;
		// Persists the choice before the window closes, then resets the scroll to the top and
		// rebuilds the list.
		MenuCommon.SaveSort();
		MainMenuScript.closeFilterSortWindow();
		dragSetting.saveScroll("catalog" + (int)catalogCategory, 0);
		updateListData();
	}

	/// <summary>
	/// 昇順・降順を入れ替える
	/// </summary>
	private void pushOrderButton()
	{
		SoundDrv.PlaySe("se1001");
		// Flips the ascending/descending flag for this category, saves it, and rebuilds the list
		// with the same filter.
		FilterSortSet fss = MenuCommon.Sort.FilterSortSetting[(int)catalogCategory];
		fss.is_reverse = !fss.is_reverse;
		MenuCommon.SaveSort();
		updateListData();
	}
	#endregion

	#region 売却
	/// <summary>
	/// 売却モードの切り替え
	/// </summary>
	private void pushSellModeButton()
	{
		SoundDrv.PlaySe("se1001");
		// Acts as a toggle: pressing while already selling cancels sell mode.
		if (isSellMode)
		{
			selectSellCancelbutton();
			return;
		}
		isSellMode = true;
		// Starts with an empty selection; checkSellItemList then shows 0 and disables OK.
		sellIDList = new List<string>();
		MainMenuScript.SellModeButtonObject.transform.Find("ButtonText").GetComponent<UILabel>().text = "やめる";
		GameObject window = MainMenuScript.SellWindowObject;
		window.SetActive(true);
		window.transform.Find("OKButton").GetComponent<UIButtonMessage>().target = this.gameObject;
		window.transform.Find("OKButton").GetComponent<UIButtonMessage>().functionName = "selectSellOKbutton";
		window.transform.Find("CancelButton").GetComponent<UIButtonMessage>().target = this.gameObject;
		window.transform.Find("CancelButton").GetComponent<UIButtonMessage>().functionName = "selectSellCancelbutton";
		checkSellItemList();
		// The list is rebuilt so the entries reflect sell mode.
		updateListData();
	}

	/// <summary>
	/// 売却モードをやめる
	/// </summary>
	public void selectSellCancelbutton()
	{
		// Drops the whole selection and hides the sell window; no request is sent.
		isSellMode = false;
		sellIDList = null;
		MainMenuScript.SellModeButtonObject.transform.Find("ButtonText").GetComponent<UILabel>().text = "返喚";
		MainMenuScript.SellWindowObject.SetActive(false);
		updateListData();
	}

	/// <summary>
	/// 一覧のindex番目を売却に選ぶ/外す(remove_only:外すだけ)
	/// </summary>
	public void setSellMark(int index, bool is_character, bool remove_only)
	{
		// Ignores out-of-range indexes and calls made while sell mode is off.
		if (index < 0 || index >= itemData.Count || sellIDList == null)
		{
			return;
		}
		GameObject obj = itemData[index];
		CatalogItemOption option = obj.GetComponent<CatalogItemOption>();
		// is_character decides whether the id comes from the unit or the item attached to the
		// entry.
		string id = is_character ? option.CharacterStatus.Id : option.ItemData.Id;
		// An id that is already selected is removed. Otherwise it is added, unless remove_only is
		// set.
		if (sellIDList.Contains(id))
		{
			sellIDList.Remove(id);
			obj.transform.Find("SellMark").gameObject.SetActive(false);
		}
		else if (!remove_only)
		{
			sellIDList.Add(id);
			obj.transform.Find("SellMark").gameObject.SetActive(true);
		}
		checkSellItemList();
	}

	/// <summary>
	/// 売却に選んだものから売れないもの(お気に入りになったもの)を外し、件数と金額を表示する
	/// </summary>
	public void checkSellItemList()
	{
		if (sellIDList == null)
		{
			return;
		}
		int price = 0;
		// Walks backward so RemoveAt does not skip the element after a removed one.
		for (int i = sellIDList.Count - 1; i >= 0; i--)
		{
			string id = sellIDList[i];
			// An id found in neither collection stays in the list but adds nothing to the price.
			if (MenuCommon.UserItem.PossData.ContainsKey(id))
			{
				u_item item = MenuCommon.UserItem.PossData[id];
				// Favorites are dropped from the selection, so an item marked favorite after being
				// picked is never sold.
				if (item.Favorite)
				{
					sellIDList.RemoveAt(i);
					continue;
				}
				price += MenuCommon.CalcSellPrice_Item(item);
			}
			else if (MenuCommon.UserUnit.PossData.ContainsKey(id))
			{
				u_character chara = MenuCommon.UserUnit.PossData[id];
				if (chara.Favorite)
				{
					sellIDList.RemoveAt(i);
					continue;
				}
				price += MenuCommon.CalcSellPrice_Character(chara);
			}
		}
		GameObject window = MainMenuScript.SellWindowObject;
		window.transform.Find("Num").GetComponent<UILabel>().text = sellIDList.Count.ToString();
		window.transform.Find("Price").GetComponent<UILabel>().text = price.ToString();
		// OK is visually enabled and clickable only while at least one id is selected.
		window.transform.Find("OKButton").GetComponent<ItemTemplateEnabledManager>().setEnabled(sellIDList.Count > 0);
		window.transform.Find("OKButton").GetComponent<BoxCollider>().enabled = sellIDList.Count > 0;
	}

	/// <summary>
	/// 選んだものを売却するか確認する
	/// </summary>
	private void selectSellOKbutton()
	{
		if (sellIDList == null || sellIDList.Count == 0)
		{
			return;
		}
		SoundDrv.PlaySe("se1001");
		// The plain memoria list sells units; every other catalog sells items.
		string method = catalogCategory == MenuCommon.ItemCatalogCategory.CharacterList ? "execCharacterSell" : "execItemSell";
		// On yes, the dialog calls the chosen method on this object.
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format("{0}件を返喚します。\nよろしいですか？", sellIDList.Count), Vector2.zero, this.gameObject, method, "はい", null, null, "いいえ");
	}

	/// <summary>
	/// メモリアを返喚(売却)する
	/// </summary>
	public void execCharacterSell()
	{
		startSell(DefineURL.Character_sell, "character_id");
	}

	/// <summary>
	/// アイテムを返喚(売却)する
	/// </summary>
	public void execItemSell()
	{
		startSell(DefineURL.Item_sell, "item_id");
	}

	void startSell(string url, string key)
	{
		// The input mask blocks taps until sellSuccess or sellFailure closes it.
		MainMenuScript.closeMenuWindow();
		MainMenuScript.dispMenuInputMask();
		int price = 0;
		int point = 0;
		// Each id must exist in either the item or the unit collection. Items are checked first,
		// and only units add Mog points.
		foreach (string id in sellIDList)
		{
			price += MenuCommon.UserItem.PossData.ContainsKey(id) ? MenuCommon.CalcSellPrice_Item(MenuCommon.UserItem.PossData[id]) : MenuCommon.CalcSellPrice_Character(MenuCommon.UserUnit.PossData[id]);
			point += MenuCommon.UserItem.PossData.ContainsKey(id) ? 0 : MenuCommon.CalcSellPoint_Character(MenuCommon.UserUnit.PossData[id]);
		}
		// 売った後の所持ギルとモーグリ勲章も送ってサーバーに保存させる
		Dictionary<string, object> post = new Dictionary<string, object>();
		// Sends all ids as one comma-joined string, for example "a1,b2,c3".
		post.Add(key, string.Join(",", sellIDList.ToArray()));
		// Sends the totals expected after the sale: current gil plus the computed price, and
		// current Mog points plus the unit points.
		post.Add("gil", MenuCommon.UserPoint.Gil + price);
		post.Add("mog_point", MenuCommon.UserPoint.MogPoint + point);
		API_Access access = gameObject.AddComponent<API_Access>();
		// The request runs on an API_Access component added here; both callbacks remove it again.
		access.StartAccess(url, post, sellSuccess, sellFailure, false, false);
	}

	void sellSuccess(Dictionary<string, object> ret_data)
	{
		Destroy(GetComponent<API_Access>());
		MainMenuScript.closeMenuInputMask();
		// Each sold id is removed from both collections, and any item owned by a sold unit is
		// unequipped.
		foreach (string id in sellIDList)
		{
			MenuCommon.UserItem.PossData.Remove(id);
			MenuCommon.UserUnit.PossData.Remove(id);
			// 売ったメモリアの装備は外れる
			foreach (u_item item in MenuCommon.UserItem.PossData.Values)
			{
				if (item.OwnerId == id)
				{
					item.OwnerId = string.Empty;
					item.EquipSlot = 0;
				}
			}
		}
		// Values returned by the server replace the local totals when present.
		if (ret_data.ContainsKey("gil"))
		{
			MenuCommon.UserPoint.Gil = Convert.ToInt32(ret_data["gil"]);
		}
		if (ret_data.ContainsKey("mog_point"))
		{
			MenuCommon.UserPoint.MogPoint = Convert.ToInt32(ret_data["mog_point"]);
		}
		MainMenuScript.MenuUINumUpdate = true;
		// If still in sell mode, it continues with a fresh empty selection; otherwise the
		// selection is cleared.
		if (isSellMode)
		{
			sellIDList = new List<string>();
			checkSellItemList();
			updateListData();
		}
		else
		{
			sellIDList = null;
			updateListData();
		}
	}

	void sellFailure(Dictionary<string, object> ret_data)
	{
		// Local data and the selection are left unchanged, so the user can try again.
		Destroy(GetComponent<API_Access>());
		MainMenuScript.closeMenuInputMask();
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero);
	}
	#endregion

	#region 素材選択
	/// <summary>
	/// 一覧のindex番目を素材に選ぶ/外す(remove_only:外すだけ)
	/// </summary>
	public void setSelectMaterialMark(int index, bool is_character, bool remove_only)
	{
		// Out-of-range indexes are ignored.
		if (index < 0 || index >= itemData.Count)
		{
			return;
		}
		GameObject obj = itemData[index];
		CatalogItemOption option = obj.GetComponent<CatalogItemOption>();
		string id = is_character ? option.CharacterStatus.Id : option.ItemData.Id;
		// Scans all ten slots, remembering the slot that holds this id and the first empty slot.
		int selected = -1;
		int blank = -1;
		for (int i = 0; i < 10; i++)
		{
			RecipeMaterial mat = Menu_PartyScript.TempMaterialBox[i];
			// A missing slot, or one with neither a unit nor an item, counts as empty.
			if (mat == null || (mat.CharacterData == null && mat.ItemData == null))
			{
				if (blank < 0) blank = i;
				continue;
			}
			string mat_id = mat.IsCharacter ? mat.CharacterData.Id : mat.ItemData.Id;
			if (mat_id == id)
			{
				selected = i;
			}
		}
		if (selected >= 0)
		{
			Menu_PartyScript.TempMaterialBox[selected] = null;
			obj.transform.Find("SelectMatMark").gameObject.SetActive(false);
		}
		else if (!remove_only && blank >= 0)
		{
			RecipeMaterial mat = new RecipeMaterial();
			mat.IsCharacter = is_character;
			mat.IsItem = !is_character;
			mat.CharacterData = is_character ? option.CharacterStatus : null;
			mat.ItemData = is_character ? null : option.ItemData;
			Menu_PartyScript.TempMaterialBox[blank] = mat;
			obj.transform.Find("SelectMatMark").gameObject.SetActive(true);
		}
		// Refreshes every mark, the enabled state and the count after each change.
		checkEnableItemInList();
	}

	/// <summary>
	/// 素材の選択数を表示し、枠がいっぱいなら選んでいないものを選べなくする
	/// </summary>
	public void checkEnableItemInList()
	{
		if (Menu_PartyScript.TempMaterialBox == null)
		{
			return;
		}
		// Only the four material-selection categories use this.
		switch (catalogCategory)
		{
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
		case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
		case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
		case MenuCommon.ItemCatalogCategory.GilgameshPresent:
			break;
		default:
			return;
		}
		List<string> selected = new List<string>();
		for (int i = 0; i < 10; i++)
		{
			RecipeMaterial mat = Menu_PartyScript.TempMaterialBox[i];
			if (mat != null && mat.CharacterData != null) selected.Add(mat.CharacterData.Id);
			else if (mat != null && mat.ItemData != null) selected.Add(mat.ItemData.Id);
		}
		// The slots are full at 10 selections.
		bool full = selected.Count >= 10;
		foreach (GameObject obj in itemData)
		{
			CatalogItemOption option = obj.GetComponent<CatalogItemOption>();
			string id = option.CharacterStatus != null ? option.CharacterStatus.Id : option.ItemData != null ? option.ItemData.Id : null;
			bool is_selected = id != null && selected.Contains(id);
			obj.transform.Find("SelectMatMark").gameObject.SetActive(is_selected);
			// Entries whose DisableDisplayLabel is enabled are left as they are. The others stay
			// usable only if selected or while free slots remain.
			if (!obj.GetComponent<DisableDisplayLabel>().isEnabled)
			{
				obj.GetComponent<ItemTemplateEnabledManager>().setEnabled(is_selected || !full);
				obj.GetComponent<BoxCollider>().enabled = is_selected || !full;
			}
		}
		GameObject window = MainMenuScript.SelectMaterialObject;
		// Shows the count against ten, for example "3 / 10".
		window.transform.Find("Num").GetComponent<UILabel>().text = string.Format("{0} / {1}", selected.Count, 10);
	}

	/// <summary>
	/// 素材の選択をすべて外す
	/// </summary>
	private void selectMaterialClearButton()
	{
		SoundDrv.PlaySe("se1001");
		// Clears only the working copy; MaterialBox is unchanged until OK is pressed.
		for (int i = 0; i < 10; i++)
		{
			Menu_PartyScript.TempMaterialBox[i] = null;
		}
		checkEnableItemInList();
	}

	/// <summary>
	/// 選んだ素材で決定して戻る
	/// </summary>
	private void selectMaterialOKButton()
	{
		// Commits the working copy and sets MatInitFlag before returning to the previous screen.
		for (int i = 0; i < 10; i++)
		{
			Menu_PartyScript.MaterialBox[i] = Menu_PartyScript.TempMaterialBox[i];
		}
		Menu_PartyScript.MatInitFlag = true;
		mainMenuScript.pushBackButton();
	}
	#endregion

	#region 拡張・外す
	/// <summary>
	/// 所持枠の拡張
	/// </summary>
	private void pushExtensionButton()
	{
		SoundDrv.PlaySe("se1001");
		bool is_character = catalogCategory == MenuCommon.ItemCatalogCategory.CharacterList;
		// Window text 51 is for memoria and 52 for items; the gem cost is formatted into it.
		int text = is_character ? 51 : 52;
		Define.eUseGemDefine use = is_character ? Define.eUseGemDefine.MEMORIA_EXTEND : Define.eUseGemDefine.ITEM_EXTEND;
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[text], Define.getUseGemNum(use)), Vector2.zero, this.gameObject, "execExtension", "はい", null, null, "いいえ");
	}

	private void execExtension()
	{
		SoundDrv.PlaySe("se1001");
		MainMenuScript.closeMenuWindow();
		// With no gems, a message is shown and no request is sent.
		if (MenuCommon.UserPoint.Gem <= 0)
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[14], Vector2.zero);
			return;
		}
		MainMenuScript.dispMenuInputMask();
		if (catalogCategory == MenuCommon.ItemCatalogCategory.CharacterList)
		{
			// Passes the current capacity to the expand request for that inventory.
			new GameObject("character_expandinventory_apiobj").AddComponent<Character_expandinventory>().startSet(MenuCommon.UserUnit.InventoryNum);
		}
		else
		{
			new GameObject("item_expandinventory_apiobj").AddComponent<Item_expandinventory>().startSet(MenuCommon.UserItem.InventoryNum);
		}
	}

	/// <summary>
	/// 外すボタン:パーティー枠・装備・サポート枠を空にする
	/// </summary>
	private void pushRemoveButton()
	{
		// A gray remove button does nothing and plays no sound.
		if (Menu_PartyScript.IsSetRemoveButtonBlack)
		{
			return;
		}
		SoundDrv.PlaySe("se1001");
		switch (catalogCategory)
		{
		case MenuCommon.ItemCatalogCategory.SelectPartyCharacter:
			// Marks the player slot as disabled locally before asking the server to empty it.
			GameResData.player[selectCharacterIndex].enable = false;
			new GameObject("party_setcharacter_apiobj").AddComponent<Party_setcharacter>().startSet(null, MenuCommon.UserUnit.CurrentPartyNo, selectCharacterIndex);
			break;
		case MenuCommon.ItemCatalogCategory.Weapon:
		case MenuCommon.ItemCatalogCategory.NoOwnerItem:
			// An empty selected id makes pushSlotItemEquip take the item out of the slot.
			Menu_PartyScript.SelectItemID = string.Empty;
			Menu_PartyScript.pushSlotItemEquip();
			break;
		case MenuCommon.ItemCatalogCategory.SelectPartySupport:
			GameResData.support[selectSupportIndex].enable = false;
			new GameObject("party_setsupport_apiobj").AddComponent<Party_setsupport>().startSet(null, MenuCommon.UserUnit.CurrentPartyNo, selectSupportIndex);
			break;
		case MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter:
			// The Chocobo party is edited only in its temporary copy, and the screen goes straight
			// back.
			Menu_ChocoboParty.ChocoboEdit.TempParty[Menu_ChocoboParty.ChocoboEdit.TempPartySelectIndex] = string.Empty;
			mainMenuScript.pushBackButton();
			break;
		}
	}
	#endregion
}
