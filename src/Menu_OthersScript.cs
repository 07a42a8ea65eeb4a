/*
 * Runs the "other" section of the menu: a set of sibling panels under one anchor (top list,
 * notices, options, name and title change, serial code entry, received item, gem balance, title
 * list). Each set or disp entry point first hides every panel with menuOff and then shows only its
 * own. Several are reached through method-name strings passed to MainMenuScript.changeBodyMenu, so
 * renaming them breaks those calls. Some screens create a network component on a new GameObject
 * and continue when it calls back into a public method (setOtherTopMenuAfter, dispInfoProc,
 * finishSerialCodeUpdate, updateGemRemain). The name change is instead polled each frame in Update
 * through Info_setname's static flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Serialcode=game_serialcode_update;
using Menu=MenuCommon;

public class Menu_OthersScript : BodyMenuBase
{
	/// <summary>
	/// Panel and control references are static and are filled in Awake. Other scripts can read them
	/// through the static properties without holding an instance, and they point at the instance
	/// that woke most recently.
	/// </summary>
	private static GameObject menuOtherScriptObject;
	private static GameObject otherTopMenu;
	private static GameObject otherInformation;
	private static GameObject otherUpdateInfo;
	private static GameObject otherHelp;
	private static GameObject otherOption;
	private static GameObject otherCredit;
	private static GameObject otherNameChange;
	private static GameObject otherSupport;
	private static GameObject otherSerialCode;
	private static GameObject otherGetItem;
	private static GameObject otherGemRemain;
	private static UIInput serialCodeChecker;
	private static UIButton serialCodeButton;
	private static string getItemName;
	private static UIInput nameChangeChecker;
	private static UIButton nameChangeOKButton;
	/// <summary>
	/// True from sending a name/title request until Update sees Info_setname finish. While it is
	/// true, Update leaves the OK button disabled instead of recomputing it.
	/// </summary>
	private static bool isNameInputWait;
	/// <summary>
	/// Index into SerialItemDataList of the reward now on screen. finishSerialCodeUpdate sets it to
	/// 0 and pushItemGetSubmitButton advances it.
	/// </summary>
	private int seriaiItemDispCount;
	/// <summary>
	/// Rows from the link fetch, read with the keys "type", "title" and "url". selectAddLink
	/// indexes it by the row index stored in each row's AddLinkIndex.
	/// </summary>
	private List<Dictionary<string, object>> addLinkData;
	
	public GameObject defaultItemList;
	public GameObject addLinkItemList;
	public GameObject addLinkItemTemplate;
	public TitleSelect titleSelect;
	public TitleList titleList;
	
	/// <summary>
	/// Link rows are laid out downward from this point: row i sits at y = 143 + (-70 * i), so row 2
	/// is at y = 3.
	/// </summary>
	public static readonly Vector3 TopItemBasePosition = new Vector3(0, 143, 0);
	public static readonly float Top_ItemInterval = -70;
	
	/// <summary>
	/// One reward granted by a serial code. kind is compared against Define.eItemType values, and
	/// amount appears in the label only for some kinds.
	/// </summary>
	public struct SerialcodeItemData
	{
		public int kind;
		public int id;
		public int amount;
	}

	public static GameObject MenuOtherScriptObject
	{
		get {
			return menuOtherScriptObject;
		}
	}
	
	public static UIButton SerialCodeButton
	{
		get {
			return serialCodeButton;
		}
	}
	
	/// <summary>
	/// When true, the notices screen has no return button, and Escape fires the notices OK button's
	/// message instead.
	/// </summary>
	public static bool IsFirstInformation
	{
		get;
		set;
	}
	
	public List<SerialcodeItemData> SerialItemDataList {
		get;
		set;
	}
	
	public bool IsRegBridge {
		get;
		set;
	}
	
	/// <summary>
	/// Child paths must match the scene hierarchy exactly, because a failed Find throws on
	/// .gameObject. MainMenuScript.ScrollBarObject must already be set, since both scroll panels
	/// are bound to that single shared scroll bar here.
	/// </summary>
	private void Awake()
	{
		menuOtherScriptObject					= this.gameObject;
		otherTopMenu							= menuOtherScriptObject.transform.Find("Anchor/Others_Top").gameObject;
		otherInformation						= menuOtherScriptObject.transform.Find("Anchor/Others_Information").gameObject;
		otherUpdateInfo  						= menuOtherScriptObject.transform.Find("Anchor/Others_Information_Update").gameObject;
		otherHelp                       		= menuOtherScriptObject.transform.Find("Anchor/Others_Help").gameObject;
		otherOption      						= menuOtherScriptObject.transform.Find("Anchor/Others_Option").gameObject;
		otherCredit								= menuOtherScriptObject.transform.Find("Anchor/Others_CreditCopyright").gameObject;
		otherNameChange							= menuOtherScriptObject.transform.Find("Anchor/Others_NameChange").gameObject;
		otherSupport							= menuOtherScriptObject.transform.Find("Anchor/Others_Support").gameObject;
		otherSerialCode							= menuOtherScriptObject.transform.Find("Anchor/Others_InputSerialCode").gameObject;
		otherGetItem							= menuOtherScriptObject.transform.Find("Anchor/Others_GetItem").gameObject;
		otherGemRemain							= menuOtherScriptObject.transform.Find("Anchor/Others_GemCheck").gameObject;
		serialCodeChecker						= otherSerialCode.transform.Find("Window/CodeInputWindow").GetComponent<UIInput>();
		serialCodeButton						= otherSerialCode.transform.Find("Window/Button1").GetComponent<UIButton>();
		nameChangeChecker						= otherNameChange.transform.Find("NameInputWindow").GetComponent<UIInput>();
		nameChangeOKButton						= otherNameChange.transform.Find("OKButton").GetComponent<UIButton>();
		otherTopMenu.GetComponent<UIDraggablePanel>().verticalScrollBar 		= MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		titleList.GetComponent<UIDraggablePanel>().verticalScrollBar 			= MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
	}
	
	/// <summary>
	/// Starts with every panel hidden and hands this object back to the caller.
	/// </summary>
	public override GameObject Initialize()
	{
		this.menuOff();
		return this.gameObject;
	}
	
	private void menuOff()
	{
		otherTopMenu.SetActive(false);
		otherInformation.SetActive(false);
		otherUpdateInfo.SetActive(false);
		otherHelp.SetActive(false);
		otherOption.SetActive(false);
		otherCredit.SetActive(false);
		otherNameChange.SetActive(false);
		otherSupport.SetActive(false);
		otherSerialCode.SetActive(false);
		otherGetItem.SetActive(false);
		otherGemRemain.SetActive(false);
		titleList.gameObject.SetActive(false);
	}
	
	//====================================================================================================
	//Updateメソッド
	//====================================================================================================
	private void Update()
	{
		// Name-change polling runs only while that panel is visible.
		if(otherNameChange.activeSelf) {
			// On an NG result, the warning is shown and OK is re-enabled so the user can retry. On
			// success, the menu leaves through pushBackButtonNoSE. In both cases the wait flag and
			// indicator are cleared.
			if(Info_setname.IsFinish) {
				MainMenuScript.closeMenuInputMaskAlpha();
				if(Info_setname.IsNG) {
					isNameInputWait = false;
					otherNameChange.transform.Find("NGWarning").gameObject.SetActive(true);
					nameChangeOKButton.isEnabled = true;
					Menu_DownloadingScript.endIndicator();
					MainMenuScript.MenuUINumUpdate = true;
				}
				else {
					isNameInputWait = false;
					Menu_DownloadingScript.endIndicator();
					MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
				}
				// Resets the static result flags so the next frame does not handle the same result
				// a second time.
				Info_setname.Initialize();
			}
			else if(isNameInputWait == false) {
				// Uses the same test as pushNameChangeOKButton: OK is enabled when a name is typed
				// or the selected title differs from the current one.
				if(!string.IsNullOrEmpty(nameChangeChecker.text) || titleSelect.selectTitleID != MenuCommon.UserCore.NowTitle) {
					nameChangeOKButton.isEnabled = true;
				}
				else {
					nameChangeOKButton.isEnabled = false;
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape works as the notices OK button only on the first-time notices, and only while
			// the web view close button is hidden and EscapeSkip is off. It sends the button's
			// configured functionName to its target.
			if(otherInformation.activeSelf && IsFirstInformation && MainMenuScript.CloseWebViewButtonObject.activeSelf == false && MainMenuScript.EscapeSkip == false) {
				UIButtonMessage ok_button = otherInformation.transform.Find("OKButton").GetComponent<UIButtonMessage>();
				if(ok_button != null && string.IsNullOrEmpty(ok_button.functionName) == false) {
					ok_button.target.SendMessage(ok_button.functionName);
				}
			}
			// On the received-item screen, Escape advances to the next reward just as the submit
			// button does.
			if(otherGetItem.activeSelf) {
				pushItemGetSubmitButton();	
			}
		}
	}

	// --------------------------------------------------------- //
	// そのた(初期設定)
	// --------------------------------------------------------- //
	private void setOtherTopMenu()
	{
		MainMenuScript.setSubCategoryName(string.Empty);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[65]);
		this.menuOff();
		IsRegBridge = false;
		GameObject link_fetch_apiobj = new GameObject("menuother_link_apiobj");
		MenuOther_link link_fetch = link_fetch_apiobj.AddComponent<MenuOther_link>();
		link_fetch.startCheck(this);
	}
	
	public void setOtherTopMenuAfter(List<Dictionary<string, object>> add_link)
	{
		addLinkData = add_link;
		MainMenuScript.setActiveWebView(false, "about:blank");
		if(MainMenuScript.IsTutorial == false) {
			MenuCommon.SetMenuTutorial(TutorialCommon.eMenuTuto.other);
		}
		
		// Destroy takes effect at the end of the frame, so indexing children by i up to the count
		// captured beforehand stays valid while the old rows are removed.
		int children_num = addLinkItemList.transform.childCount;
		for(int i = 0; i < children_num; i++) {
			GameObject.Destroy(addLinkItemList.transform.GetChild(i).gameObject);
		}
		int add_num = 0;
		// A null list builds no rows, so add_num stays 0 and the default list is not shifted.
		if(add_link != null) {
			add_num = add_link.Count;
			for(int i = 0; i < add_num; i++) {
				Dictionary<string, object> data = add_link[i];
 				GameObject item = GameObject.Instantiate(addLinkItemTemplate) as GameObject;
				item.name = "item" + i;
				item.transform.parent = addLinkItemList.transform;
				item.transform.localPosition = new Vector3(TopItemBasePosition.x, TopItemBasePosition.y + Top_ItemInterval * i, TopItemBasePosition.z);
				item.transform.localScale = Vector3.one;
				// This stored index is what selectAddLink later receives to pick the row's url.
				item.GetComponent<AddLinkIndex>().index = i;
				int type = Convert.ToInt32(data["type"]);
				string window_sprite_name = null;
				// Types 0 to 7 pick a plate sprite and any other value falls back to
				// Menu_PlateButton_0. Type 1 maps to _2, so _1 is never chosen here.
				switch(type) {
				case 0: window_sprite_name = "Menu_PlateButton_0"; break;
				case 1: window_sprite_name = "Menu_PlateButton_2"; break;
				case 2: window_sprite_name = "Menu_PlateButton_3"; break;
				case 3: window_sprite_name = "Menu_PlateButton_4"; break;
				case 4: window_sprite_name = "Menu_PlateButton_5"; break;
				case 5: window_sprite_name = "Menu_PlateButton_6"; break;
				case 6: window_sprite_name = "Menu_PlateButton_7"; break;
				case 7: window_sprite_name = "Menu_PlateButton_8"; break;
				default: window_sprite_name = "Menu_PlateButton_0"; break;
				}
				item.transform.Find("Name").GetComponent<UILabel>().text = Convert.ToString(data["title"]);
				item.transform.Find("Window").GetComponent<UISprite>().spriteName = window_sprite_name;
				item.SetActive(true);
			}
		}
		// Moves the fixed items below the added rows: with 2 links, the default list sits at y =
		// -140.
		defaultItemList.transform.localPosition = new Vector3(0, (Top_ItemInterval * add_num), 0);
		
		otherTopMenu.GetComponent<BodyCommonDraggableSetting>().changeDispDetail(false);
		
		// The scroll bar length is computed from the row layout built above, before the panel is
		// shown and its clipping is reset.
		MainMenuScript.setScrollBarLength(otherTopMenu.GetComponent<BodyCommonDraggableSetting>());
		otherTopMenu.transform.localPosition = Vector3.zero;
		otherTopMenu.SetActive(true);
		otherTopMenu.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		otherTopMenu.GetComponent<BodyCommonDraggableSetting>().loadScrollLater(5);
	}
	
	public void selectAddLink(int index)
	{
		// Only the upper bound is checked, so an index past the fetched rows does nothing.
		if(addLinkData.Count > index) {
			SoundDrv.PlaySe("se1001");
			Application.OpenURL(Convert.ToString(addLinkData[index]["url"]));
		}
	}

	// --------------------------------------------------------- //
	// お知らせ(お知らせの表示)
	// --------------------------------------------------------- //
	private void setOtherInformation(object is_first_information)
	{
		// The argument arrives as object and is unboxed to bool. Any other type throws
		// InvalidCastException here.
		IsFirstInformation = (bool)is_first_information;
		MainMenuScript.setSubCategoryName("お知らせ");
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		if(IsFirstInformation) {
			MainMenuScript.setUI(MenuCommon.UI.Categorie, MenuCommon.UI2.None);	
		}
		else {
			MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None);
		}
		otherInformation.transform.localPosition = Vector3.zero;
		this.menuOff();
		// The notices panel is shown only once News_fetch calls dispInfoProc.
		GameObject api_news = new GameObject("news_fetch_apiobj");
		News_fetch news_fetch = api_news.AddComponent<News_fetch>();
		news_fetch.startFetch(this);
	}
	
	public void dispInfoProc(List<m_news> news_list)
	{
		otherInformation.SetActive(true);
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.dispWebViewBFButton();
		// The web view opens a notices page built by filling the session ID into
		// DefineURL.BridgeNews. The label below is filled as well.
		MainMenuScript.setActiveWebView(true, string.Format(DefineURL.BridgeNews, MenuCommon.UserCore.SessionID));
		UILabel text = otherInformation.transform.Find("TextPanel/TextFont").GetComponent<UILabel>();
		if(news_list.Count > 0) {
			text.text = string.Empty;
			foreach(m_news data in news_list) {
				// Colour tags in square brackets are label markup: each title is shown in green,
				// and the body after it in white.
				text.text += string.Format("[50FF50]【{0}】[FFFFFF]\n", data.Title);
				text.text += string.Format("{0}\n\n", data.Body);
			}
		}
		else {
			// An empty list shows a fixed "no notices" message instead.
			text.text = "お知らせはありません";			
		}
	}

	// --------------------------------------------------------- //
	// オプション(初期設定)
	// --------------------------------------------------------- //
	private void setOption()
	{
		MainMenuScript.setSubCategoryName("オプション");
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None);
		this.menuOff();
		otherOption.transform.localPosition = Vector3.zero;
		otherOption.SetActive(true);
	}

	// --------------------------------------------------------- //
	// 名前・称号変更(初期設定)
	// --------------------------------------------------------- //
	private void setNameChange()
	{
		MainMenuScript.setSubCategoryName("名前・称号変更");
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[66]);	
		this.menuOff();
		otherNameChange.transform.localPosition = Vector3.zero;
		otherNameChange.SetActive(true);
		// Clears the typed name, the NG warning, the title selection and the Info_setname flags,
		// so Update does not act on a result left from an earlier visit.
		nameChangeChecker.text = string.Empty;
		otherNameChange.transform.Find("NGWarning").gameObject.SetActive(false);
		titleSelect.Initialize();
		Info_setname.Initialize();
	}

	// --------------------------------------------------------- //
	// 名前・称号変更(OKボタンを押した時の処理・データ変更中は反応しない)
	// --------------------------------------------------------- //
	private void pushNameChangeOKButton()
	{
		// Does nothing unless a name is typed or a different title is selected.
		if(!string.IsNullOrEmpty(nameChangeChecker.text) || titleSelect.selectTitleID != MenuCommon.UserCore.NowTitle) {
			SoundDrv.PlaySe("se1001");
			
			// 結合文字・サロゲート文字関連
			if(Utility.CheckSurrogateOrCombiningCharacter(nameChangeChecker.text)) {
				otherNameChange.transform.Find("NGWarning").gameObject.SetActive(true);
				nameChangeChecker.text = string.Empty;	
			}
			else {
				bool effect_data_set_ok = false;
				// 文字送信関連
				if(!string.IsNullOrEmpty(nameChangeChecker.text)) {
					if(Utility.isIncludeFont(nameChangeChecker) == true) {
						effect_data_set_ok = true;
					}
					else {
						// If the name fails the font check, the field is cleared. A changed title
						// still sets the flag below, so the request then goes out with an empty
						// name.
						otherNameChange.transform.Find("NGWarning").gameObject.SetActive(true);
						nameChangeChecker.text = string.Empty;	
					}
				}
				
				// 称号設定関連
				if(titleSelect.selectTitleID != MenuCommon.UserCore.NowTitle) {
					effect_data_set_ok = true;
				}

				if(effect_data_set_ok) {
					// ユーザーに変更すべき値を通信する
					nameChangeChecker.text = Utility.ReplaceCodeChara(nameChangeChecker.text);
					GameObject api_set = new GameObject("info_setname_apiobj");
					Info_setname set = api_set.AddComponent<Info_setname>();
					set.startSet(nameChangeChecker.text, titleSelect.selectTitleID);
					// OK stays disabled and input stays masked until Update sees Info_setname
					// finish.
					nameChangeOKButton.isEnabled = false;
					isNameInputWait = true;
					MainMenuScript.dispMenuInputMaskAlpha();
					Menu_DownloadingScript.startIndicator();
				}
			}
		}
	}

	// --------------------------------------------------------- //
	// シリアルコード(初期設定)
	// --------------------------------------------------------- //
	private void setInputSerialCode()
	{
		MainMenuScript.setSubCategoryName("シリアルコード");
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[67]);	
		this.menuOff();
		otherSerialCode.transform.localPosition = Vector3.zero;
		otherSerialCode.SetActive(true);
		serialCodeChecker.text = string.Empty;
		serialCodeButton.isEnabled = true;
	}
	
	// --------------------------------------------------------- //
	// シリアルコード(入力時処理)
	// --------------------------------------------------------- //
	private void pushSerialCdeInputSubmitButton()
	{
		// An empty code is ignored. Otherwise the button is disabled before the request starts, so
		// one code cannot be sent twice from this screen.
		if(string.IsNullOrEmpty(serialCodeChecker.text) == false) {
			serialCodeButton.isEnabled = false;
			SoundDrv.PlaySe("se1001");
			GameObject update_serialcode_api = new GameObject("game_serialcode_update_apiobj");
			Serialcode update_serialcode = update_serialcode_api.AddComponent<Serialcode>();
			update_serialcode.startUpdate(serialCodeChecker.text);	
		}
	}
	
	public void finishSerialCodeUpdate(List<SerialcodeItemData> item_data)
	{
		// Called with the rewards from a code. The counter restarts at the first reward before
		// switching to the received-item screen.
		SerialItemDataList = item_data;
		seriaiItemDispCount = 0;
		// アイテム入手ページへ
		MainMenuScript.changeBodyMenu("Menu_Others", MenuOtherScriptObject, "setGetItem", null, true);
	}
	
	// --------------------------------------------------------- //
	// アイテム入手(初期設定)
	// --------------------------------------------------------- //
	private void setGetItem()
	{
		MainMenuScript.setSubCategoryName("アイテム入手");
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		MainMenuScript.setUI(MenuCommon.UI.Categorie, MenuCommon.UI2.None);
		this.menuOff();
		otherGetItem.transform.localPosition = Vector3.zero;
		otherGetItem.SetActive(true);
		
		SerialcodeItemData data = SerialItemDataList[seriaiItemDispCount];
		
		// Removes the icon clone left from the previous reward. A fresh copy of the hidden
		// ItemTemp template then takes its place and position.
		Transform get_icon = otherGetItem.transform.Find("ItemWindow/ItemIcon");
		if(get_icon != null) {
			GameObject.Destroy(get_icon.gameObject);
		}
		
		GameObject icon_default = otherGetItem.transform.Find("ItemWindow/ItemTemp").gameObject;
		GameObject icon = GameObject.Instantiate(icon_default) as GameObject;
		icon.name = "ItemIcon";
		icon.transform.parent = icon_default.transform.parent;
		icon.transform.localPosition = icon_default.transform.localPosition;
		icon.transform.localScale = icon_default.transform.localScale;
		icon.SetActive(true);
		// Plates use the character atlas, and weapon, ability, material and stock use the item
		// atlas. Other kinds keep the template's atlas.
		switch(data.kind) {
		case (int)Define.eItemType.plate:
			icon.GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
			break;
		case (int)Define.eItemType.weapon:
		case (int)Define.eItemType.ability:
		case (int)Define.eItemType.material:
		case (int)Define.eItemType.stock:
			icon.GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
			break;
		}
		icon.GetComponent<UISprite>().spriteName = Menu.GetIconSprName(data.kind, data.id);
		GameObject rare_frame = otherGetItem.transform.Find("ItemWindow/RareFrame").gameObject;
		rare_frame.GetComponent<UISprite>().spriteName = Menu.GetRarityFrameSprName(data.kind, data.id);

		GameObject item_name = otherGetItem.transform.Find("GetItemString1").gameObject;
		// The amount's position depends on the kind. With amount 500, gil or gem reads "500" plus
		// the name, while stock reads the name, "500", then "個". Kinds not listed leave the
		// label's previous text.
		switch(data.kind) {
		case (int)Define.eItemType.plate:
		case (int)Define.eItemType.weapon:
		case (int)Define.eItemType.ability:
		case (int)Define.eItemType.material:
			item_name.GetComponent<UILabel>().text = Menu.GetItemName(data.kind, data.id);
			break;
		case (int)Define.eItemType.element:
			item_name.GetComponent<UILabel>().text = Menu.GetItemName(data.kind, data.id) + data.amount.ToString();
			break;
		case (int)Define.eItemType.gil:
		case (int)Define.eItemType.gem:
			item_name.GetComponent<UILabel>().text = data.amount.ToString() + Menu.GetItemName(data.kind, data.id);
			break;
		case (int)Define.eItemType.mogNut:
		case (int)Define.eItemType.stock:
			item_name.GetComponent<UILabel>().text = Menu.GetItemName(data.kind, data.id) + data.amount.ToString() + "個";
			break;
		}
	}
	
	private void pushItemGetSubmitButton()
	{
		SoundDrv.PlaySe("se1001");
		// With 2 rewards, the first press moves the counter to 1 and shows the second reward. The
		// second press reaches 2 and returns to the top menu.
		this.seriaiItemDispCount++;
		if(this.seriaiItemDispCount >= SerialItemDataList.Count) {
			MainMenuScript.changeBodyMenu("Menu_Others", MenuOtherScriptObject, "setOtherTopMenu", null, true);
		}
		else {
			MainMenuScript.changeBodyMenu("Menu_Others", MenuOtherScriptObject, "setGetItem", null, true);
		}
	}

	// --------------------------------------------------------- //
	// タイトルに戻る(選択時処理)
	// --------------------------------------------------------- //
	private void pushReturnToTitleButton()
	{
		// Unloads assets, restores the fixed party and closes the menu, masking input before the
		// title sequence starts loading.
		AssetLoader.Unload();
		SoundDrv.PlaySe("se1001");
		Menu_PartyScript.ReturnFixParty();
		MainMenuScript.closeMenuWindow();
		MainMenuScript.dispMenuInputMask();
		SeqList.Title.EntryLoading();
	}

	// --------------------------------------------------------- //
	// ジェムの確認(初期設定)
	// --------------------------------------------------------- //
	private void dispGemRemain()
	{
		MainMenuScript.setSubCategoryName("ジェムの確認");
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None);
		this.menuOff();
		// The gem panel stays hidden until Shop_getgemremain calls updateGemRemain.
		GameObject get_gemremain = new GameObject("shop_getgemremain_apiobj");
		Shop_getgemremain gemremain = get_gemremain.AddComponent<Shop_getgemremain>();
		gemremain.startGet(this);
	}
	
	public void updateGemRemain(int free, int pay)
	{
		// GemNum_1 shows the paid count, GemNum_2 the free count and GemNum_3 their sum. For
		// example, free 30 and pay 120 display 150.
		int all = free + pay;
		otherGemRemain.transform.Find("GemNum_1").GetComponent<UILabel>().text = pay.ToString();
		otherGemRemain.transform.Find("GemNum_2").GetComponent<UILabel>().text = free.ToString();
		otherGemRemain.transform.Find("GemNum_3").GetComponent<UILabel>().text = all.ToString();
		otherGemRemain.transform.localPosition = Vector3.zero;
		otherGemRemain.SetActive(true);
	}
	
	private void pushGemRemainOK()
	{
		SoundDrv.PlaySe("se1001");
		MainMenuScript.changeBodyMenu("Menu_Others", MenuOtherScriptObject, "setOtherTopMenu", null, true);	
	}
	
	// ポータル
	public void selectPortal()
	{
		// Tries to open the portal app through its URL scheme, and schedules the store page 0.5
		// seconds later. If the app opens, this app pauses and OnApplicationPause cancels the
		// store jump.
		Invoke("jumpStore", 0.5f);
		StartCoroutine("runPortal");
	}
	private IEnumerator runPortal()
	{
		Application.OpenURL("com.example.portal.googleplay://");
		yield break;
	}
	private void jumpStore()
	{
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.portal.googleplay&hl=ja");
	}
	
	private void OnApplicationPause(bool pauseStatus)
    {
        // Only pausing cancels the store jump. Resuming does not reschedule it.
        if (pauseStatus) {
            CancelInvoke("jumpStore");
        }
    }
	
	// --------------------------------------------------------- //
	// 称号一覧(ページ遷移)
	// --------------------------------------------------------- //
	private void pushTitleList()
	{
		SoundDrv.PlaySe("se1001");
		MainMenuScript.changeBodyMenu("Menu_Others", MenuOtherScriptObject, "setTitleList", null, false);	
	}

	private void setTitleList()
	{
		// Follows the same order as the top menu: initialize the list, size the shared scroll bar,
		// show the panel, then reset clipping and scroll.
		MainMenuScript.setSubCategoryName("称号リスト");
		MainMenuScript.changeCategory(MenuCommon.MenuType.Other);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[68]);	
		this.menuOff();
		titleList.Initialize();
		titleList.GetComponent<BodyCommonDraggableSetting>().changeDispDetail(false);
		MainMenuScript.setScrollBarLength(titleList.GetComponent<BodyCommonDraggableSetting>());
		titleList.gameObject.transform.localPosition = Vector3.zero;
		titleList.gameObject.SetActive(true);
		titleList.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		titleList.GetComponent<BodyCommonDraggableSetting>().loadScrollLater(5);
	}
}
