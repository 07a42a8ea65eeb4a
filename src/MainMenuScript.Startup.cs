/*
 * Sets up the main menu scene and picks the first screen to show. Awake caches the objects under
 * the header and footer camera, builds four header character slots from a template, and closes
 * every window, mask and effect. It also sets the tutorial flags and starts an asynchronous
 * Exabattlia open check, unless a suspended battle or picture replay is resuming. menuStart runs
 * later: it fades in, then either opens the screen for the current tutorial step or calls
 * menuPriorityDispMode. When presets are not ready, menuPriorityDispMode starts a party switch
 * whose callback, finishPresetInitialize, sets presetInitialized and enters menuPriorityDispMode
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MainMenuScript : MonoBehaviour
{
    /// <summary>
    /// Unity runs Awake before any other method of this script, so every reference and closed
    /// window that menuStart and changeBodyMenu depend on is prepared here first.
    /// </summary>
    void Awake()
    {
        // The frame rate comes from the player's option, and it is applied before any menu content
        // loads.
        Application.targetFrameRate = MenuCommon.Option.Fps;
        // SystemSetting hands the screen sleep timeout back to the device's own setting instead of
        // a fixed value.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // These flags, and the ones on Menu_PartyScript and Menu_ChocoboParty below, are static,
        // so they keep their values across scene loads and are reset on every Awake.
        MainMenuScript.EscapekeyEnabled = true;
        bgLoadId = -1;
        Menu_PartyScript.IsLeaderSelect = false;
        // Cleared on every Awake, so the first menuPriorityDispMode after each load runs the party
        // preset switch again before opening any body screen.
        presetInitialized = false;
        Menu_PartyScript.IsChocoboDungeon = false;
        Menu_ChocoboParty.usedBeforeParty = false;
        // メニュー画面の全部が入った親オブジェクトと、
        // このスクリプトが入っている子オブジェクトの参照を取得する
        generalofMenu = GameObject.Find("Main Menu");
        // GameObject.Find searches only active objects by name, so these objects must be active
        // when the scene loads or the field stays null.
        onMenuDeployManager = GameObject.Find("Deploy on Menu");
        // Stored so that other calls can name this object as a message target, as the party
        // warning window in menuPriorityDispMode does.
        mainMenuScriptObject = this.gameObject;
        // Must be found before the lookups below, because all of them search relative to this
        // camera's transform.
        uiCameraObject = GameObject.Find("Header Footer Camera");

        // 各メニュー画面に必要な高速アクセスのために変数の中にオブジェクトたちを入れておく
        menuBodyObject = GameObject.Find("Menu Body");
        // Every lookup below is relative to the header and footer camera. If a path is renamed,
        // Find returns null and the .gameObject access throws in Awake.
        menuBodyTL = uiCameraObject.transform.Find("Anchor_TopLeft/TL").gameObject;
        menuBodyTL_DetailMask = uiCameraObject.transform.Find("Anchor_TopLeft/TL_DetailMask").gameObject;
        menuBodyTL_FilterMask = uiCameraObject.transform.Find("Anchor_TopLeft/TL_FilterMask").gameObject;
        menuBodyTL_FilterAllMask = uiCameraObject.transform.Find("Anchor_TopLeft/TL_FullMask").gameObject;
        menuBodyTL_EquipMask = uiCameraObject.transform.Find("Anchor_TopLeft/TL_EquipMask").gameObject;
        menuBodyTL_TabMask = uiCameraObject.transform.Find("Anchor_TopLeft/TL_TabMask").gameObject;
        menuBodyBR = uiCameraObject.transform.Find("Anchor_BottomRight/BR").gameObject;
        menuBodyBR_Activity = uiCameraObject.transform.Find("Anchor_BottomRight/BR_Activity").gameObject;
        menuBodyBR_PremiumInfo = uiCameraObject.transform.Find("Anchor_BottomRight/BR_PremiumInfo").gameObject;
        menuHeaderObject = uiCameraObject.transform.Find("Anchor_Top/Header").gameObject;
        categoryObject = uiCameraObject.transform.Find("Anchor_Top/Category").gameObject;
        subCategoryObject = uiCameraObject.transform.Find("Anchor_Top/SubCategory").gameObject;
        menuBackButton = uiCameraObject.transform.Find("Anchor_BottomLeft/Menu Back Button").gameObject;
        dispItemNumObject = uiCameraObject.transform.Find("Anchor_Top/DispNum").gameObject;
        selectThumbnailObject = uiCameraObject.transform.Find("Anchor_Top/SelectThumbnail").gameObject;
        scrollActivityObject = uiCameraObject.transform.Find("Anchor_BottomLeft/ScrollActivity").gameObject;
        plateTapAnimationTemplate = uiCameraObject.transform.Find("Anchor/PlateTapEffectTemplate").gameObject;
        removeButtonObject = uiCameraObject.transform.Find("Anchor_Top/RemoveButton").gameObject;
        sellModeButtonObject = uiCameraObject.transform.Find("Anchor_Top/SellModeButton").gameObject;
        sellWindowObject = uiCameraObject.transform.Find("Anchor_Bottom/SellWindow").gameObject;
        deleteWindowObject = uiCameraObject.transform.Find("Anchor_Bottom/DeleteWindow").gameObject;
        extensionButtonObject = uiCameraObject.transform.Find("Anchor_Top/ExtensionButton").gameObject;
        selectMaterialObject = uiCameraObject.transform.Find("Anchor_Bottom/MatSelectWindow").gameObject;
        footerObject = uiCameraObject.transform.Find("Anchor_Bottom/Footer").gameObject;
        closeWebViewButtonObject = uiCameraObject.transform.Find("Anchor_BottomLeft/WebView Close Button").gameObject;
        supportButtonObject = uiCameraObject.transform.Find("Anchor_BottomRight/Goto Support Button").gameObject;
        utilityButtonObject = uiCameraObject.transform.Find("Anchor_Top/UtilityButton").gameObject;
        tapDetailObject = uiCameraObject.transform.Find("Anchor/TapDetail").gameObject;
        scrollBarObject = uiCameraObject.transform.Find("Anchor_TopRight/Scroll Bar Panel/Scroll Bar").gameObject;
        scrollBarLeftObject = uiCameraObject.transform.Find("Anchor_TopLeft/Scroll Bar Panel/Scroll Bar").gameObject;
        questNextButtonObject = uiCameraObject.transform.Find("Anchor_BottomRight/QuestNextButton").gameObject;
        multiQuestNextButtonObject = uiCameraObject.transform.Find("Anchor_BottomRight/MultiQuestNextButton").gameObject;
        multiQuestReadyButtonObject = uiCameraObject.transform.Find("Anchor_BottomRight/MultiQuestReadyButton").gameObject;
        multiQuestBackButtonObject = uiCameraObject.transform.Find("Anchor_BottomLeft/MultiBackButton").gameObject;
        questTextObject = uiCameraObject.transform.Find("Anchor_Top/QuestText").gameObject;
        dispPictItemNumObject = uiCameraObject.transform.Find("Anchor_Top/DispNum_PictClear").gameObject;
        buyLimitObject = uiCameraObject.transform.Find("Anchor_TopRight/AgeLimit").gameObject;
        filterSortButtonObject = uiCameraObject.transform.Find("Anchor_Top/FilterSort/FilterSortButton").gameObject;
        listOrderButtonObject = uiCameraObject.transform.Find("Anchor_Top/FilterSort/ReverseButton").gameObject;
        noItemTextObject = uiCameraObject.transform.Find("Anchor_Top/NoItemText").gameObject;
        listTabObject = uiCameraObject.transform.Find("Anchor_Top/NewFilterList").gameObject;
        listTab2Object = uiCameraObject.transform.Find("Anchor_Top/NewFilterList2").gameObject;
        weaponFilterObject = uiCameraObject.transform.Find("Anchor_Top/NewFilterItem").gameObject;
        partyPresetTabObject = uiCameraObject.transform.Find("Anchor_Top/PartyPresetTab").gameObject;
        equipViewObject = uiCameraObject.transform.Find("Anchor_Top/EquipWeaponViewer").gameObject;
        premiumSkillInfomationButtonObject = uiCameraObject.transform.Find("Anchor_Bottom/PremiumSkillInfo").gameObject;
        pictCollectAllButtonObject = uiCameraObject.transform.Find("Anchor_Top/CollectAllButton").gameObject;
        mogNutObject = uiCameraObject.transform.Find("Anchor_TopRight/Kuponomi").gameObject;
        sideScrollBarObject = uiCameraObject.transform.Find("Anchor_BottomLeft/Scroll Bar Panel/Scroll Bar").gameObject;
        menuHelpButtonObject = uiCameraObject.transform.Find("Anchor_TopRight/Menu Help Button").gameObject;
        questTabObject = uiCameraObject.transform.Find("Anchor_Top/QuestTab").gameObject;
        guestReloadButtonObject = uiCameraObject.transform.Find("Anchor_TopRight/GuestReloadButton").gameObject;
        searchTextObject = uiCameraObject.transform.Find("Anchor_Top/SearchBox").gameObject;
        jobSkillFilterObject = uiCameraObject.transform.Find("Anchor_Top/JobSkillFilter").gameObject;
		bodySceneCacheObject = GameObject.Find("Menu Body Scene Cache");
        // The scene cache is found before it is deactivated, because GameObject.Find does not
        // return inactive objects.
        bodySceneCacheObject.SetActive(false);
        // The UIButtonMessage comes from a child named "Button" under each multiplayer button. If
        // that child is missing, Find returns null and this line throws.
        MultiReadyButton = multiQuestReadyButtonObject.transform.Find("Button").GetComponent<UIButtonMessage>();
        MultiBackButton = multiQuestBackButtonObject.transform.Find("Button").GetComponent<UIButtonMessage>();

        // ヘッダーに所持しているキャラクターを生成する
		GameObject headerCharacterTemplate = GameObject.Find("HeaderCharacterTemplate");
        // Created fresh on every Awake, so the Add calls in the loop can never hit a duplicate
        // key.
        headerCharacters = new Dictionary<int, GameObject>();
        // userUnit.chara is indexed by header slot, and each entry is used as a key into PossData.
        u_user_party userUnit = MenuCommon.UserUnit.getCurrentParty();
        // The header always has four slots, numbered 0 to 3, and userUnit.chara needs at least
        // four entries. A slot whose character the player does not own is created but hidden, so
        // headerCharacters always holds the keys 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            // テンプレートを複製して、設定に合わせて編集
            GameObject newHeaderCharacter = GameObject.Instantiate(headerCharacterTemplate);
            // Each copy gets a name from its slot index, from "HeaderCharacter0" to
            // "HeaderCharacter3".
            newHeaderCharacter.name = "HeaderCharacter" + i;
            // Assigning transform.parent directly keeps the world position, so the local position
            // and scale are set only after reparenting to get the exact values.
            newHeaderCharacter.transform.parent = headerCharacterTemplate.transform.parent;
            // Each copy is offset by one interval per slot. For example, slot 2 sits at
            // CharacterBasePosition plus twice CharacterSetInterval.
            newHeaderCharacter.transform.localPosition = CharacterBasePosition + CharacterSetInterval * i;
            // The scale is copied from the template, because reparenting may have changed the
            // copy's local scale.
            newHeaderCharacter.transform.localScale = headerCharacterTemplate.transform.localScale;
            // The template must already carry UIButtonMessage, CharaMgr and
            // MenuQuestPartyCharacter, because every copy takes its components from it.
            UIButtonMessage newHeaderCharacterButtonMessage = newHeaderCharacter.GetComponent<UIButtonMessage>();
            // The button message is pointed at the copy itself, so a tap is handled by that slot's
            // own MainMenuCharacterScript.
            newHeaderCharacterButtonMessage.target = newHeaderCharacter;

            // ヘッダーキャラクターの制御用スクリプト追加
            MainMenuCharacterScript headerCharacterController = newHeaderCharacter.AddComponent<MainMenuCharacterScript>();
            // CharacterIndex ties the controller to its header slot, and matches the key this copy
            // gets in headerCharacters.
            headerCharacterController.CharacterIndex = i;

            // 所持キャラクターの場合
            if (MenuCommon.UserUnit.PossData.ContainsKey(userUnit.chara[i]))
            {
                // The status object is read from PossData under the slot's character key, and that
                // same key was just checked with ContainsKey.
                headerCharacterController.CharacterStatus = MenuCommon.UserUnit.PossData[userUnit.chara[i]];     // ステータス追加

                // 表示状態作成
                newHeaderCharacter.GetComponent<CharaMgr>().InitCharacterBasicPre(i);
                newHeaderCharacter.GetComponent<CharaMgr>().ChangeSsAnim(CharaMgr.eCharaStat.Stand, true);
            }

            // 所持していないキャラクターの場合
            else
            {
                // A null status is the marker for an unowned slot, and the aura check below relies
                // on it.
                headerCharacterController.CharacterStatus = null;   // 所持していないので無し
                // The hidden copy still goes into headerCharacters, so a later change to the party
                // can show it without creating it again.
                newHeaderCharacter.SetActive(false);    // 非表示
            }

            // The aura is loaded only for owned characters, because it needs the master ID from
            // CharacterStatus.
            if (headerCharacterController.CharacterStatus != null)
            {
                // The aura takes the slot index and the owned character's master ID, so this only
                // works for slots that have a status.
                newHeaderCharacter.GetComponent<MenuQuestPartyCharacter>().LoadCosmosAura(i, headerCharacterController.CharacterStatus.getMasterID(), true);
            }

            // 追加したキャラクターへの操作を登録する
            headerCharacters.Add(i, newHeaderCharacter);            
        }

        // テンプレートを非表示にする
        headerCharacterTemplate.SetActive(false);

        // メニューで使うウィンドウとマスクを格納
        menuInputMask = uiCameraObject.transform.Find("Anchor/MenuInputMask").gameObject;
        menuInputMaskAlpha = uiCameraObject.transform.Find("Anchor/MenuInputMaskAlpha").gameObject;
        menuInputMaskAlphaOriginal = uiCameraObject.transform.Find("Anchor/MenuInputMaskAlphaOriginal").gameObject;
        footerInputMask = uiCameraObject.transform.Find("Anchor_Bottom/FooterInputMask").gameObject;
        readMailWindow = uiCameraObject.transform.Find("Anchor/ReadMailWindow").gameObject;
        sendMailWindow = uiCameraObject.transform.Find("Anchor/SendMailWindow").gameObject;
        // The read mail window starts closed. The send mail window is only stored here.
        closeReadMailWindow();
        // All masks and windows start closed, so nothing blocks input or shows until a screen asks
        // for it.
        closeMenuInputMask();
        closeFooterInputMask();
        closeMenuInputMaskAlpha();
        // After these four calls, no input mask is up, so nothing blocks taps until a screen or
        // menuStart asks for one.
        closeMenuInputMaskAlphaOriginal();

        // イラストプレビュー画面を格納
        illustPreviewMask = uiCameraObject.transform.Find("Anchor/IllustPreview").gameObject;
        closeIllustPreview();
        // The flag is cleared to match the preview that was just closed.
        IllustPreviewing = false;

        // Keys 0 and 1 select the OK window and the YES/NO window. Both windows must be added
        // before closeMenuWindow runs.
        menuWindowList = new Dictionary<int, GameObject>();
        menuWindowList.Add(0, uiCameraObject.transform.Find("Anchor/Window_OK").gameObject);
        menuWindowList.Add(1, uiCameraObject.transform.Find("Anchor/Window_YESNO").gameObject);
        closeMenuWindow();

        // The detail window list holds only key 0, the detail YES/NO window.
        menuWindowDetailList = new Dictionary<int, GameObject>();
        menuWindowDetailList.Add(0, uiCameraObject.transform.Find("Anchor/WindowDetail_YESNO").gameObject);
        closeMenuWindowDetail();

        filterSortWindow = uiCameraObject.transform.Find("Anchor/CustomWindow").gameObject;
        closeFilterSortWindow();

        itemDetailWindow = uiCameraObject.transform.Find("Anchor/ItemDetailWindow").gameObject;
        closeItemDetailWindow();

        mysticDetailWindow = uiCameraObject.transform.Find("Anchor/MysticOpenWindow").gameObject;
        closeMysticDetailWindow();

        // The leader setting window is stored before its close call.
        leaderSettingWindow = uiCameraObject.transform.Find("Anchor/LeaderSetting").gameObject;
        // The argument is false here, which differs from the other close calls. The effect of that
        // flag is decided inside closeLeaderSettingWindow.
        closeLeaderSettingWindow(false);

        // ユーザーの名前を与える
        userNameObject = menuHeaderObject.transform.Find("UserName").gameObject;
        // The header label shows the user name read from MenuCommon.UserCore when Awake runs.
        userNameObject.GetComponent<UILabel>().text = MenuCommon.UserCore.UserName;

        // 各種エフェクトの取得とオフ
        FusionEffect = uiCameraObject.transform.Find("Anchor/Fusion").gameObject;
        // All ten effects are looked up before any is hidden. A missing path throws during lookup,
        // so no effect is left half set up.
        ExFusionEffect = uiCameraObject.transform.Find("Anchor/FusionEx").gameObject;
        AlchemyEffect = uiCameraObject.transform.Find("Anchor/Alchemy").gameObject;
        SpAlchemyEffect = uiCameraObject.transform.Find("Anchor/AlchemySpecial").gameObject;
        SkillFusionEffect = uiCameraObject.transform.Find("Anchor/SkillFusion").gameObject;
        OverFusionEffect = uiCameraObject.transform.Find("Anchor/OverFusion").gameObject;
        PremiumSkillFusionEffect = uiCameraObject.transform.Find("Anchor/PremiumSkillFusion").gameObject;
        PlusFusionEffect = uiCameraObject.transform.Find("Anchor/PlusUpFusion").gameObject;
        MysticEffect = uiCameraObject.transform.Find("Anchor/Mystic").gameObject;
        PlusFusionOverLimitEffect = uiCameraObject.transform.Find("Anchor/PlusUpOverLimit").gameObject;
        // Every fusion, alchemy and mystic effect starts inactive, so none plays until a screen
        // turns it on.
        FusionEffect.SetActive(false);
        ExFusionEffect.SetActive(false);
        AlchemyEffect.SetActive(false);
        SpAlchemyEffect.SetActive(false);
        SkillFusionEffect.SetActive(false);
        OverFusionEffect.SetActive(false);
        PremiumSkillFusionEffect.SetActive(false);
        PlusFusionEffect.SetActive(false);
        MysticEffect.SetActive(false);
        PlusFusionOverLimitEffect.SetActive(false);

        // Starts empty on every Awake, so no body screen counts as loaded at startup.
        loadedBodyScene = new Dictionary<string, GameObject>();

        // 初期設定では何も表示しない
        setUI(MenuCommon.UI.None, MenuCommon.UI2.None);

        // プレート画面のタップ時のアニメテンプレートはオフ
        plateTapAnimationTemplate.SetActive(false);

        // MenuBGのQuestBGのアルファを設定しておく
        generalofMenu.transform.Find("Menu BG/BG Camera/Anchor/BG/Quest_BG").GetComponent<UISprite>().alpha = 0.0f;
        // The quest background is both fully transparent and inactive, and the two fade flags
        // below start false, so no quest background fade is running at startup.
        generalofMenu.transform.Find("Menu BG/BG Camera/Anchor/BG/Quest_BG").gameObject.SetActive(false);
        IsQuestBGFadeIn = false;
        IsQuestBGFadeOut = false;

        // 複数ウィンドウを初期化
        simpleMemoriaDetailWindow.gameObject.SetActive(false);
        // These windows are not looked up in this method. Their fields must already hold
        // references when Awake runs, or these calls throw.
        itemGetWindow.Close();
        scripShopWindow.gameObject.SetActive(false);
        collectWindow.gameObject.SetActive(false);
        editSupportWindow.closeWindow();
        multiplayPartyDetailWindow.closeWindow();
        dailyNewsWindow.closeWindow();
        chocoboMissionWindow.closeWindow();

        // Menu_BGの背景調整
        generalofMenu.transform.Find("Menu BG/BG Camera/Anchor/BG/Menu_BGFilter_2").localScale = new Vector3(Screen.width, Screen.height, 1f);


        // メニューアイテム表示(所持上限、魔鉱石数)を更新するか
        MenuUINumUpdate = true;

        // ホワイトフェスタチェッカー初期化
        festaStartChecker = false;
        // Both festa checkers start false together with the start checker above.
        festaEndChecker = false;

        // オートスクロールオブジェクト格納
        AutoScroll_TopHigh = uiCameraObject.transform.Find("Anchor_Top/AutoScrollBoader/AutoScrollBoader_High").gameObject;
        // The four auto-scroll borders are stored as top and bottom pairs, a high and a low border
        // for each.
        AutoScroll_TopLow = uiCameraObject.transform.Find("Anchor_Top/AutoScrollBoader/AutoScrollBoader_Low").gameObject;
        AutoScroll_BottomHigh = uiCameraObject.transform.Find("Anchor_Bottom/AutoScrollBoader/AutoScrollBoader_High").gameObject;
        AutoScroll_BottomLow = uiCameraObject.transform.Find("Anchor_Bottom/AutoScrollBoader/AutoScrollBoader_Low").gameObject;

        // The web view close button, the web view BF button and the support button all start
        // hidden.
        closeWebViewCloseButton();
        closeWebViewBFButton();
        closeSupportButton();

        // UIDの初期化
        menuHeaderObject.transform.Find("UID").GetComponent<UILabel>().text = string.Empty;


        // チュートリアル中フラグを設定する
        if (MenuCommon.Tutorial2.Progress < (int)TutorialCommon.eTutorial.tutoEnd)
        {
            // Only in the tutorial branch are TutorialUtilityFlag and the stamina check flag
            // reset. After the tutorial ends, both keep their earlier values. Because the check
            // compares against the integer value of tutoEnd, every step ordered before tutoEnd
            // counts as in the tutorial.
            IsTutorial = true;
            TutorialUtilityFlag = false;
            // The stamina check flag is reset so the stamina confirmation can show again during
            // the tutorial.
            MenuCommon.staminaRatioCheckFlag = true; // スタミナ確認程度リセット
        }
        else
        {
            // チュートリアル中フラグを破棄
            IsTutorial = false;
        }


        // メンテナンスによるエクスアバトリアのオープン確認
        API_Access.InitAccess();
        // When a suspended battle is being resumed, the open check for the event area is skipped.
        // initCheckSkip is set instead, and the quest category is forced back to Normal.
        if ((!questResumeChecker && QuestResData.resumeBattle.IsPlaying) || PictResData.resumeData.IsPlaying)
        {
            // For example, if questResumeChecker is false and a battle resume is playing, the
            // condition is true: the check is skipped and exaCheckFlag keeps its earlier value. If
            // questResumeChecker is true and no picture resume is playing, the check runs.
            initCheckSkip = true;
            // エクスアバトリアからボスに挑戦して途中で投げる->キャラセレクト->もう一度メニューからエクスアバトリアに入るとバグりますのでNormalに戻す
            MenuCommon.nowQuestCategorie = MenuCommon.QuestType.Normal;
        }
        else
        {
            // exaCheckFlag and IsExabattlia are cleared before the request, so they stay false
            // until the success callback decides otherwise.
            exaCheckFlag = false;
        
            Menu_PartyScript.IsExabattlia = false;
            // A new API_Access component is added to this object on every Awake that takes this
            // branch.
            exabattliaOpenChecker = this.gameObject.AddComponent<API_Access>();
            // The open check runs asynchronously. checkExabattlia_Success or
            // checkExabattlia_Failure runs later, possibly after changeQuestCategory below has
            // already used the current category.
            exabattliaOpenChecker.StartAccess(DefineURL.EXABATTLIA_CHECK_OPEN, null, checkExabattlia_Success, checkExabattlia_Failure, false, false);
        }

        // メニュー画面のクエストカテゴリ変更
        changeQuestCategory(MenuCommon.nowQuestCategorie);

        // The Gil quest tab is shown only when MenuCommon.funcGilQuest is true.
        questTabObject.transform.Find("Gil").gameObject.SetActive(MenuCommon.funcGilQuest);

		// 初回起動時にメニュー入力が有効にならないバグへの対策
		dispMenuInputMaskAlpha();
	}


    /// <summary>メニュー画面の入り口</summary>
    public void menuStart()
    {
        // This closes the alpha input mask that the last step of Awake showed, so input stays
        // blocked between Awake and menuStart.
        closeMenuInputMaskAlpha( );

        // イベント告知を取得する(本体の切り替えと通信が済んでからUpdateで)
        announceGetFlag = true;

        ////---チュートリアルはテキスト表示タイミングを操作している為、フェードは通常処理---////
        ////BGM関連当たり判定が怪しかったので一旦スキップフラグ立ててここだけ通常のフェード入力
        if (!tutorialFadeSkil)
        {
            // The fade-in runs unless tutorialFadeSkil was set before menuStart.
            Fade.fadeObject.StartFadeIn();
        }
        // The skip flag is cleared after one use, so only a single menuStart skips the fade-in.
        tutorialFadeSkil = false;

        // チュートリアルでチェックに使う変数を初期化しておく
        isTutorialFooterPartyCheck = false;
        // Both footer check flags are cleared before the switch, so at most one of them is true
        // after a tutorial step sets it.
        isTutorialFooterPlateCheck = false;

        // チュートリアルのチェック用にメニュー画面にいることを通知する
        TutorialCommon.Create( TutorialCommon.eTutoType.menu );
        // IsTutorial was fixed in Awake from the tutorial progress, so this branch follows that
        // earlier check.
        if (IsTutorial)
        {
            // A progress value with no matching case opens no body screen. Only the cursor is
            // hidden.
            switch ((TutorialCommon.eTutorial)MenuCommon.Tutorial2.Progress)
            {
                // キャラクター選択
                case TutorialCommon.eTutorial.charaSelect:
                    // The tutorial steps that open a body screen first show the footer input mask,
                    // so footer taps are blocked while the screen loads.
                    dispFooterInputMask( );
                    changeBodyMenu("TitleDesignation", TitleDesignation.TitleDesignationObject, "settingTitle" ,null, true, true);
                    break;

                    // クエスト出撃
                case TutorialCommon.eTutorial.stageSelect1:
                case TutorialCommon.eTutorial.quest1:
                    // The footer is masked here, as in the other quest-map steps.
                    dispFooterInputMask( );
                    // Both stage select and quest 1 are normalised to quest1, so resuming at the
                    // stage select continues the same step.
                    MenuCommon.Tutorial2.Progress = (int)TutorialCommon.eTutorial.quest1;
                    // IsQuestSelect is cleared before the quest screen opens, and every branch
                    // that opens Menu_Quest in this document does the same.
                    Menu_QuestScript.IsQuestSelect = false;
                    changeBodyMenu( "Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem" ,null, true, true );
                    break;

                    // パーティ編成
                case TutorialCommon.eTutorial.partyCustom:
                case TutorialCommon.eTutorial.quest2:
                    dispFooterInputMask( );
                    Menu_QuestScript.IsQuestSelect = false;
                    changeBodyMenu( "Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem" ,null, true, true);
                    break;

                    // アビリティカスタム
                case TutorialCommon.eTutorial.abilityCustom:
                    dispFooterInputMask( );
                    Menu_QuestScript.IsQuestSelect = false;
                    changeBodyMenu( "Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem" ,null, true, true);
                    // Only the ability custom, plate and end message steps call SetStart with the
                    // current progress. The other steps do not call it here.
                    TutorialCommon.SetStart( (int)MenuCommon.Tutorial2.Progress );
                    // This enables the party footer item for this step, and
                    // isTutorialFooterPartyCheck marks that a tap on it is expected.
                    footerItemSetEnable( MenuCommon.MenuType.Party, true );
                    // This is the only tutorial step here that unmasks a footer item for the party
                    // menu.
                    isTutorialFooterPartyCheck = true;
                    TutorialCommon.SetCursorActive(false);
                    break;
                    // 援護申請先検索
                    // ボス撃破を繰り返さないとこないと判明
                case TutorialCommon.eTutorial.quest5:
                    // TutorialUtilityFlag is set only at this step. Awake cleared it when the
                    // tutorial was active.
                    TutorialUtilityFlag = true;
                    dispFooterInputMask();
                    Menu_QuestScript.IsQuestSelect = false;
                    changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem", null, true, true);
                    break;

                // The guest select step opens the same quest map as the earlier quest steps.
                case TutorialCommon.eTutorial.guestSelect:
                    dispFooterInputMask();
                    Menu_QuestScript.IsQuestSelect = false;
                    changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem", null, true, true);
                    break;

                    // 強化
                case TutorialCommon.eTutorial.plate:
                    dispFooterInputMask( );
                    Menu_QuestScript.IsQuestSelect = false;
                    changeBodyMenu( "Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem" ,null, true, true);
                    TutorialCommon.SetStart( (int)MenuCommon.Tutorial2.Progress );
                    // This enables the plate footer item for this step, and
                    // isTutorialFooterPlateCheck marks that a tap on it is expected.
                    footerItemSetEnable( MenuCommon.MenuType.Plate, true );
                    isTutorialFooterPlateCheck = true;
                    break;

                    // 最後メッセージ
                case TutorialCommon.eTutorial.endMessage:
                    // The end message step opens no body screen and does not mask the footer. It
                    // only starts the tutorial step.
                    TutorialCommon.SetStart( (int)MenuCommon.Tutorial2.Progress );
                    break;
            }
            // フッターで操作できる段階(クエスト選択2)の場合はプッシュカーソルを消しておく
            TutorialCommon.SetCursorActive(false);
        }
        else
        {
            // 指定がなかった場合は取得した優先度に応じて別の画面を開く
            menuPriorityDispMode();
        }
    }

    /// <summary>
    /// 通常のデフォルトで開く優先順位画面の処理を行う。
    /// </summary>
    public void menuPriorityDispMode()
    {
        // パーティが組まれて無い場合。
        if (!IsTutorial && string.IsNullOrEmpty(MenuCommon.UserUnit.getParty(0).getPartySlotCharacterID(MenuCommon.UserUnit.getParty(0).LeaderIndex)))
        {
            // パーティが組まれていなかったので組ませる
            dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[101], Vector2.zero, mainMenuScriptObject, "returnToLogo", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
        }
        else if (!presetInitialized)
        {
            // プリセットの初期化を行う。
            GameObject party_switchpartyAPIObj = new GameObject("party_switchparty_apiobj");
            // The switch object calls finishPresetInitialize on this script when it completes.
            // That callback resumes the priority check, so the first screen waits for the presets
            // to be ready.
            Party_switchparty switchParty = party_switchpartyAPIObj.AddComponent<Party_switchparty>();
            // The switch uses the current party number and receives this script, which it later
            // calls back through finishPresetInitialize. A new helper object is created each time
            // this branch runs.
            switchParty.startSwitch( MenuCommon.UserUnit.CurrentPartyNo, null, true, this );
        }
        else
        {
            // ポーズデータ削除保護用
            if (!questResumeChecker && QuestResData.resumeBattle.IsPlaying)
            {
            }
            else if (PictResData.resumeData.IsPlaying)
            {
            }
            else if (Menu_CollaboRewardScript.RewardList != null)
            {
                // When the collabo reward list is set, the reward screen comes before the daily
                // bonus, the festa bonus and the notices.
                dispFooterInputMask();
                changeBodyMenu("Menu_CollaboReward", Menu_CollaboRewardScript.MenuCollaboRewardScriptObject, "dispCollaboReward", null, true, true);
            }
            else if (MenuCommon.DispDailyBonus)
            {
                // デイリー報酬を表示する。
                dispFooterInputMask();
                // The footer is masked while the daily bonus screen is shown, as it is for the
                // other bonus and notice screens.
                changeBodyMenu("Menu_DailyBonus", Menu_DailyBonusScript.MenuDailyBonusScriptObject, "dispDailyBonus", null, true, true);
            }
            else if (MenuCommon.DispFestaBonus)
            {
                // フェスタボーナスを表示する。
                dispFooterInputMask();
                // The festa bonus is checked only when no collabo reward is pending and no daily
                // bonus is due.
                changeBodyMenu("Menu_FestaBonus", Menu_FestaBonusScript.MenuFestaBonusScriptObject, "dispFestaBonus", null, true, true);
            }
            else if (!MenuCommon.DispInitInformation)
            {
                dispFooterInputMask();
                // The flag is set before the screen opens, so the notices show once. For example,
                // the first call with the flag false opens Menu_Others, and the next call skips to
                // the event destinations.
                MenuCommon.DispInitInformation = true;
                // Setting this flag makes the stamina confirmation window show once after the
                // notices.
                MenuCommon.staminaRatioCheckFlag = true; //スタミナ確認ウィンドウの1回表示に対して
                // Unlike the other branches, this one passes true as the fourth argument to
                // changeBodyMenu.
                changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setOtherInformation", true, true, true);
            }
            else
            {
                // Only this final branch unmasks the footer, so the footer is usable on the event
                // and quest screens but not on the bonus and notice screens.
                closeFooterInputMask();

                // The event destinations are checked in this order: the Exabattlia area first,
                // then the endless tower, then the boat quest, and the normal quest map last. Only
                // the first matching flag is used.
                if (MenuCommon.isGotoExabattlia)
                {
                    // エクスアバトリア挑戦画面へ遷移
                    ExaTopSkipFlag = true;
                    // ExaTopSkipFlag is set before the Exabattlia screen opens, and true is passed
                    // as its parameter.
                    changeBodyMenu("Menu_ExaBattlia", Menu_ExaBattlia.GobjMyself, "TopPanelActive", true, true, true);
                }
                else if (MenuCommon.isGotoEndless)
                {
                    // 無限の尖塔へ移動。
                    changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startEntrance", null, true, true);
                }
                else if (Quest_clear.isYakata)
                {
                    // 屋形船クエストへ移動。
                    Menu_Yakata.IsQuestSelect = false;
                    // IsQuestSelect on Menu_Yakata is cleared before its screen opens, as is done
                    // for Menu_QuestScript.
                    changeBodyMenu("Menu_Yakata", Menu_Yakata.MenuQuestScriptObject, "startCheck", null, true, true);
                }
                else
                {
                    Menu_QuestScript.IsQuestSelect = false;
                    // Setting this flag makes the stamina confirmation window show once when the
                    // normal quest map opens.
                    MenuCommon.staminaRatioCheckFlag = true; //スタミナ確認ウィンドウの1回表示に対して
                    // This is the fallback when no flag is set: the normal quest map.
                    changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem", null, true, true);
                }
            }
        }
    }

    /// <summary>
    /// プリセットの初期化完了。
    /// </summary>
    public void finishPresetInitialize()
    {
        // The flag is set before entering again, so menuPriorityDispMode skips the preset branch
        // this time and does not start another switch.
        presetInitialized = true;
        // With the presets ready, this goes on to choose the first screen using the same priority
        // order as before.
        menuPriorityDispMode();
    }
}
