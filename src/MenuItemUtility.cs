/*
 * Routes every menu-item press in the main menu to its next screen, dialog, web view or server
 * request, keyed by a menu type and an integer id. A MenuItemUtility component on a pressable
 * element forwards its own type, id and GameObject through selectMenuItem into the static
 * itemPushFunc, which is public, so other code can call it too. Callers that pass push_return
 * false reach the branches that keep earlier selections instead of replacing them. The dispatcher
 * first records the pressed type and id in MenuCommon, then switches on the type. It works mostly
 * through shared static state on MenuCommon, Menu_PartyScript, Menu_ItemListScript and the other
 * menu scripts before calling MainMenuScript.changeBodyMenu. Several branches overwrite
 * MenuCommon.nowMenuType after switching screens, so the next press on the new screen lands in the
 * matching case; this is how multi-step flows such as fusion and alchemy chain from list to detail
 * to confirm.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Component for one pressable menu element; type and id are its only state. With the default id of
/// -1, a press lands in whatever -1 means for that type, such as the exa battlia top for Quest or
/// the empty-slot path for party selection in the catalog.
/// </summary>
public class MenuItemUtility : MonoBehaviour {
	public MenuCommon.MenuType type;	/// 押下したメニュー要素の種類
	/// <summary>
	/// Read either as a MenuScreenList value, for the top menus that switch on it, or as a raw
	/// index, key or negative sentinel elsewhere; its meaning depends entirely on type.
	/// </summary>
	public int id = -1;					/// 押下したメニュー要素に対するIndex

	/// <summary>
	/// メニュー項目を押下したとき
	/// </summary>
	public void selectMenuItem(){
		Utility.Log("push id:" + id + " type:" + type );
		// Always passes push_return true, so every branch that guards on it stores the newly
		// pressed target. A UI press never takes the path that keeps an earlier selection.
		itemPushFunc( type, id, this.gameObject, true );
	}
	
	/// <summary>
	/// 汎用処理(押下したidとタイプ)
	/// </summary>
	/// <param name="menu_type">Item type.</param>
	/// <param name="item_id">Item identifier.</param>
	public static void itemPushFunc( MenuCommon.MenuType menu_type, int item_id, GameObject item_object , bool push_return ){
		//離れたときに検索ができるように保存
		MenuCommon.nowMenuType = menu_type;
		// Stored before the switch, so these stay set even when a branch returns early or does
		// nothing. The cast does not change the value, so a raw quest, map or slot id is kept as
		// is.
		MenuCommon.nowItemId = (MenuCommon.MenuScreenList)item_id;
		
		// Most branches play se1001 first. Shop, Friend, YakataQuest and MailList play none, and
		// the material-pick and slot branches play it only when the press is accepted.
		switch( menu_type ){

			//メモリアプレート
			case MenuCommon.MenuType.Plate:
				SoundDrv.PlaySe( "se1001" );
				// Menu ids reuse MenuScreenList members with different meanings per menu type:
				// PlateDeposit is the deposit screen here, party organize under Party and user
				// info under Other. Read each case by its menu type and its Japanese comment, not
				// by the member name.
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.PlateDeposit:		// 預かる
						// Raised just before the deposit menu opens; nothing in this method clears
						// it.
						MenuCommon.staminaRatioCheckFlag = true;
						// The last two changeBodyMenu flags vary by destination. Top-level screens
						// such as ExaBattlia, Endless and the chocobo entrance pass true and true,
						// while most submenus pass false and push_return.
						MainMenuScript.changeBodyMenu( "Menu_Plate" , Menu_PlateScript.MenuPlateScriptObject , "setDepositMenu" , null , false , push_return );
						if(MainMenuScript.IsTutorial){
							TutorialCommon.SetCursorActive( false );
						}
						break;
					case MenuCommon.MenuScreenList.Pictologica:			// 生成
						// Passes false as the last argument whatever push_return is, unlike the
						// neighbouring plate branches.
						MainMenuScript.changeBodyMenu( "Menu_Pict_Check" , Menu_PictScript.MenuPictScriptObject , "setPictlogicaItem" , null , false , false );
						break;
					case MenuCommon.MenuScreenList.SearchOnOwn:			// 手持ち
						//最初に押下したときはまだ検索をしていないのでDateTimeMinのまま
						if( MenuCommon.UserCore.PlateSearch == null ) MenuCommon.UserCore.PlateSearch = System.DateTime.MinValue;
						// GameObject.Find only finds active objects, so these confirm branches
						// need the plate menu to be active in the scene. SendMessage then calls
						// the named method on every script attached to that object.
						GameObject target0 = GameObject.Find("Menu_Plate");
						target0.GetComponent<Menu_PlateScript>().SendMessage("confirmSerchOnSelf");
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogle:		// モグ
						GameObject target1 = GameObject.Find("Menu_Plate");
						target1.GetComponent<Menu_PlateScript>().SendMessage("confirmCheckOnMoogle");
						
						// The tutorial cursor is hidden after the Moogle search confirm, as it is
						// after the deposit press above.
						if(MainMenuScript.IsTutorial){
							TutorialCommon.SetCursorActive( false );
						}
						
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogleChain:	// モグ連鎖
						GameObject target1_1 = GameObject.Find("Menu_Plate");
						target1_1.GetComponent<Menu_PlateScript>().SendMessage("confirmCheckOnMoogleChain");
						break;
					case MenuCommon.MenuScreenList.SearchSpecial:		// 特殊
						break;
					case MenuCommon.MenuScreenList.PlateLineup:			// 配置変更
						MainMenuScript.dispMenuInputMask();
						MainMenuScript.dispWebViewCloseButton();
						// Web-view branches keep one order: show the input mask, then the close
						// button, then open the page with the DefineURL address.
						MainMenuScript.setActiveWebView( true , DefineURL.PlateLineup , false );
						break;
					case MenuCommon.MenuScreenList.SearchMogSecret:		// モグ秘匿
						MainMenuScript.changeBodyMenu( "Menu_Plate" , Menu_PlateScript.MenuPlateScriptObject , "setMogSecretMenu" , null , false , push_return );
						break;
                    case MenuCommon.MenuScreenList.SearchUseMogNut:     // 探査士を使って探査
                        // Window text 8 is formatted with the current MogNut count. Choosing the
                        // yes button calls confirmSearchUseMogNut on the plate menu object.
                        MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[8], MenuCommon.UserPoint.MogNut), Vector2.zero, Menu_PlateScript.MenuPlateScriptObject, "confirmSearchUseMogNut", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                        break;
					case MenuCommon.MenuScreenList.SearchOnNormalChain:		// 通常連鎖
						GameObject target2 = GameObject.Find("Menu_Plate");
						target2.GetComponent<Menu_PlateScript>().SendMessage("confirmSearchOnNormalChain");
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogleChainAll:	// モグ全部連鎖
						GameObject target3 = GameObject.Find("Menu_Plate");
						target3.GetComponent<Menu_PlateScript>().SendMessage("confirmCheckOnMoogleChainAll");
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogleChainChaos:	// モグカオス連鎖
						GameObject target4 = GameObject.Find("Menu_Plate");
						target4.GetComponent<Menu_PlateScript>().SendMessage("confirmCheckOnMoogleChainChaos");
						break;
					default:
						// Any plate id without a case lands here, logs the method name and changes
						// no screen.
						Utility.LogError("ありえない..[" + MethodBase.GetCurrentMethod().Name + "]");
						break;
				}
				break;
			
			//全クエスト
			case MenuCommon.MenuType.Quest:
				SoundDrv.PlaySe( "se1001" );
				
				//各数値は管理画面md_define_dataのMenuTypeBackからもってきてる
				//バトリア最大レベル表示はTopに戻る
				if( item_id == -1 ){
					// Cleared only for -1. The -2 branch opens the same screen with
					// TopPanelBefActive and leaves the flag as it is.
					MainMenuScript.ExaTopSkipFlag = false;
					MainMenuScript.changeBodyMenu( "Menu_ExaBattlia" , Menu_ExaBattlia.GobjMyself , "TopPanelActive" , null , true , true );
				}
				//H.L. バトリア前回選択階層
				else if( item_id == -2 ){
					MainMenuScript.changeBodyMenu( "Menu_ExaBattlia" , Menu_ExaBattlia.GobjMyself , "TopPanelBefActive" , null , true , true );
				}
				//デイリーミッション
				else if( item_id == -3 ){
					MainMenuScript.changeBodyMenu( "Menu_Quest" , Menu_QuestScript.MenuQuestScriptObject , "dispDailyMissionList" , null , false , push_return );
				}
				//配下
				else if( item_id == -4 ){
					Menu_Yakata.IsQuestSelect = false; //クエスト実行モード
					MainMenuScript.changeBodyMenu( "Menu_Yakata" , Menu_Yakata.MenuQuestScriptObject , "startCheck" , null , false , push_return );
				}
				//光のお告げ　エンドレス
				else if( item_id == -5 ){
					// The -5 and -6 presses make the identical call. Apart from the nowItemId
					// stored at the top, nothing here tells the two apart.
					MainMenuScript.changeBodyMenu( "Menu_Endless" , Menu_Endless.GoMyself , "startEntrance" , null , true , true ); //top menu 
				}
				//闇のお告げ　エンドレス
				else if( item_id == -6 ){
					MainMenuScript.changeBodyMenu( "Menu_Endless" , Menu_Endless.GoMyself , "startEntrance" , null , true , true ); //top menu 
				}
				else if( item_id == -7 ){ //勇気の証マルチ
					// The multi branch takes its map ID from the MultiQuestInfo component on the
					// pressed object instead of from item_id, so item_object must carry that
					// component.
					Menu_QuestScript.IsMultiSelect = true;
					//マルチはgroupIdをmultiQuestGroupに入れているのでここだけ例外的にマルチのクエリで挿げ替え
					Menu_QuestScript.SelectMapID = item_object.GetComponent<MultiQuestInfo>().multiQuestGroup;

					GameObject obj = new GameObject();
					Quest_getbgid apiObj = obj.AddComponent<Quest_getbgid>();
					// Each server request in this method is a new GameObject with the request
					// component added, then started right away. Here the quest menu script is the
					// first argument and true the second.
					apiObj.startGet( Menu_QuestScript.MenuQuestScriptObject.GetComponent<Menu_QuestScript>() , true , Menu_QuestScript.SelectMapID );
				}
				else if( item_id == -8 ){ //メインクエスト
				}
				else if( item_id == -9 ){ //チョコボダンジョン
					MainMenuScript.changeBodyMenu( "Menu_ChocoboEntrance" , ChocoboEntrance.GobjMyself , "startEntrance" , null , true , true );
				}
				else{
					//一覧からキャンプに戻ってきたときはクエスト一覧の読み込みをしない
					if( Menu_QuestScript.IsQuestSelect ){
						//クエスト挑む向けに画面遷移するとまたここに来るので初期化しないように
						if( push_return == true ){
							// When IsQuestSelect is true, the map is already chosen and the id is
							// a quest within SelectMapID. A replay with push_return false keeps
							// the quest chosen earlier.
							Menu_QuestScript.SelectQuestID = item_id;
						}

						bool eventFlag;
						// eventFlag is false exactly when the category is Event, and true for
						// every other category. The same rule is repeated in the map branch and in
						// StartingQuest, and all three copies must agree.
						if( MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Event ){
							eventFlag = false;
						}
						else{
							eventFlag = true;
						}
						GameObject obj = new GameObject();
						Quest_getinfomation apiObj = obj.AddComponent<Quest_getinfomation>();
						apiObj.startGet( Menu_QuestScript.MenuQuestScriptObject.GetComponent<Menu_QuestScript>() , eventFlag , Menu_QuestScript.SelectMapID , Menu_QuestScript.SelectQuestID, false );
					}
					else{
						//チュートリアルの時は、一番初めのMAPを選択
						if( item_id == -999 ){
							// -999 is the tutorial sentinel and maps to Define.NEW_TUTORIAL_GID.
							// Any other id here is used as the map ID itself.
							Menu_QuestScript.SelectMapID     = Define.NEW_TUTORIAL_GID;
						}
						else{
							Menu_QuestScript.SelectMapID     = item_id;
						}

						bool eventFlag;
						if( MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Event ){
							eventFlag = false;
						}
						else{
							eventFlag = true;
						}
						// Passes for any non-Gil category, and for Gil only when the map is
						// already a key in UserCore.GilQuest. For example, a Gil map 12 that is
						// not in the dictionary opens the purchase window instead of fetching.
						if( MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Gil || (MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Gil && MenuCommon.UserCore.GilQuest.ContainsKey(Menu_QuestScript.SelectMapID)) ){
							GameObject obj = new GameObject();
							Quest_getbgid apiObj = obj.AddComponent<Quest_getbgid>();
							apiObj.startGet( Menu_QuestScript.MenuQuestScriptObject.GetComponent<Menu_QuestScript>() , eventFlag , Menu_QuestScript.SelectMapID );
						}
						else{
							//ギルドクエストでギルクエゲーと石の所持数で情報を取れるかが変わるので、クエストのセレクトで対応する
							//先にオープン判定
							MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().GilQuestBuyWindow.dispWindow( Menu_QuestScript.SelectMapID );
						}

                        // In the tutorial the cursor is hidden after a map press, whichever of the
                        // two paths above ran.
                        if (MainMenuScript.IsTutorial)
                        {
                            TutorialCommon.SetCursorActive(false);
                        }
					}
				}
				break;     

			//配下クエスト
			case MenuCommon.MenuType.YakataTop:
				SoundDrv.PlaySe( "se1001" );
				// The pressed id becomes the selected yakata quest. StartingQuest later passes
				// this same value to Yakata_start.
				Menu_YakataQuest.YakataSelectId = item_id;
				MainMenuScript.changeBodyMenu( "Menu_YakataQuest" , Menu_YakataQuest.MenuYakataQuestScriptObject , "startCheck" , null , false , push_return );
				break;

			//配下クエストTOP
			case MenuCommon.MenuType.YakataQuest:
				// Plays no sound and passes true as the last argument whatever push_return is.
				MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setStartingQuestMenu" , null , false , true );
				break;
		
			//パーティ
			case MenuCommon.MenuType.Party:
				SoundDrv.PlaySe( "se1001" );
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.PlateDeposit:		// パーティ編成
						MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setPartyOrganizeRootMenu" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.Pictologica:			// 所持メンバー一覧
						if(MainMenuScript.IsTutorial){
							TutorialCommon.SetCursorActive( false );
						}
						// These three flags configure the next item list, and every path that
						// opens Menu_ItemList sets them first. The character list shows party
						// members first, and the item list below does not.
						Menu_PartyScript.IsSetRemoveButton = false;
						Menu_PartyScript.IsPartyMemberFront = true;
						Menu_PartyScript.IsInitializeFilter = true;
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.CharacterList) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnOwn:			// 所持アイテム一覧
						Menu_PartyScript.IsSetRemoveButton = false;
						Menu_PartyScript.IsPartyMemberFront = false;
						Menu_PartyScript.IsInitializeFilter = true;
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.ItemList) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogle:		// 魔笛組み合わせ
						MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setFusionTopMenu" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchSpecial:		// 錬成
						MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyTopMenu" , null , false , push_return );
						break;
					default:
						Utility.LogError("ありえない..[" + MethodBase.GetCurrentMethod().Name + "]");
						break;
				}
				break;
			
			//ショップ 
			//ドラゴンの出稼ぎ専用に
			case MenuCommon.MenuType.Shop:
				// Shows window text 29 without a target object or method for the confirm button,
				// and plays no sound.
				MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , MenuCommon.WindowTextDataDict[29] , Vector2.zero , null , null , "購入する" , null , null , "いいえ" , false, "プレミアムメモリアを返喚する" );
				break;
				
			//フレンド(フレンド申請一覧では、フレンド申請のボタンは送るの一つのため、ボタンタイプから判定
			case MenuCommon.MenuType.Friend:
				// Only buttonType 0 opens the mail window. Presses on other button types do
				// nothing and play no sound.
				if( item_object.GetComponent<FriendItemOption>().buttonType == 0 ){
					MainMenuScript.dispSendMaillWindow();
				}
				break;

			//その他
			case MenuCommon.MenuType.Other:
				SoundDrv.PlaySe( "se1001" );
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.PlateDeposit:		// ユーザー情報
						MainMenuScript.changeBodyMenu( "Menu_Others" , Menu_OthersScript.MenuOtherScriptObject , "setOtherInformation" , false , false , push_return );
						break;
					case MenuCommon.MenuScreenList.Pictologica:			// アップデート
						MainMenuScript.dispMenuInputMask();
						MainMenuScript.dispWebViewCloseButton();
						MainMenuScript.setActiveWebView( true , DefineURL.OtherUpdate , false );
						break;
					case MenuCommon.MenuScreenList.SearchOnOwn:			// ヘルプ
						MainMenuScript.dispMenuInputMask();
						MainMenuScript.dispWebViewCloseButton();
						MainMenuScript.setActiveWebView( true , DefineURL.OtherHelp , false );
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogle:		// オプション
						MainMenuScript.changeBodyMenu( "Menu_Others" , Menu_OthersScript.MenuOtherScriptObject , "setOption" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchSpecial:		// クレジット
						MainMenuScript.dispMenuInputMask();
						MainMenuScript.dispWebViewCloseButton();
						MainMenuScript.setActiveWebView( true , DefineURL.OtherCredit , false );
						break;
					case MenuCommon.MenuScreenList.PlateLineup:			// 名前変更
						MainMenuScript.changeBodyMenu( "Menu_Others" , Menu_OthersScript.MenuOtherScriptObject , "setNameChange" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchMogSecret:		// 楽しくプレイ
						MainMenuScript.dispMenuInputMask();
						MainMenuScript.dispWebViewCloseButton();
						MainMenuScript.dispSupportButton();
						// The session ID is formatted into the support URL, and a support button
						// is shown along with the close button before the page opens.
						MainMenuScript.setActiveWebView( true , string.Format(DefineURL.OtherSupport,MenuCommon.UserCore.SessionID) , false );
						break;
					case MenuCommon.MenuScreenList.UseMogPoint:			// タイトルへ戻る
						// Choosing the yes button calls pushReturnToTitleButton on the others menu
						// object.
						MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , MenuCommon.WindowTextDataDict[59] , Vector2.zero , Menu_OthersScript.MenuOtherScriptObject , "pushReturnToTitleButton" , "はい" , null , null , "いいえ" , false, "プレミアムメモリアを返喚する" );
						break;
					case MenuCommon.MenuScreenList.UseMogGoldTicket:	// ゴールドチケット交換
						// Runs only when the save file exists. Otherwise the press does nothing
						// beyond the sound.
						if(File.Exists(UserData.SaveDataFileName)){
							int os;
							// os is 1 or 2, depending on which platform name the system string
							// contains. Any other platform logs a warning and uses 1.
							if(SystemInfo.operatingSystem.Contains("iPhone"))	os = 1;
							else if(SystemInfo.operatingSystem.Contains("Android"))	os = 2;
							else{
								Utility.LogWarning( "[people.create] os not support." );
								os = 1;
							}
							// The URL carries the game ID, the saved Uuid and the os code. This is
							// the one web view in the method opened with true as its last
							// argument.
							string url = string.Format(DefineURL.BridgeRegistURL, BridgeDefine.BridgeGameID, MenuCommon.UserSave.Uuid, os);
							MainMenuScript.dispMenuInputMask();
							MainMenuScript.dispWebViewCloseButton();
							MainMenuScript.setActiveWebView( true , url , true );
						}
						break;
					case MenuCommon.MenuScreenList.UseMogSilverTicket:	// シルバーチケット交換
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogleChain:	// シリアル入力
						MainMenuScript.changeBodyMenu( "Menu_Others" , Menu_OthersScript.MenuOtherScriptObject , "setInputSerialCode" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchUseMogNut:		// 残高確認
						MainMenuScript.changeBodyMenu( "Menu_Others" , Menu_OthersScript.MenuOtherScriptObject , "dispGemRemain" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnNormalChain:		// 世界同時発売1周年キャンペーン
						string url1 = "http://portal.example/?utm_source=pictlogica-ff&utm_medium=app";
						// Opens the address in an external browser through Application.OpenURL
						// instead of the in-app web view.
						Application.OpenURL( url1 );
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogleChainAll:	// ポータル
						// Delegates to selectPortal on the others menu script.
						Menu_OthersScript.MenuOtherScriptObject.GetComponent<Menu_OthersScript>().selectPortal();
						break;
				}
				break;

			//メモリアプレート生成ウィンドウ
			case MenuCommon.MenuType.Pictlogica:
				SoundDrv.PlaySe( "se1001" );
				// item_id must be a key in PlateDataDict. Its PictId picks the master pictlogica
				// row, and both fill PictResData.mondaiData before the window opens, so the data
				// is in place by the time the yes button calls playPictlogica. listId keeps the
				// plate key itself.
				m_pictlogica manage = MasterData.PictlogicaData[MenuCommon.PlateDataDict[item_id].PictId];
				PictResData.mondaiData.id = MenuCommon.PlateDataDict[item_id].PictId;
				PictResData.mondaiData.grpId = MasterData.getCharacterGid( manage.Id );
				PictResData.mondaiData.dispId = MenuCommon.PlateDataDict[item_id].DispId;
				PictResData.mondaiData.title = MenuCommon.PlateDataDict[item_id].PlateName;
				PictResData.mondaiData.listId = item_id;
				Utility.Log("MenuCommon.MenuType.Pictlogica" + MenuCommon.PlateDataDict[item_id].PictId + " : " + PictResData.mondaiData.id );
				// Yes calls playPictlogica and no calls closeWindow, both on the pict menu object.
				MainMenuScript.dispMenuWindowDetail( MenuCommon.WindowDetailType.YES_NO , MenuCommon.WindowDetailCategory.Character , MenuCommon.PlateDataDict[item_id].PictId , MenuCommon.PlateDataDict[item_id].PlateName, MenuCommon.WindowTextDataDict[24] , Vector2.zero , Menu_PictScript.MenuPictScriptObject , "playPictlogica" , Menu_PictScript.MenuPictScriptObject, "closeWindow" );
				break;
			
			//パーティ編成表示からキャラクターを押下
			case MenuCommon.MenuType.PartyOrganizeRoot:
				SoundDrv.PlaySe( "se1001" );
				// Remembers which party slot was pressed. The SelectPartyCharacter catalog case
				// later sends the chosen character for this index.
				Menu_ItemListScript.SelectCharacterIndex = item_id;
				Menu_PartyScript.IsSetRemoveButton = false;
				Menu_PartyScript.IsPartyMemberFront = true;
				Menu_PartyScript.IsInitializeFilter = true;
				MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.SelectPartyCharacter) , false , push_return );
				break;
			
			//カタログ
			case MenuCommon.MenuType.Catalog:
				Utility.Log("MenuCommon.MenuType.Catalog : " + Menu_ItemListScript.CatalogCategory );
				// Returns while a menu window is shown, but only after nowMenuType and nowItemId
				// were already overwritten at the top.
				if( MainMenuScript.IsMenuWindowDisplay == true )	return;

				//ローカルプッシュON画面 「決める」ボタン動作無効
				if( item_object.GetComponent<DisableDisplayLabel>().isEnabled ){
					item_object.GetComponent<DisableDisplayLabel>().startDisableDisplay();
				}
				else{
					// CatalogCategory is static state set when the list was opened, so the same
					// Catalog press means different things depending on which flow filled the
					// list.
					switch( Menu_ItemListScript.CatalogCategory ){
						//アイテム一覧からパーティーの選択編成に移動してきてキャラクターを押下したとき
						case MenuCommon.ItemCatalogCategory.SelectPartyCharacter:
							u_character chara = null;
							// -1 is the empty-slot entry in the list; any other id is a real
							// character.
							if( item_id != -1 ){
								chara = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
								Utility.Log(Menu_ItemListScript.SelectCharacterIndex);
								//戦わせるキャラは武器が必須なので武器持ってるか確認
								u_item userWeaponItem = MenuCommon.UserItem.getItemData( chara.Id, 0 );
								if(userWeaponItem != null){
									GameObject obj = new GameObject( "party_setcharacter_apiobj" );
									Party_setcharacter apiObj = obj.AddComponent<Party_setcharacter>();
									// Sends the chosen character with the current party number and
									// the slot index stored earlier by PartyOrganizeRoot or
									// StartingQuest.
									apiObj.startSet( chara , MenuCommon.UserUnit.CurrentPartyNo, Menu_ItemListScript.SelectCharacterIndex );
								}
								else{
									MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[79] , Vector2.zero , null , null , "はい" , null , null , "いいえ" , false , "プレミアムメモリアを返喚する" );
								}
							}
							else{
								//キャラ選択状態から空きの押下
								GameResData.player[Menu_ItemListScript.SelectCharacterIndex].enable = false;
								// For the empty entry, the local player slot is disabled first and
								// then the request is sent with a null character.
								GameObject obj = new GameObject( "party_setcharacter_apiobj" );
								Party_setcharacter apiObj = obj.AddComponent<Party_setcharacter>();
								apiObj.startSet( chara , MenuCommon.UserUnit.CurrentPartyNo, Menu_ItemListScript.SelectCharacterIndex );
							}
							Utility.Log("Catalog Chara");
							break;
						case MenuCommon.ItemCatalogCategory.CharacterList: //所持キャラクター一覧
							//ステータス画面切り替え途中の場合はステータス画面に切り替えさせるためキャンセル
							if( MainMenuScript.BodySceneChangeFlag == false ){
								// Skipped entirely while a body screen change is in progress. Sell
								// mode toggles the sell mark, with true for a character; otherwise
								// a quick menu opens.
								if( Menu_ItemListScript.IsSellMode ){
									SoundDrv.PlaySe( "se1001" );
									Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSellMark(item_id, true, false);
								}
								else{
									SoundDrv.PlaySe( "se1001" );
									//チュートリアル中は、キャラコレクションに直接移動する
									if(MainMenuScript.IsTutorial){
										// In the tutorial the slot equip screen opens directly
										// with the character as its data, skipping the quick menu.
										MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setSlotEquipMenu" , item_object.GetComponent<CatalogItemOption>().CharacterStatus , false , push_return );
									}else{
										//カタログからメンバー一覧へ移動
										MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().QuickMenuObject.dispMenu(item_object.GetComponent<CatalogItemOption>().CharacterStatus, item_object);
									}
								}
							}
							break;
						case MenuCommon.ItemCatalogCategory.Weapon: //装備画面のから武器Listに移動してきたとき
						case MenuCommon.ItemCatalogCategory.NoOwnerItem: //パーティ一覧で武器以外装備欄(武器ボタンにクイックメニューがないので直接移動）
							SoundDrv.PlaySe( "se1001" );
							//slot押下で押下したslotIDがPupupで入っているはずなので装備処理
							Menu_PartyScript.SelectItemID = item_object.GetComponent<CatalogItemOption>().ItemData.Id;
							// Works on the slot and character that SlotEquip passed into this
							// list's ItemListCategoryIndexSet. The picked item ID is placed in
							// SelectItemID before pushSlotItemEquip is called.
							Menu_PartyScript.pushSlotItemEquip();
							break;
						case MenuCommon.ItemCatalogCategory.ItemList: //アイテム一覧
							if( MainMenuScript.BodySceneChangeFlag == false ){ //画面抜けし中は抜ける
								if (Menu_ItemListScript.IsSellMode){
									// Favourite items cannot be sell-marked, and pressing one
									// plays no sound. false is passed here, where the character
									// list passes true.
									if (!item_object.GetComponent<CatalogItemOption>().ItemData.Favorite){
										SoundDrv.PlaySe( "se1001" );
										Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSellMark(item_id, false, false);
									}
								}
								else{
									SoundDrv.PlaySe( "se1001" );
									// ItemData wins when both are set. With neither set, no quick
									// menu opens.
									if(item_object.GetComponent<CatalogItemOption>().ItemData != null){
										MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().QuickMenuObject.dispMenu(item_object.GetComponent<CatalogItemOption>().ItemData, item_object);
									}
									else if(item_object.GetComponent<CatalogItemOption>().StockData != null){
										MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().QuickMenuObject.dispMenu(item_object.GetComponent<CatalogItemOption>().StockData, item_object);
									}
								}
							}
							break;
						case MenuCommon.ItemCatalogCategory.FusionCharacter:
							SoundDrv.PlaySe( "se1001" );
							//ベースが選択されたら、魔笛選択一覧画面にキャラを設定
							if( push_return == true ){
								// Only a real press replaces FusionTarget; a call with push_return
								// false keeps the base chosen before.
								Menu_PartyScript.FusionTarget = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}	//魔笛メニューの戻りのときは変更しない
							
							//リストを作りなおし
							if( Menu_PartyScript.FusionRecipeList == null )	Menu_PartyScript.FusionRecipeList = new List<m_recipe_fusion>();
							// The recipe list is rebuilt to a single synthetic entry with Id
							// 9999999 and title レベルアップ, selected at index 0. FusionDetail checks
							// for this Id to treat material-box presses as level-up material
							// picks.
							Menu_PartyScript.FusionRecipeList.Clear();
							
							m_recipe_fusion JobSkillFusionData = new m_recipe_fusion();
							JobSkillFusionData.Id = 9999999;
							JobSkillFusionData.Title = "レベルアップ";
							Menu_PartyScript.FusionRecipeList.Add( JobSkillFusionData );
							
							Menu_PartyScript.SelectRecipeIndex = 0;
							
							Menu_PartyScript.MatInitFlag = false;	//素材リセット
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setExFusionMenu" , null , false , push_return );
							// Set after the screen change, so presses on the fusion screen route
							// to FusionDetail rather than back into the catalog.
							MenuCommon.nowMenuType = MenuCommon.MenuType.FusionDetail;
							break;
						case MenuCommon.ItemCatalogCategory.ExFusionCharacter:
							SoundDrv.PlaySe( "se1001" );
							//ベースが選択されたら、魔笛選択一覧画面にキャラを設定
							if( push_return == true ){
								Menu_PartyScript.FusionTarget = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}	//魔笛メニューの戻りのときは変更しない
							// Unlike FusionCharacter, this keeps the recipe list and material
							// state and opens the recipe list, from which the FusionRecipe case
							// takes the pressed index.
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setFusionRecipeList" , null , false , push_return );
							break;
						case MenuCommon.ItemCatalogCategory.OverFusionCharacter:
							SoundDrv.PlaySe( "se1001" );
							//ベースが選択されたら、魔笛選択一覧画面にキャラを設定
							if( push_return == true ){
								Menu_PartyScript.FusionTarget = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}
							Menu_PartyScript.MatInitFlag = false;	//素材リセット
							// Later presses on the opened screen go to OverFusionMain.
							MenuCommon.nowMenuType = MenuCommon.MenuType.OverFusionMain;
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setOverFusionMenu" , null , false , push_return );
							break;
						case MenuCommon.ItemCatalogCategory.ItemAlchemy:
							SoundDrv.PlaySe( "se1001" );
							//一度でもキャラが押された、or装備からの戻りの時はリストを再生成しない
							bool isExApper = false;
							// The target and recipe updates happen only on a real press. A call
							// with push_return false only resets nowMenuType, leaving the earlier
							// target and recipes in place.
							if( push_return == true ){
								if( item_object.GetComponent<CatalogItemOption>().ItemData != null ){
									isExApper = true;
									// The item path gets the synthetic level-up recipe, as fusion
									// does, while the stock path below clears the list and adds no
									// recipe.
									Menu_PartyScript.AlchemyTarget = item_object.GetComponent<CatalogItemOption>().ItemData;
									
									//リストを作りなおし
									if( Menu_PartyScript.AlchemyRecipeList == null )	Menu_PartyScript.AlchemyRecipeList = new List<m_recipe_alchemy>();
									Menu_PartyScript.AlchemyRecipeList.Clear();
					
									//レベルアップレシピ
									m_recipe_alchemy JobSkillAlchemyData = new m_recipe_alchemy();
									JobSkillAlchemyData.Id    = 9999999;
									JobSkillAlchemyData.Title = "レベルアップ";
									Menu_PartyScript.AlchemyRecipeList.Add( JobSkillAlchemyData );
									Menu_PartyScript.SelectRecipeIndex = 0;
									
									Menu_PartyScript.MatInitFlag = false;	//素材リセット
									MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyMenu" , null , false , push_return );
								}
								else if( item_object.GetComponent<CatalogItemOption>().StockData != null ){
									Menu_PartyScript.AlchemyTargetStock = item_object.GetComponent<CatalogItemOption>().StockData;
									
									//リストを作りなおし
									if( Menu_PartyScript.AlchemyRecipeList == null )	Menu_PartyScript.AlchemyRecipeList = new List<m_recipe_alchemy>();
									Menu_PartyScript.AlchemyRecipeList.Clear();
									
									MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyMenu_Stock" , null , false , push_return );
								}
							}
							// Set whatever push_return is, so the next press goes to
							// AlchemyDetail.
							MenuCommon.nowMenuType = MenuCommon.MenuType.AlchemyDetail;
							break;
						case MenuCommon.ItemCatalogCategory.ItemExAlchemy:
							SoundDrv.PlaySe( "se1001" );
							//アイテム選択からきた時はレシピMenuに移動
							if( push_return == true ){
								if( item_object.GetComponent<CatalogItemOption>().ItemData != null ){
									// Each path clears the other target, so only one of
									// AlchemyTarget and AlchemyTargetStock is set. AlchemyRecipe
									// and AlchemyDetail choose their branch by which one is
									// non-null, checking AlchemyTarget first.
									Menu_PartyScript.AlchemyTargetStock = null;
									Menu_PartyScript.AlchemyTarget = item_object.GetComponent<CatalogItemOption>().ItemData;
									MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyRecipeMenu" , null , false , push_return );
								}
								else if( item_object.GetComponent<CatalogItemOption>().StockData != null ){
									Menu_PartyScript.AlchemyTarget = null;
									Menu_PartyScript.AlchemyTargetStock = item_object.GetComponent<CatalogItemOption>().StockData;
									MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyRecipeMenu_Stock" , null , false , push_return );
								}
							}
							break;
						case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
							//選択不可
							bool checkOKflag_f = true;
							//対象に対して自分または設定したキャラはだめ
							if( item_object.GetComponent<CatalogItemOption>().CharacterStatus.Favorite == true ){
								checkOKflag_f=false;
							}
							else if( item_object.GetComponent<CatalogItemOption>().CharacterStatus.getUnitData().FusionLimits != 0 &&
									item_object.GetComponent<CatalogItemOption>().CharacterStatus.getUnitData().FusionLimits != Menu_PartyScript.FusionTarget.Cid ){
								checkOKflag_f=false;
							}

							// A material is rejected when it is a favourite, or when its unit's
							// FusionLimits is nonzero and differs from the base's Cid. For
							// example, FusionLimits 0, or a value equal to FusionTarget.Cid,
							// passes; any other value fails silently with no sound.
							if( checkOKflag_f == true ){
								SoundDrv.PlaySe( "se1001" );
								// true marks a character material. The item-material categories
								// below pass false.
								Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSelectMaterialMark(item_id, true, false);
							}
							break;
						case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
							//対象に対して自分はだめ
							if( item_object.GetComponent<CatalogItemOption>().ItemData.Favorite == false ){
								SoundDrv.PlaySe( "se1001" );
								// Favourite items are ignored without sound; other items toggle
								// their material mark.
								Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSelectMaterialMark(item_id, false, false);
							}
							break;
						case MenuCommon.ItemCatalogCategory.SkillFusionPremium: //スキル上限UPから魔分を押したとき
							SoundDrv.PlaySe( "se1001" );
							//ベースが選択されたら、魔笛選択一覧画面にキャラを設定
							if( push_return == true ){
								Menu_PartyScript.FusionTarget = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}
							// SkillFusionPremium chooses the base and opens its recipe list. The
							// press on a recipe is handled by SkillFusionRecipe.
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setSkillFusionRecipeList" , null , false , push_return );
							break;
						case MenuCommon.ItemCatalogCategory.SkillFusionMaterial: //スキル上限魔分の素材選択から押したとき
							// A non-favourite pick is stored, the list closes via pushBackButton,
							// and nowMenuType is set so the next press routes to the main screen's
							// case. Favourites are ignored with no sound.
							if( item_object.GetComponent<CatalogItemOption>().CharacterStatus.Favorite == false ){
								Menu_PartyScript.SkillFusionMat = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
								MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
								MenuCommon.nowMenuType = MenuCommon.MenuType.SkillFusionMain;
							}
							break;
						case MenuCommon.ItemCatalogCategory.OverFusionMaterial: //転生の素材選択から押したとき
							if( item_object.GetComponent<CatalogItemOption>().CharacterStatus.Favorite == false ){
								// Same pattern for the status-limit material, which OverFusionMain
								// later reads for its premium flag.
								Menu_PartyScript.OverFusionMat = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
								MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
								MenuCommon.nowMenuType = MenuCommon.MenuType.OverFusionMain;
							}
							break;
						case MenuCommon.ItemCatalogCategory.SkillPrismMaterial: //スキル上限魔分の素材選択から押したとき
							if( item_object.GetComponent<CatalogItemOption>().ItemData.Favorite == false ){
								// The item stored here is what SkillFusionMain checks with
								// isTreasure on confirm.
								Menu_PartyScript.SkillFusionMatMaterial = item_object.GetComponent<CatalogItemOption>().ItemData;
								MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
								MenuCommon.nowMenuType = MenuCommon.MenuType.SkillFusionMain;
							}
							break;
						//プレミアムスキル魔分素材選択から戻ってきたとき
						case MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter:
							SoundDrv.PlaySe( "se1001" );
							//ベースが選択されたら、魔笛選択一覧画面にキャラを設定
							if( push_return == true ){
								Menu_PartyScript.FusionTarget = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}
							//素材box
							MenuCommon.nowMenuType = MenuCommon.MenuType.PremiumSkillFusionMain;
							// nowMenuType was set before the screen change, so presses on the
							// premium screen route to PremiumSkillFusionMain.
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setPremiumSkillFusionMenu" , null , false , push_return );
							break;
							
						//↓魔笛カタログからPlusup魔笛用
						case MenuCommon.ItemCatalogCategory.PlusUpFusionCharacter:
							SoundDrv.PlaySe( "se1001" );
							//ベースが選択されたら、魔笛選択一覧画面にキャラを設定
							if( push_return == true ){
								Menu_PartyScript.FusionTarget = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}
							
							Menu_PartyScript.MatInitFlag = false;	//素材リセット
							MenuCommon.nowMenuType = MenuCommon.MenuType.PlusFusionMain;
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setPlusFusionMenu" , null , false , push_return );
							break;
						//プラス魔分素材更新
						case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
							bool checkOKflag_p = true;
							//対象に対して自分はだめ
							if( item_object.GetComponent<CatalogItemOption>().CharacterStatus.Favorite == true ){
								checkOKflag_p=false;
							}

							if( checkOKflag_p == true ){
								SoundDrv.PlaySe( "se1001" );
								Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSelectMaterialMark(item_id, true, false);
							}
							break;
						//武器強化の素材選択から押したとき
						case MenuCommon.ItemCatalogCategory.AdditionalMysticWeapon: 
							SoundDrv.PlaySe( "se1001" );
							// The chosen weapon is stored for the mystic screen, which then opens
							// its additional tree.
							Menu_Mystic.SelectMysticWeapon = item_object.GetComponent<CatalogItemOption>().ItemData;
							MenuCommon.nowMenuType = MenuCommon.MenuType.MysticMain;
							MainMenuScript.changeBodyMenu( "Menu_Mystic" , Menu_Mystic.MenuMysticScriptObject , "dispAdditionalTree" , null , false , push_return );
							break;
						//リーダーメニュー
						case MenuCommon.ItemCatalogCategory.SelectLeader:
							SoundDrv.PlaySe( "se1001" );
							u_character targetChara = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							// As in party selection, a leader needs an item in weapon slot 0;
							// otherwise message 79 is shown and nothing is sent.
							u_item targetWeaponItem = MenuCommon.UserItem.getItemData( targetChara.Id, 0 );
							if(targetWeaponItem != null){
								//スロットItem
								List<string> targetSlotItemList = new List<string>() ;

								// Collects slots 1 to 4 in order, with an empty string for an
								// empty slot, so the four positional arguments stay aligned. For
								// example, items only in slots 1 and 3 give [id1, "", id3, ""].
								for( int j = 1 ; j < 5 ; j++ ){
									u_item targetSlotItem = MenuCommon.UserItem.getItemData( targetChara.Id, j );
									if( targetSlotItem != null ){
										targetSlotItemList.Add(targetSlotItem.Id);
									} else {
										targetSlotItemList.Add(string.Empty);
									}
								}
								
								GameObject obj = new GameObject( "party_setleader_apiobj" );
								Party_setleader apiObj = obj.AddComponent<Party_setleader>();
								apiObj.startSet( targetChara.Id , targetWeaponItem.Id , targetSlotItemList[0], targetSlotItemList[1], targetSlotItemList[2], targetSlotItemList[3] );
							}
							else{
								MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[79] , Vector2.zero , null , null , "はい" , null , null , "いいえ" , false , "プレミアムメモリアを返喚する" );
							}
							
							break;

						case MenuCommon.ItemCatalogCategory.GilgameshPresent:
							//対象に対して自分はだめ
							if( item_object.GetComponent<CatalogItemOption>().ItemData.Favorite == false ){
								SoundDrv.PlaySe( "se1001" );
								Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSelectMaterialMark(item_id, false, false);
							}							
							break;

						case MenuCommon.ItemCatalogCategory.RecycleWeapon:
							SoundDrv.PlaySe( "se1001" );
							//削除対象にセットする (代用品）
							Menu_PartyScript.AlchemyTarget = item_object.GetComponent<CatalogItemOption>().ItemData;

							// Later presses route to MysticRecycle, which takes no action in this
							// method.
							MenuCommon.nowMenuType = MenuCommon.MenuType.MysticRecycle;
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setMysticRecycleTopMenu" , null , false , push_return );
							break;

						//サポートキャラ選択
						case MenuCommon.ItemCatalogCategory.SelectPartySupport:
							u_character supportChara = null;
							// -1 is the empty entry; it disables the local support slot and leaves
							// supportChara null.
							if( item_id != -1 ){
								supportChara = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}
							else{
								GameResData.support[Menu_ItemListScript.SelectSupportIndex].enable = false;
							}

							GameObject supportObj = new GameObject( "party_setsupport_apiobj" );
							Party_setsupport supportApiObj = supportObj.AddComponent<Party_setsupport>();
							// Sends the pick, or null, for the support slot stored in
							// SelectSupportIndex. No sound is played in this case.
							supportApiObj.startSet( supportChara , MenuCommon.UserUnit.CurrentPartyNo, Menu_ItemListScript.SelectSupportIndex );
							break;
						case MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter:
							if( item_id != -1 ){
								u_character userData = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
								//パーティー内に存在しているかチェック
								int checkIndex = -1;
								// TempParty has five slots. This finds whether the chosen
								// character already sits in one of them.
								for(int i = 0 ; i < 5 ; i++ ){
									if( userData.Id == Menu_ChocoboParty.ChocoboEdit.TempParty[i] ){
										checkIndex = i;
										break;
									}
								}
								
								//入れ替えが有り得るのでさし変え確認用変数
								string checkSwapChara = Menu_ChocoboParty.ChocoboEdit.TempParty[Menu_ChocoboParty.ChocoboEdit.TempPartySelectIndex];
								
								//対象の現在地にキャラを一時更新しておく
								Menu_ChocoboParty.ChocoboEdit.TempParty[Menu_ChocoboParty.ChocoboEdit.TempPartySelectIndex] = userData.Id;
								
								//もし選択したキャラが既にパーティー内にいた場合は場所を更新
								if( checkIndex != -1 ){
									// Swap: the previous occupant of the selected slot moves to
									// where the chosen character was. For example, with
									// [A,B,C,empty,empty], selected slot 3 and pick B, checkIndex
									// is 1 and the result is [A,empty,C,B,empty]. Picking the
									// character already in the selected slot leaves the party
									// unchanged.
									Menu_ChocoboParty.ChocoboEdit.TempParty[checkIndex] = checkSwapChara;
								}
								//リーダーがセット可能になった場合は、自動的にリーダー変更
								if( string.IsNullOrEmpty( Menu_ChocoboParty.ChocoboEdit.TempParty[Menu_ChocoboParty.ChocoboEdit.TempLeaderIndex] ) ){
									// If the leader slot became empty, the leader moves to the
									// first filled slot among indices 0 to 3; in the example
									// above, a leader at index 1 moves to index 0. If none of
									// those is filled, the leader index stays. The empty-slot path
									// below does not run this check.
									for(int i = 0 ; i < 4 ; i++ ){
										if( !string.IsNullOrEmpty( Menu_ChocoboParty.ChocoboEdit.TempParty[i] ) ){
											Menu_ChocoboParty.ChocoboEdit.TempLeaderIndex = i;
											break; //一番最初を選択したいので抜ける
										}
									}
								}
							}
							else{
								//空きスロット押下
								Menu_ChocoboParty.ChocoboEdit.TempParty[Menu_ChocoboParty.ChocoboEdit.TempPartySelectIndex] = string.Empty;
							}
							// Both paths return to the party screen via pushBackButton, with no
							// sound.
							MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
							break;
							
						case MenuCommon.ItemCatalogCategory.PlusUpOverLimitCharacter:	//オーバーリミットキャラ
							SoundDrv.PlaySe( "se1001" );
							//ベースが選択されたら、魔笛選択一覧画面にキャラを設定
							if( push_return == true ){
								Menu_PartyScript.FusionTarget = item_object.GetComponent<CatalogItemOption>().CharacterStatus;
							}

							// Materials are reset and nowMenuType is set before the screen change,
							// as in the plus fusion branch above.
							Menu_PartyScript.MatInitFlag = false;	//素材リセット
							MenuCommon.nowMenuType = MenuCommon.MenuType.PlusFusionOverLimit;
							MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setPlusFusionOverLimitMenu" , null , false , push_return );
							break;
					}
				}
				break;

			//スロット装備メニュー
			case MenuCommon.MenuType.SlotEquip:
				//キャラクター本人の場合のみ変更可能だが、MenuTypeをSlotEquipにして入っているので条件必要
				if( Menu_PartyScript.SelectStatusDetail.Uid == MenuCommon.UserCore.NativeUserID ){
					// Own character only. For the weapon slot, a party member always gets the
					// remove button. For a non-member, and for every other slot, the remove button
					// appears only when the slot currently holds an item.
					SoundDrv.PlaySe( "se1001" );
					if( item_id == 0 ){ //武器スロットの時は始めから装備していたら、個数が1以下でも装備解除可能(はずすだけ)
						if( Menu_PartyScript.SelectStatusDetail.isPartyMember() ){
							Menu_PartyScript.IsSetRemoveButton = true;
						}
						else{
							u_item userItem = MenuCommon.UserItem.getItemData( Menu_PartyScript.SelectStatusDetail.Id,item_id );
							//外すボタンを消すことを考慮し入れ込み時にnullにした
							if( userItem == null ){
								Menu_PartyScript.IsSetRemoveButton = false;
							}
							else{
								//武器スロットのときは、キャラを持つ武器スロットの物の有無でtrue
								Menu_PartyScript.IsSetRemoveButton = true;
							}
						}
						Menu_PartyScript.IsPartyMemberFront = false;
						Menu_PartyScript.IsInitializeFilter = true;
						// The slot index and character are passed in the ItemListCategoryIndexSet,
						// so the list opens for this slot and character.
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.Weapon,item_id,Menu_PartyScript.SelectStatusDetail) , false , push_return );
					}
					else{
						//装備解除可能か　持っている数が1つより大きいとき
						u_item userItem = MenuCommon.UserItem.getItemData( Menu_PartyScript.SelectStatusDetail.Id,item_id );
						//外すボタンを消すことを考慮し入れ込み時にnullにした
						if( userItem == null ){
							Menu_PartyScript.IsSetRemoveButton = false;
						}
						else{
							Menu_PartyScript.IsSetRemoveButton = true;
						}
						Menu_PartyScript.IsPartyMemberFront = false;
						Menu_PartyScript.IsInitializeFilter = true;
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.NoOwnerItem,item_id,Menu_PartyScript.SelectStatusDetail) , false , push_return );
					}
				}
				else{ //自分のキャラじゃない場合はクイックメニューにする
					u_item systemItem=null;
					bool charaStatusFlag = true;
					// A status Id of "-999" means there is no usable character data, and then no
					// guest item is searched.
					if( Menu_PartyScript.SelectStatusDetail.Id == "-999" )	charaStatusFlag = false; //anywhereでnull代入してたらそのまま入っちゃうので確認
					//固定メンバーのときは固定メンバーからアイテム情報を探す
					if( !Menu_PartyScript.UseFixParty){
						if( charaStatusFlag == true ){
							//表示パーティキャラから装備武器を探す
							foreach( u_item useItem in Menu_GuestSelectScript.GuestItemDisplay ){
								//スロット比較
								if( useItem.EquipSlot == item_id ){
									systemItem = useItem;
									break;
								}
							}
						}
					}else{
						//押下したIndex
						int usePartIndex = Menu_PartyScript.LongtapIndex;
						// A LongtapIndex of 999 maps to index 4 of FixParty. Any other value is
						// used directly, so it must be a valid index into FixParty.
						if(Menu_PartyScript.LongtapIndex == 999){
							usePartIndex = 4;
						}
						
						if( Menu_PartyScript.FixParty[usePartIndex] != null ){
							systemItem = Menu_PartyScript.FixParty[usePartIndex].getSlotItem( item_id );
						}
					}
					
					//武器情報
					if( systemItem != null ){
						SoundDrv.PlaySe( "se1001" );
						// Shows the item detail only when an item was found for that slot;
						// otherwise the press is silent.
						MainMenuScript.dispItemDetailWindow( systemItem , null , false, false, false);
					}
				}
				break;
			//レシピ一覧から確認ページへ
			case MenuCommon.MenuType.FusionRecipe:
				SoundDrv.PlaySe( "se1001" );
				// item_id is the recipe index into FusionRecipeList and must be within its range.
				Menu_PartyScript.SelectRecipeIndex = item_id;
				m_recipe_fusion FusionData = Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex];
				//魔笛画面で、上限ボタンを押下したときは素材設定画面を出してほしいのでフラグチェック
				if( FusionData.Id != 8888888 ){
					MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setExFusionMenu" , null , false , push_return );
					MenuCommon.nowMenuType = MenuCommon.MenuType.FusionDetail;
				}
				else{
					MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setWeaponMasteryTopMenu" , null , false , push_return );
				}
				break;
			//魔笛詳細
			case MenuCommon.MenuType.FusionDetail:
				//不足メッセージの場合は特別なメッセージを表示
				if( item_id == -1 ){
					// -1 is the confirm button; other ids are material-box slots.
					SoundDrv.PlaySe( "se1001" );
					//レベルアップの場合は、魔分の場合はプレミアム消費するかしないか
					m_recipe_fusion fusiondata = Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex];
					// For the synthetic level-up recipe, only character materials are checked. If
					// any one is a premium unit, the window gets the premium flag and its warning
					// text.
					if( fusiondata.Id == 9999999 ){
						//______キャラもアイテムも両方
						List<string> checkChara2 = new List<string>(); 
						// Empty box entries are null and skipped. Only entries marked as
						// characters contribute IDs.
						foreach( KeyValuePair<int, RecipeMaterial> pair in Menu_PartyScript.MaterialBox){
							if(pair.Value != null && pair.Value.IsCharacter == true){
								checkChara2.Add(pair.Value.CharacterData.Id);
							}
						}
						bool isPremiumFlag = false;
						foreach( string addId in checkChara2 ){
							if( MenuCommon.UserUnit.PossData.ContainsKey(addId) == true ){
								if( MenuCommon.UserUnit.PossData[addId].getUnitData().IsPremium ){	//プレミアムキャラは真
									isPremiumFlag = true;
									break;	//一つでも見つけたらbreak
								}
							}
						}
						
						MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , string.Format(MenuCommon.WindowTextDataDict[25],Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].Title) , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execFusion" , "はい" , null , null , "いいえ" , isPremiumFlag , "プレミアムメモリアを消費する" );
					}
					else{
						//_____アイテムも選択してた場合
						List<string> checkItem2 = new List<string>(); 
						foreach( KeyValuePair<int, RecipeMaterial> pair in Menu_PartyScript.MaterialBox){
							if(pair.Value != null && pair.Value.IsItem == true){
								checkItem2.Add(pair.Value.ItemData.Id);
							}
						}
						// For other recipes, only item materials are checked, and a single
						// treasure item sets the flag.
						bool isTreasureFlag = false;
						foreach( string addId in checkItem2 ){
							if( MenuCommon.UserItem.PossData.ContainsKey(addId) == true ){
								if( MenuCommon.UserItem.PossData[addId].isTreasure() ){ //トレジャーは真 ただし召喚は素材にはできないので関係なし
									isTreasureFlag = true;
									break;	//一つでも見つけたらbreak
								}
							}
						}
						//!!!処理が下のほうにもある進化素材ありなし
						//請願素材なし
						if( fusiondata.NonInitialize == 0 ){
							// NonInitialize picks the text: 0 uses message 27 and any other value
							// uses 26. Both call execFusion on the party menu object.
							MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , string.Format(MenuCommon.WindowTextDataDict[27],Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].Title) , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execFusion" , "はい" , null , null , "いいえ" , isTreasureFlag , "レアアイテムを消費する" );
						}
						else{
						//請願素材あり
							MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , string.Format(MenuCommon.WindowTextDataDict[26],Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].Title) , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execFusion" , "はい" , null , null , "いいえ" , isTreasureFlag , "レアアイテムを消費する" );
						}
					}
				}
				else if( Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].Id == 9999999 ){
				//レベルアップまたは請願をした素材置き場を押した場合はアイテム一覧を表示
					SoundDrv.PlaySe( "se1001" );
					// Material slots can be picked only under the level-up recipe. Under other
					// recipes, presses that are not the confirm button do nothing.
					Menu_PartyScript.SelectMaterialBoxIndex = item_id;	//素材ボックスのどこを押したか
					Menu_PartyScript.IsSetRemoveButton = false;
					Menu_PartyScript.IsPartyMemberFront = false;
					Menu_PartyScript.IsInitializeFilter = true;
					MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion) , false , push_return );
				}
				break;
			//錬成レシピ一覧から確認ページへ
			case MenuCommon.MenuType.AlchemyRecipe:
				SoundDrv.PlaySe( "se1001" );
				// item_id is the index into AlchemyRecipeList; the target set by the catalog
				// decides which menu opens.
				Menu_PartyScript.SelectRecipeIndex = item_id;
				if( Menu_PartyScript.AlchemyTarget != null ){
					MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyMenu" , null , false , push_return );
				}
				else if( Menu_PartyScript.AlchemyTargetStock != null ){
					MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyMenu_Stock" , null , false , push_return );
				}
				MenuCommon.nowMenuType = MenuCommon.MenuType.AlchemyDetail;
				break;
			//錬成詳細
			case MenuCommon.MenuType.AlchemyDetail:
				//不足メッセージの場合は特別なメッセージを表示
				if( item_id == -1 ){
					SoundDrv.PlaySe( "se1001" );
					//!!!処理が上のほうにもある進化素材ありなし
					List<string> checkItem = new List<string>(); 
					foreach( KeyValuePair<int, RecipeMaterial> pair in Menu_PartyScript.MaterialBox){
						if(pair.Value != null && pair.Value.IsItem == true){
							checkItem.Add(pair.Value.ItemData.Id);
						}
					}
					// Unlike the fusion check, this loop does not stop at the first treasure, but
					// the result is the same.
					bool isTreasureFlag = false;
					foreach( string addId in checkItem ){
						if( MenuCommon.UserItem.PossData.ContainsKey(addId) == true ){
							if( MenuCommon.UserItem.PossData[addId].isTreasure() ){ //トレジャーは真　ただし召喚は素材にはできないので関係なし
								isTreasureFlag = true;
							}
						}
					}
					
					// Uses execAlchemy for an item target and execAlchemy_Stock for a stock
					// target. With neither set, no window is shown.
					if( Menu_PartyScript.AlchemyTarget != null ){
						MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , string.Format(MenuCommon.WindowTextDataDict[28],Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].Title) , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execAlchemy" , "はい" , null , null , "いいえ" , isTreasureFlag , "レアアイテムを消費する" );
					}
					else if( Menu_PartyScript.AlchemyTargetStock != null ){
						MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , string.Format(MenuCommon.WindowTextDataDict[28],Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].Title) , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execAlchemy_Stock" , "はい" , null , null , "いいえ" , isTreasureFlag , "レアアイテムを消費する" );
					}
					
				}
				else if( Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].Id == 9999999 ){
				//レベルアップまたは請願をした素材置き場を押した場合はアイテム一覧を表示
					SoundDrv.PlaySe( "se1001" );
					Menu_PartyScript.SelectMaterialBoxIndex = item_id;	//素材ボックスのどこを押したか
					Menu_PartyScript.IsSetRemoveButton = false;
					Menu_PartyScript.IsPartyMemberFront = false;
					Menu_PartyScript.IsInitializeFilter = true;
					MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy) , false , push_return );
				}
				break;
			//スキル上限UPレシピ押下
			case MenuCommon.MenuType.SkillFusionRecipe:
				SoundDrv.PlaySe( "se1001" );
				Menu_PartyScript.SelectRecipeIndex = item_id;
				// Each recipe press starts with no skill material and fresh materials before the
				// skill fusion screen opens.
				Menu_PartyScript.SkillFusionMat = null;//スキル上限の素材は初期化(最初は最強魔分パネル)
				Menu_PartyScript.MatInitFlag = false;	//素材リセット
				MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setSkillFusionMenu" , null , false , push_return );
				MenuCommon.nowMenuType = MenuCommon.MenuType.SkillFusionMain;
				break;
			//スキル上限UPメイン
			case MenuCommon.MenuType.SkillFusionMain:
				if( item_id == -1 ){ //確定ボタン
					SoundDrv.PlaySe( "se1001" );
					// SkillFusionMatMaterial must already be set by the SkillPrismMaterial pick,
					// since isTreasure is called on it directly.
					bool rarityTreasureFlag = Menu_PartyScript.SkillFusionMatMaterial.isTreasure();
					MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , MenuCommon.WindowTextDataDict[84] , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execSkillFusion" , "はい" , null , null , "いいえ" , rarityTreasureFlag , "レアアイテムを消費する" );
					
				}
				else if( item_id == -2 ){
					SoundDrv.PlaySe( "se1001" );
					Menu_PartyScript.IsSetRemoveButton = false;
					Menu_PartyScript.IsPartyMemberFront = false;
					Menu_PartyScript.IsInitializeFilter = true;
					// -2 opens the prism material list; any other id opens the character material
					// list below.
					MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.SkillPrismMaterial) , false , push_return );
				}
				else{ //素材選択ボタン
					SoundDrv.PlaySe( "se1001" );
					Menu_PartyScript.IsSetRemoveButton = false;
					Menu_PartyScript.IsPartyMemberFront = false;
					Menu_PartyScript.IsInitializeFilter = true;
					MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.SkillFusionMaterial) , false , push_return );
				}
				break;
			//ステータス上限解除メイン
			case MenuCommon.MenuType.OverFusionMain:
				if( item_id == -1 ){ //確定ボタン
					SoundDrv.PlaySe( "se1001" );
					// OverFusionMat must already be set by the OverFusionMaterial pick. Its
					// premium flag drives the warning in the window.
					MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , MenuCommon.WindowTextDataDict[95] , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "checkJobSkill" , "はい" , null , null , "いいえ" , Menu_PartyScript.OverFusionMat.getUnitData().IsPremium , "プレミアムメモリアを消費する" );
				}
				else if( item_id == -2 ){
					SoundDrv.PlaySe( "se1001" );
					Menu_PartyScript.IsSetRemoveButton = false;
					Menu_PartyScript.IsPartyMemberFront = false;
					Menu_PartyScript.IsInitializeFilter = true;
					MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.OverFusionMaterial) , false , push_return );
				}
				break;
			//魔笛プラスメイン
			case MenuCommon.MenuType.PlusFusionMain:
				if( item_id == -1 ){ //確定ボタン
					SoundDrv.PlaySe( "se1001" );
					// Always passes true for the warning flag, with the plus chocobo text.
					MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , MenuCommon.WindowTextDataDict[99] , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execPlusFusion" , "はい" , null , null , "いいえ" , true , "プラスチョコボを消費する" );
				}
				else{ //素材選択ボタン
					SoundDrv.PlaySe( "se1001" );
					// The pressed id is kept as the material-box slot that the
					// PlusUpFusionMaterial pick fills.
					Menu_PartyScript.SelectMaterialBoxIndex = item_id;
					Menu_PartyScript.IsSetRemoveButton = false;
					Menu_PartyScript.IsPartyMemberFront = false;
					Menu_PartyScript.IsInitializeFilter = true;
					MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial) , false , push_return );
				}
				break;
			
			//オーバーリミット・プラスメイン
			case MenuCommon.MenuType.PlusFusionOverLimit:
				//確定ボタン 
				if( item_id == -1 ){ 
					SoundDrv.PlaySe( "se1001" );
					// Only the confirm button is handled; other ids do nothing.
					MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , MenuCommon.WindowTextDataDict[100] , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execPlusFusionOverLimit" , "はい" , null , null , "いいえ" , true , "マスターチョコボを消費する" );
				}
				break;

			//魔笛トップメニュー
			case MenuCommon.MenuType.FusionTop:
				SoundDrv.PlaySe( "se1001" );
				// The list flags are reset before the inner switch, so they apply to whichever
				// list opens. Ids with no case still reset them.
				Menu_PartyScript.IsSetRemoveButton = false;
				Menu_PartyScript.IsPartyMemberFront = false;
				Menu_PartyScript.IsInitializeFilter = true;
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.PlateDeposit:		//魔笛
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.FusionCharacter) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.Pictologica:			//ex魔笛
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.ExFusionCharacter) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnOwn:			// ステータス上限解除
						MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setOverFusionTopMenu" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnMoogle:		// スキル上限解除
						MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setSkillFusionTopMenu" , null , false , push_return );
						break;
				}
				break;
			
			//錬成トップメニュー
			case MenuCommon.MenuType.AlchemyTop:
				SoundDrv.PlaySe( "se1001" );
				Menu_PartyScript.IsSetRemoveButton = false;
				Menu_PartyScript.IsPartyMemberFront = false;
				Menu_PartyScript.IsInitializeFilter = true;
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.PlateDeposit:		//錬成
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.ItemAlchemy) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.Pictologica:			//exスキル
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.ItemExAlchemy) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnOwn:			//ミスティック強化
						MainMenuScript.changeBodyMenu( "Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setMysticTopMenu" , null , false , push_return );
						break;
				}
				break;

			//スキル上限解除トップメニュー
			case MenuCommon.MenuType.SkillFusionTop:
				SoundDrv.PlaySe( "se1001" );
				Menu_PartyScript.IsSetRemoveButton = false;
				Menu_PartyScript.IsPartyMemberFront = false;
				Menu_PartyScript.IsInitializeFilter = true;
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.PlateDeposit:		//スキル上限UP(魔分
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.SkillFusionPremium) , false , push_return );//別メニューから取ってくる
						break;
					case MenuCommon.MenuScreenList.Pictologica:
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter) , false , push_return );
						break;
				}
				break;
			
			//ステータス上限解除トップメニュー
			case MenuCommon.MenuType.OverFusionTop:
				SoundDrv.PlaySe( "se1001" );
				Menu_PartyScript.IsSetRemoveButton = false;
				Menu_PartyScript.IsPartyMemberFront = false;
				Menu_PartyScript.IsInitializeFilter = true;
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.PlateDeposit:		//転生
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.OverFusionCharacter) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.Pictologica:			//超魔笛
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.PlusUpFusionCharacter) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnOwn:			//勇者の魔紋
						break;
				}
				break;
				
				
			//スキル上限UPプレミアムメイン
			case MenuCommon.MenuType.PremiumSkillFusionMain:
				if( item_id == -1 ){ //確定ボタン
					SoundDrv.PlaySe( "se1001" );
					//アイテムにRareが含まれているかチェック
					bool rarityTreasureFlag = false;
					// Any treasure item among the premium materials sets the warning flag.
					foreach( u_item useItem in Menu_PartyScript.PremiumSkillFusionMaterial ){
						if( useItem.isTreasure() ){
							rarityTreasureFlag = true;
							break;
						}
					}
					
					MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , MenuCommon.WindowTextDataDict[85] , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "execPremiumSkillFusion" , "はい" , null , null , "いいえ" , rarityTreasureFlag , "レアアイテムを消費する" );
				}
				break;
				
			//ミスティック強化メインメニュー
			case MenuCommon.MenuType.MysticMain:
				SoundDrv.PlaySe( "se1001" );
				Menu_PartyScript.IsSetRemoveButton = false;
				Menu_PartyScript.IsPartyMemberFront = false;
				// Unlike the other top menus, the filter is not re-initialised here.
				Menu_PartyScript.IsInitializeFilter = false;
				switch( (MenuCommon.MenuScreenList)item_id ){
					case MenuCommon.MenuScreenList.Pictologica:			//ミスティック作成
						MainMenuScript.changeBodyMenu( "Menu_Mystic" , Menu_Mystic.MenuMysticScriptObject , "dispCreateMenu" , null , false , push_return );
						break;
					case MenuCommon.MenuScreenList.PlateDeposit:		//強化ツリー
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.AdditionalMysticWeapon) , false , push_return );
						break;
					case MenuCommon.MenuScreenList.SearchOnOwn:			//再精錬
						MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.RecycleWeapon) , false , push_return );
						break;
				}
				break;

			//メール詳細
			case MenuCommon.MenuType.MailList:
				// Plays no sound and ignores item_id.
				MainMenuScript.dispReadMaillWindow();
				break;

			//インフォメーション詳細
			case MenuCommon.MenuType.Information:
				// On the first information view, the quest list flag is cleared and the quest top
				// is rebuilt with genMapItem. Otherwise the press acts as the back button.
				if( Menu_OthersScript.IsFirstInformation == true ){
					SoundDrv.PlaySe( "se1001" );
					Menu_QuestScript.IsQuestSelect = false;
					MainMenuScript.changeBodyMenu( "Menu_Quest" , Menu_QuestScript.MenuQuestScriptObject , "genMapItem" , null , true , true );//キャンプ(Top)へ戻る
				}
				//最初からもどるために必要
				else{
					MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
				}
				break;

			//クエスト開始押下時にパーティ選択したとき
			case MenuCommon.MenuType.StartingQuest:
				Utility.Log("StartingQuest " + item_id);
				SoundDrv.PlaySe( "se1001" );
				// -1 is the battle start button, 999 is the guest member button, and any other id
				// is a party slot.
				if( item_id == -1 ){ //戦闘開始
					if( !Menu_PartyScript.IsYakata ){
						//未設定があった場合はだめ
						u_user_party usingParty = MenuCommon.UserUnit.getCurrentParty();
						bool checkFlag = true;
						// The current party must have a character in its leader slot; otherwise
						// message 102 is shown and nothing starts.
						if( string.IsNullOrEmpty (usingParty.chara[usingParty.LeaderIndex]) ){
							checkFlag = false;
						}

						if( checkFlag == true ){
							// The order of checks matters: exa battlia and endless go first and
							// skip the stamina check. Only a normal quest compares stamina with
							// the stage cost, and a shortfall offers gem recovery instead of
							// starting.
							if (Menu_PartyScript.IsExabattlia){
								MainMenuScript.QuestStageInitialize();
								MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , string.Format(MenuCommon.WindowTextDataDict[58],Menu_ExaBattlia.useFriendPoint)  , Vector2.zero , Menu_PartyScript.MenuPartyScriptObject , "gotoExabattlia" , "はい" , null , null , "いいえ" , false, "プレミアムメモリアを返喚する" );
							}	
							else if( Menu_PartyScript.IsEndless ){
								MainMenuScript.changeBodyMenu( "Menu_Endless" , Menu_Endless.GoMyself , "startEntry" , null , true , true ); //top menu 
							}
							else if( MenuCommon.UserCore.Stamina < Utility.getQuestStageData( Menu_QuestScript.SelectMapID , Menu_QuestScript.SelectQuestID ).Stamina ){
								//スタミナ不足:ジェムで回復するか聞く
								MainMenuScript.dispMenuWindow( MenuCommon.WindowType.YES_NO , string.Format(MenuCommon.WindowTextDataDict[60],Define.getUseGemNum(Define.eUseGemDefine.STAMINA_RECOVERY)) , Vector2.zero , MainMenuScript.MainMenuScriptObject , "runStaminaRecovery" );
							}
							else{
								// Stage state is initialised before the start request is sent.
								MainMenuScript.QuestStageInitialize();
								//終わった時にUpdateDeckしてるのでそのままendに飛ばす

								string userId="";
								// Guest data is optional. Without a guest, the user ID stays empty
								// and both equipment lists are sent empty.
								if( Menu_GuestSelectScript.GuestCharacterData != null ){
									userId = Menu_GuestSelectScript.GuestCharacterData.Id;
								}
								List<string> useEquipItem = new List<string>();
								List<int>    useEquipSlot = new List<int>();
								if( Menu_GuestSelectScript.GuestItem != null ){
									foreach( u_item addItem in Menu_GuestSelectScript.GuestItem ){
										useEquipItem.Add( addItem.Id );
										useEquipSlot.Add( addItem.EquipSlot );
									}
								}
				
								bool eventFlag;
								if( MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Event ){
									eventFlag = false;
								}
								else{
									eventFlag = true;
								}
								
								GameObject obj = new GameObject( "quest_start_apiobj" );
								Quest_start apiObj = obj.AddComponent<Quest_start>();
								// Group and level come from GameResData.questData, not from
								// SelectMapID or SelectQuestID.
								apiObj.startSet( eventFlag, GameResData.questData.groupId, GameResData.questData.lv, false, Menu_GuestSelectScript.GuestUserID, false, userId, useEquipItem, useEquipSlot);
								
								
								MainMenuScript.dispMenuInputMask();
								
								if(MainMenuScript.IsTutorial){
									// Tutorial progress is raised to the next checkpoint of 2, 5
									// or 7 and saved: 0 to 2 becomes 2, 3 to 5 becomes 5, 6 to 7
									// becomes 7, and anything above 7 is unchanged. For example, 4
									// becomes 5.
									if(MenuCommon.Tutorial2.Progress <= 2){
										MenuCommon.Tutorial2.Progress = 2;
									}else if(MenuCommon.Tutorial2.Progress <= 5){
										MenuCommon.Tutorial2.Progress = 5;
									}else if(MenuCommon.Tutorial2.Progress <= 7){
										MenuCommon.Tutorial2.Progress = 7;
									}
									MenuCommon.SaveTutorial();
								}
							}	
						}
						else{
							MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[102] , Vector2.zero , null , null , "はい" , null , null , "いいえ" , false , "プレミアムメモリアを返喚する");
						}
					}
					else{
						//未設定があった場合はだめ
						bool checkFlag = true;
						// A fixed party needs at least one entry and a non-null first entry.
						// Otherwise the current party's leader slot must be filled.
						if( Menu_PartyScript.UseFixParty ){
							if( Menu_PartyScript.FixParty.Count == 0 ){
								checkFlag = false;
							}
							else if( Menu_PartyScript.FixParty[0] == null ){
								checkFlag = false;
							}
						}
						else{
							u_user_party usingParty = MenuCommon.UserUnit.getCurrentParty();
							if( string.IsNullOrEmpty (usingParty.chara[usingParty.LeaderIndex]) ){
								checkFlag = false;
							}
						}
						
						if( checkFlag == true ){
							
							//終わった時にUpdateDeckしてるのでそのままendに飛ばす
							GameObject obj = new GameObject( "yakata_start_apiobj" );
							Yakata_start apiObj = obj.AddComponent<Yakata_start>();
							// Starts with the yakata id stored by the YakataTop press; the input
							// mask is shown after the request is sent.
							apiObj.startSet( Menu_YakataQuest.YakataSelectId );
							
							MainMenuScript.dispMenuInputMask();
			
						}
						else{
							MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[102] , Vector2.zero , null , null , "はい" , null , null , "いいえ" , false , "プレミアムメモリアを返喚する");
						}
					}
				}
				//固定メンバー設定
				else if( item_id == 999 ){
					// The tutorial cursor is hidden unconditionally before the guest select screen
					// opens.
					TutorialCommon.SetCursorActive( false );
					MainMenuScript.changeBodyMenu( "Menu_GuestSelect" , Menu_GuestSelectScript.MenuGuestSelectScriptObject , "dispGuestSelect" , null , false , push_return );

				}
				else{
					// Slot 0 never gets a remove button; other slots get one only when the current
					// party has a character there.
					Menu_ItemListScript.SelectCharacterIndex = item_id;
					if( item_id == 0 ){
						Menu_PartyScript.IsSetRemoveButton = false;
					}
					else{
						u_user_party userParty = MenuCommon.UserUnit.getCurrentParty();
						if( string.IsNullOrEmpty (userParty.getPartySlotCharacterID(item_id)) ){
							Menu_PartyScript.IsSetRemoveButton = false;
						}
						else{
							Menu_PartyScript.IsSetRemoveButton = true;
						}
					}
					
					Menu_PartyScript.IsPartyMemberFront = true;
					Menu_PartyScript.IsInitializeFilter = true;
					MainMenuScript.changeBodyMenu( "Menu_ItemList" , Menu_ItemListScript.MenuItemListScriptObject , "setItemList" , new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.SelectPartyCharacter) , false , push_return );

				}
				break;
			//ミスティック錬成メニュー& ミスティック錬成リスト
			case MenuCommon.MenuType.MysticRecycle:
				break;
			// Any menu type without a case logs the method name and does nothing else.
			default:
				Utility.LogError("ありえない..[" + MethodBase.GetCurrentMethod().Name + "]");
				break;
		}
	}
}
