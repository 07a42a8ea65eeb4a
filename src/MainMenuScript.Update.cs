/*
 * Runs once per frame for the main menu, and does nothing until exaCheckFlag or initCheckSkip is
 * set. It starts the event-announcement fetch and later the announcement itself, and it finishes
 * the quest background once its atlas is ready. It handles, at most once, resuming an interrupted
 * battle or returning to the picture puzzle, and it refreshes the countdown in the Pictlogica
 * detail window. It also shows the tutorial footer cursors and routes the Escape key to whichever
 * screen or popup should react. escapeSkip is cleared each frame; the detail window and some
 * Escape branches set it, and it stops the general Escape handling for the rest of that frame.
 */
using System;
using UnityEngine;

public partial class MainMenuScript : MonoBehaviour
{
    private void Update()
    {
        // With both flags false the whole update is skipped, so none of the checks below run
        // before initialisation.
        if( !exaCheckFlag && !initCheckSkip )
            return;

        // イベント告知を取得し、届いたら始める
        if( announceGetFlag && !bodySceneChangeFlag && !API_Access.AccessSemaphore )
        {
            // The request flag is cleared before the fetch so it is sent only once, and only while
            // no API access or scene change is in progress; announceChecking then marks the wait
            // for the result.
            announceGetFlag = false;
            announceChecking = true;
            announceObject.GetEventAnnounce();
        }
        else if( announceChecking && !EventAnnounce.announceChecking )
        {
            // As an else-if of the start branch this runs no earlier than the next frame, once
            // EventAnnounce.announceChecking has dropped to false.
            announceChecking = false;
            announceObject.StartEventAnnounce();
        }

        // 非同期で利用する背景を読み込んでいるか？
        if( isBgLoading )
        {
            // 統一アトラスを取得
            UIAtlas tempAtlas = QuestBgLoader.GetAtlas();
            // A null atlas means it is not loaded yet; isBgLoading stays true, so this check
            // repeats every frame until it arrives.
            if( tempAtlas != null )
            {
                GameObject bgObj     = generalofMenu.transform.Find( "Menu Quest BG/BG Camera/Anchor/BG/Quest_BG" ).gameObject;
                UISprite   bgSprite  = bgObj.GetComponent<UISprite>();

                GameObject maskObj   = generalofMenu.transform.Find( "Menu Quest BG/BG Camera/Anchor/BG/QuestBgFilter" ).gameObject;
                UISprite   maskSprite= maskObj.GetComponent<UISprite>();

                // 統一アトラスを割り当て
                bgSprite.atlas      = tempAtlas;
                // The id is padded to at least three digits, e.g. bgLoadId 7 gives "Bat_Bg_007"
                // and 123 gives "Bat_Bg_123".
                bgSprite.spriteName =  string.Format( "Bat_Bg_{0:000}", bgLoadId );

                // 割り当てたスプライトに問題がないか？
                if(  bgSprite.isValid )
                {
                    // 表示中の場合は何もしない
                    if( bgSprite.alpha < 1.0f )
                    {
                        // BGとフィルターを表示状態にする
                        bgObj.SetActive(   true );
                        // Both objects are activated so the tweens below can show them.
                        maskObj.SetActive( true );

                        // 透明にする
                        bgSprite.alpha   = 0.0f;
                        // Both objects start fully transparent so the 0.5 second tweens fade them
                        // in from alpha 0 to 1.
                        maskSprite.alpha = 0.0f;

                        // BGをフェードインさせる
                        TweenAlpha tweenBGObj   = TweenAlpha.Begin( bgObj,   0.5f, 1.0f );
                        // Only the background tween reports completion: finishDispQuestBG is
                        // called by name on mainMenuScriptObject, while the filter tween fades
                        // without a callback.
                        tweenBGObj.eventReceiver = mainMenuScriptObject;
                        tweenBGObj.callWhenFinished = "finishDispQuestBG";
                        TweenAlpha.Begin( maskObj, 0.5f, 1.0f );
                    }
                }
                else
                {
                    // 割り当てたスプライトが問題ある状態のため、表示させない
                    bgObj.SetActive(   false );
                    // An invalid sprite name hides both the background and its filter; isBgLoading
                    // is still cleared below, so no retry happens.
                    maskObj.SetActive( false );
                }

                // 処理終了
                isBgLoading = false;
            }
        }

        // バトル中断データが存在するか？
        if( !questResumeChecker && QuestResData.resumeBattle.IsPlaying )
        {
            // クエストボーナスあり
            isQuestBonus = true;
            // Set at once so the resume runs only once; on later frames the else-if below checks
            // the picture puzzle resume instead.
            questResumeChecker = true;

            // クエストデータ読み出し
            QuestSave.LoadGuestData();
            // The stage is looked up only after QuestSave.LoadGuestData, using the map and quest
            // ids held by Menu_QuestScript.
            m_quest stageData = Utility.getQuestStageData(Menu_QuestScript.SelectMapID, Menu_QuestScript.SelectQuestID);

            // m_quest のクエストデータがNULLの場合
            if (stageData == null)
            {
                // 思い出しクエストのバトルデータを削除
                QuestSave.Reset();

                // パーティー設定画面に戻る
                Menu_PartyScript.ReturnFixParty();

                // タイトルへ移行
                SeqList.Title.EntryLoading();

                // クエストボーナス無し
                isQuestBonus = false;
                // Returning here skips the rest of this frame, including the Escape handling;
                // isQuestBonus is reset first so the flag set above does not remain.
                return;
            }

            // クエストの進捗状態を更新
            Menu_QuestScript.updateQuestProgress();

            // クエスト攻略情報更新
            QuestStageInitialize();

            // パーティー情報を更新
            QuestPartyUpdate( false );

            {
                // ゲストユーザーのメインウエポンを先行して取得
                if (Menu_GuestSelectScript.GuestItem.Count > 0)
                {
                    // Only the first guest item with EquipSlot 0 is used; the break stops the
                    // search there.
                    foreach (u_item data in Menu_GuestSelectScript.GuestItem)
                    {
                        if (data.EquipSlot == 0)
                        {
                            int iid = data.Iid;
                            // The item id packs kind and id in base 1000, e.g. Iid 12045 gives
                            // kind 12 and id 45; player index 4 is the same index later passed to
                            // CharacterLoader.LoadRequestAll.
                            GameResData.player[4].equipMainWeapon.id = iid % 1000;
                            GameResData.player[4].equipMainWeapon.kind = iid / 1000;
                            break;
                        }
                    }
                }
            }

            // ゲストキャラ情報読み出し
            CharacterLoader.LoadRequestAll( 4 );

            // リーダースキルの効果が発動しているかをチェック
            LeaderSkill.CheckSkillAwake( false );

            // バトルオープニングへ（中断したバトルの再開）
            GameResData.questData.isResume = true;
            // isResume is set before the opening sequence loads, so that sequence can see it is
            // continuing a saved battle.
            SeqList.Opening.EntryLoading();

            // クエストボーナス無し
            isQuestBonus = false;
        }
        else if( !pictlogicaResumeChecker )
        {
            // The flag is set whether or not resume data exists, so this check happens only once.
            pictlogicaResumeChecker = true;

            // ピクトロへの復帰処理
            if( PictResData.resumeData.IsPlaying )
            {
                // The menu is started and the alpha input mask shown before the puzzle scene is
                // deployed; setting exaCheckFlag keeps the early-return gate at the top of Update
                // open on later frames.
                menuStart();
                dispMenuInputMaskAlpha();
                exaCheckFlag = true;

                DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene( "Prs_PicrossMain" );
            }
        }
        
        //--------------------------------Detail Window--------------------------------------
        escapeSkip = false;
        // The countdown runs only on the Pictlogica menu while the first detail window is active.
        if (MenuCommon.nowMenuType == MenuCommon.MenuType.Pictlogica &&
            menuWindowDetailList[0].activeSelf )
        {
            GameObject detailWindow = menuWindowDetailList[0];
            
            // The window is put back at the origin every frame while it is shown.
            detailWindow.transform.localPosition = Vector3.zero;
            
            int platenumber = PictResData.mondaiData.listId;
            // The time when the plate is ready again is its LastPlay time plus HarvestInterval
            // seconds, with the plate found by the current listId.
            DateTime lastliketime = MenuCommon.PlateDataDict[platenumber].LastPlay;
            lastliketime = lastliketime.AddSeconds(MenuCommon.UserCore.HarvestInterval);

            // Remaining time is measured against the local clock DateTime.Now.
            TimeSpan remining = lastliketime.Subtract(DateTime.Now);
            int hours   = remining.Hours;
            int minutes = remining.Minutes;
            int seconds = remining.Seconds;
            // Once the ready time has passed the span is zero or negative, and its components
            // would be zero or below zero, so all three are set to 0, giving "00:00:00"-style text
            // and a PictRemainingTime of 0.
            if (remining.Ticks <= 0)
            {
                hours   = 0;
                minutes = 0;
                seconds = 0;
            }
            // Stored in seconds, e.g. 1 h 2 min 3 s gives 3600 + 120 + 3 = 3723.
            MenuCommon.PictRemainingTime = (hours * 60 * 60) + (minutes * 60) + seconds;
            // Window text 24 is a format string with three slots, filled with two-digit hours,
            // minutes and seconds such as "01", "02", "03".
            string windowText = string.Format(MenuCommon.WindowTextDataDict[ 24 ],
                                              hours.ToString("00"),
                                              minutes.ToString("00"),
                                              seconds.ToString("00"));

            GameObject timeTextObject = detailWindow.transform.Find( "TextTime" ).gameObject;
            timeTextObject.GetComponent<UILabel>().text = windowText;

            // Escape here closes the detail window, and escapeSkip stops the general Escape
            // handling below from acting on the same key press.
            if (Input.GetKeyDown(KeyCode.Escape) && Menu_PictScript.MenuPictScriptObject != null)
            {
                escapeSkip = true;
                Menu_PictScript.MenuPictScriptObject.GetComponent<Menu_PictScript>().closeWindow();
            }
        }
        
        // The party footer cursor appears only after the current tutorial message has ended;
        // clearing the flag makes this happen once.
        if (isTutorialFooterPartyCheck && TutorialCommon.IsMsgEnd())
        {
            isTutorialFooterPartyCheck = false;
            GameObject cursorObject = footerObject.transform.Find("FooterButton2/TutorialSelectCursor").gameObject;
            cursorObject.SetActive( true );
        }
        // Same one-time rule for the plate footer cursor.
        if (isTutorialFooterPlateCheck && TutorialCommon.IsMsgEnd())
        {
            isTutorialFooterPlateCheck = false;
            GameObject cursorObject = footerObject.transform.Find("FooterButton0/TutorialSelectCursor").gameObject;
            cursorObject.SetActive( true );
        }
        
        // Escape is handled only when it is enabled, no async change animation object exists, and
        // no API access, menu deploy or scene change is in progress.
        if( !escapeSkip &&
            EscapekeyEnabled &&
            (asyncChangeAnimationObject == null) &&
            !API_Access.AccessSemaphore &&
            !DeployMenuScript.DeployMenuLoading &&
            !bodySceneChangeFlag && Input.GetKeyDown( KeyCode.Escape ))
        {
            // First case: the back button is visible and no mask, error dialog, tutorial or popup
            // is open, including the sell window, so Escape acts as the back button.
            if (menuBackButton.activeSelf &&
                !menuInputMask.activeSelf &&
                !menuInputMaskAlpha.activeSelf &&
                !menuInputMaskAlphaOriginal.activeSelf &&
                !Utility.isDispErrorDialog() &&
                !isMenuWindowDisplay &&
                !isMailWindowDisplay &&
                !isMysticWindowDisplay &&
                !isLeaderSettingDisplay &&
                !Shop_AgeWindow.isOpenWindow() &&
                !TutorialCommon.IsActive() &&
                TutorialCommon.IsMsgEnd() &&
                !MEnu_ExaEpWindow.IsMenuOpen() &&
                !sellWindowObject.activeSelf &&
                !illustPreviewMask.activeSelf &&
                !IllustPreviewing &&
                !ItemUseWindowObject.isEnableWindow() &&
                !QuickMenuObject.gameObject.activeSelf && !HelpView.gameObject.activeSelf &&
                !GilQuestBuyWindow.gameObject.activeSelf &&
                !GilQuestInfomationManager.gameObject.activeSelf &&
                !RookieBonusConfirmWindow.gameObject.activeSelf &&
                !simpleMemoriaDetailWindow.gameObject.activeSelf &&
                !itemGetWindow.gameObject.activeSelf &&
                false == scripShopWindow.gameObject.activeSelf &&
                !collectWindow.gameObject.activeSelf &&
                false == dailyNewsWindow.gameObject.activeSelf &&
                !chocoboMissionWindow.gameObject.activeSelf
                )
            {
                pushBackButton();
            }
            else if (
                menuBackButton.activeSelf &&
                !menuInputMask.activeSelf &&
                !menuInputMaskAlpha.activeSelf &&
                !menuInputMaskAlphaOriginal.activeSelf &&
                !Utility.isDispErrorDialog() &&
                !isMenuWindowDisplay &&
                !isMailWindowDisplay &&
                !isMysticWindowDisplay &&
                !isLeaderSettingDisplay &&
                !Shop_AgeWindow.isOpenWindow() &&
                !TutorialCommon.IsActive() &&
                TutorialCommon.IsMsgEnd() &&
                !MEnu_ExaEpWindow.IsMenuOpen() &&
                sellWindowObject.activeSelf &&
                !illustPreviewMask.activeSelf &&
                !IllustPreviewing &&
                !ItemUseWindowObject.isEnableWindow() &&
                !QuickMenuObject.gameObject.activeSelf && !HelpView.gameObject.activeSelf &&
                !GilQuestBuyWindow.gameObject.activeSelf &&
                !GilQuestInfomationManager.gameObject.activeSelf &&
                !RookieBonusConfirmWindow.gameObject.activeSelf &&
                !simpleMemoriaDetailWindow.gameObject.activeSelf &&
                !itemGetWindow.gameObject.activeSelf &&
                !scripShopWindow.gameObject.activeSelf &&
                !collectWindow.gameObject.activeSelf &&
                !dailyNewsWindow.gameObject.activeSelf &&
                !chocoboMissionWindow.gameObject.activeSelf
                )
            {
                // Second case: the same conditions as above but with the sell window open, so
                // Escape cancels selling instead of going back, and the frame ends here.
                Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().selectSellCancelbutton();
                return;
            }
            else if( !menuBackButton.activeSelf && (backStateManager.Count <= 1) &&
                !menuInputMask.activeSelf &&
                !menuInputMaskAlpha.activeSelf &&
                !menuInputMaskAlphaOriginal.activeSelf &&
                     !Utility.isDispErrorDialog() &&
                     !isMenuWindowDisplay &&
                     !isMailWindowDisplay &&
                     !isMysticWindowDisplay &&
                     !isLeaderSettingDisplay &&
                     !Shop_AgeWindow.isOpenWindow() &&
                     !TutorialCommon.IsActive() &&
                     TutorialCommon.IsMsgEnd() &&
                     !MEnu_ExaEpWindow.IsMenuOpen() &&
                     !isFooterMaskDisplay &&
                     !illustPreviewMask.activeSelf &&
                     !IllustPreviewing &&
                     !ItemUseWindowObject.isEnableWindow() &&
                     !QuickMenuObject.gameObject.activeSelf && !HelpView.gameObject.activeSelf &&
                     !GilQuestBuyWindow.gameObject.activeSelf &&
                     !GilQuestInfomationManager.gameObject.activeSelf &&
                     !RookieBonusConfirmWindow.gameObject.activeSelf &&
                     !simpleMemoriaDetailWindow.gameObject.activeSelf &&
                     !itemGetWindow.gameObject.activeSelf &&
                     false == scripShopWindow.gameObject.activeSelf &&
                     !collectWindow.gameObject.activeSelf &&
                     false == dailyNewsWindow.gameObject.activeSelf &&
                     !chocoboMissionWindow.gameObject.activeSelf)
            {
                // Third case: the back button is hidden, backStateManager holds at most one state,
                // and nothing else is open, so a yes/no window with text 59 opens; choosing yes
                // calls pushReturnToTitleButton on this object.
                SoundDrv.PlaySe("se1001");
                dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[59], Vector2.zero, gameObject, "pushReturnToTitleButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
            }
            else if (closeWebViewButtonObject.activeSelf)
            {
                // The remaining branches close the first open popup in this fixed order, so only
                // one popup reacts to each press.
                escapeSkip = true;
                pushWebViewCloseButton();
            }
            else if (IllustPreviewing)
            {
                escapeSkip = true;
                closeIllustAnimation();
                // Closing the illustration preview ends the frame, which skips the rest of Update.
                return;
            }
            else if (ItemUseWindowObject.isEnableWindow())
            {
                ItemUseWindowObject.selectNo();
            }
            else if (HelpView.gameObject.activeSelf)
            {
                HelpView.pushOk();
                // Confirming the help view also ends the frame here.
                return;
            }
            else if (GilQuestBuyWindow.gameObject.activeSelf)
            {
                GilQuestBuyWindow.pushClose();
            }
            else if (GilQuestInfomationManager.gameObject.activeSelf)
            {
                GilQuestInfomationManager.closeInfo();
            }
            else if (RookieBonusConfirmWindow.gameObject.activeSelf)
            {
                RookieBonusConfirmWindow.pushNo();
            }
            else if (simpleMemoriaDetailWindow.gameObject.activeSelf)
            {
                simpleMemoriaDetailWindow.close();
            }
            else if (itemGetWindow.gameObject.activeSelf)
            {
                // Only this popup plays the se1001 sound effect before closing.
                SoundDrv.PlaySe("se1001");
                itemGetWindow.Close();
            }
            else if (scripShopWindow.gameObject.activeSelf)
            {
                scripShopWindow.selectNo();
            }
            else if (collectWindow.gameObject.activeSelf)
            {
                collectWindow.selectOk();
            }
            else if (dailyNewsWindow.gameObject.activeSelf)
            {
                dailyNewsWindow.selectOk();
            }
            else if (chocoboMissionWindow.gameObject.activeSelf)
            {
                chocoboMissionWindow.selectOk();
            }
            else if (!TutorialCommon.IsActive())
            {
                // The generic window handling runs only outside the tutorial and after its message
                // has ended.
                if (TutorialCommon.IsMsgEnd())
                {
                    if (isMenuWindowDisplay)
                    {
                        // Inside a menu window, the filter/sort window is closed first, then the
                        // item detail window, and only then the base window.
                        if (filterSortWindow.activeSelf)
                        {
                            defaultCloseFilterSortWindow();
                        }
                        else if (itemDetailWindow.activeSelf)
                        {
                            defaultCloseItemDetailWindow();
                        }
                        else
                        {
                            // menuWindowList is indexed by the window type's integer value.
                            GameObject menuWindow = menuWindowList[(int)menuWindowType];
                            switch (menuWindowType)
                            {
                                case MenuCommon.WindowType.OK:
                                    // A button press is simulated by sending the button's
                                    // configured function name to its target: an OK window gets
                                    // its OK button, a yes/no window gets No, and other types do
                                    // nothing.
                                    UIButtonMessage okButtonMessage = (UIButtonMessage)menuWindow.transform.FindChild("OKButton/Button1").GetComponent<UIButtonMessage>();
                                    okButtonMessage.target.SendMessage(okButtonMessage.functionName);
                                    break;
                                    
                                case MenuCommon.WindowType.YES_NO:
                                    UIButtonMessage noButtonMessage = (UIButtonMessage)menuWindow.transform.FindChild("NoButton/Button2").GetComponent<UIButtonMessage>();
                                    noButtonMessage.target.SendMessage(noButtonMessage.functionName);
                                    break;
                            }
                        }
                    }
                    else if (isMysticWindowDisplay)
                    {
                        // Escape closes the mystic detail window only while it is active, and also
                        // hides TapDetailObject.
                        if (mysticDetailWindow.active)
                        {
                            defaultCloseMysticDetailWindow();
                            TapDetailObject.SetActive( false );
                        }
                    }
                    else if (isLeaderSettingDisplay)
                    {
                        if (leaderSettingWindow.active)
                        {
                        // The leader setting window is closed only while it is active.
                        defaultCloseLeaderSettingWindow();
                        }
                    }
                    else if (QuickMenuObject.gameObject.activeSelf)
                    {
                        // With no window flag set, an open quick menu is cancelled.
                        QuickMenuObject.cancelQuickMenu();
                    }
                }
            }
        }
    }
}
