/*
 * Drives the checkpoint screen shown before entering the tower. OnStart fills the tower labels,
 * item buttons and prices from Menu_Endless static data and loads the background. When playinqData
 * exists, it shows a resumed run with items locked and no entry fee. Item taps toggle
 * Menu_Endless.itemList[i].option and record each cost in usePrice. Update totals these every
 * frame through SetAllPrice, which enables the enter button only when the total fits
 * MenuCommon.UserPoint.FriendPoint. isClick blocks repeat taps until HideWindow clears it, and
 * LateUpdate announces queued player titles one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_EndlessCheckPoint : MonoBehaviour
{
	public GameObject goDebugBtn;
	public GameObject goReturnBtn;
	public GameObject goEventInfoBtn;
	public MenuQuestPartyCharacterController party;
    public UILabel ul_side;
    public UILabel ul_block_num;
    public UIButton goEnterBtn;
    public UISprite usBG;
	public GameObject goItemDesc;
	public UILabel ulDescription;
	public GameObject[] goItem;
	public UILabel[] ulItemPrice;
	public UILabel[] ulItemName;
	public UISprite[] usEffectNum;
	public UISprite[] usItemFrame;
	public UILabel ulEnterEp;
	
	/// <summary>
	/// Sum of enterPrice and every usePrice entry; -1 until the first SetAllPrice, which
	/// Click_BattleStart treats as not ready.
	/// </summary>
	int allPrice;
	/// <summary>
	/// Cost each item currently adds, indexed like Menu_Endless.itemList; 0 means not selected.
	/// </summary>
	int[] usePrice;
	int enterPrice;
	/// <summary>
	/// Blocks jumped by the skip item (item 1): the current side's maximum block minus the current
	/// block.
	/// </summary>
	int skip_block;
	
	public GameObject floorNumOmoteMax;
	public UILabel ulFloorNumOmote;
	public UILabel ulFloorNumUra;
	public UILabel ulRemTimeInfo;
	
	public GameObject goRewardBtn;
	public GameObject goNextRewardWindow;

    bool isClick = false; //二重タップガード
	/// <summary>
	/// Separate guard for the return confirmation's YES handler, because ClickReturn has already
	/// set isClick by the time that window opens.
	/// </summary>
	bool isUtilClick = false;

	void OnStart () {
        //出撃キャラ等情報保持用スクリプトは必要処理後破棄する
        GameObject.Destroy(ShopScript.goMySelf);
		
		allPrice = -1;

        isClick = false;
        isUtilClick = false;
        goEnterBtn.isEnabled = false;  //出撃キャラ情報取得まで出撃ボタンを表示しない

        //---塔情報 start---//

        if (Menu_Endless.stage_side == 2) {
        }
        else {
            string stage_no = (Menu_Endless.statusData.n_side == 0) ? "蜃気楼の塔 昼" : "蜃気楼の塔 夜";
            ul_side.text = stage_no;
            // The floor shown is block*10 + floor + 1, e.g. n_block 3 and n_floor 4 give "35 階".
            ul_block_num.text = (Menu_Endless.statusData.n_block * 10 + Menu_Endless.statusData.n_floor + 1) + " 階";
            Menu_Endless.stage_side = (Menu_Endless.statusData.n_side == 0) ? 0 : 1;
        }
        //---塔情報 end---//

        goEventInfoBtn.SetActive(true);

        ulRemTimeInfo.text = Menu_Endless.mainData.remtimeText;

        //---アイテム選択部分---//
        usePrice = new int[Menu_Endless.itemList.Count];
        // goItem, ulItemPrice, ulItemName, usEffectNum and usItemFrame are indexed by the same i,
        // so each needs at least as many elements as itemList.
        int i = 0;
        int itemCnt = 0;
        foreach (Menu_Endless.Item item in Menu_Endless.itemList) {
            item.option = -1;
            usePrice[i] = 0;
            ButtonSetEnable(goItem[i],true);
            SetPrice(i,item.price);
            ulItemName[i].text = item.name;
            usItemFrame[i].spriteName = "Menu_FooterBtn";
            usEffectNum[i].gameObject.SetActive(false);
			// Counts valid items for the centred layout further down.
			if(item.valid) itemCnt++;
            i++;
        }
		
		//---背景読み込み---//
        usBG.gameObject.SetActive(false);
        // The background loads asynchronously; LoadBG polls for the atlas and keeps usBG hidden
        // until it arrives.
        QuestBgLoader.BgLoad(Menu_Endless.cpBgId);
        StartCoroutine ("LoadBG");
		
		//---スキップ関連の処理---//
		skip_block = (Menu_Endless.statusData.n_side != 0) 
		? Menu_Endless.statusData.m_block_ura - Menu_Endless.statusData.n_block
		: Menu_Endless.statusData.m_block_omote - Menu_Endless.statusData.n_block;
        // With no blocks to skip, item 1 shows 0eP and is disabled. Otherwise its price is charged
        // per block: price 50 with m_block_omote 5 and n_block 2 gives 3 blocks and 150eP.
        // usePrice[1] stays 0 until the item is selected.
        if (skip_block <= 0)
        {
            SetPrice(1, 0);
            ButtonSetEnable(goItem[1], false);
        }
        else
        {
            SetPrice(1, Menu_Endless.itemList[1].price * skip_block);
            ButtonSetEnable(goItem[1], true);
        }
		// Disables item 0 and re-enables it only when statusData.avoid_open is set (the non-skip
		// case).
		avoidButtonOnOff(false,true);
		
		//---入場料---//
		enterPrice = Menu_Endless.entryEp;

        //---チェックポイント情報取得---//

        if (Menu_Endless.playinqData != null)
        {
            string stage_no = (Menu_Endless.playinqData.n_side == 0) ? "蜃気楼の塔 昼" : "蜃気楼の塔 夜";
            ul_side.text = stage_no;
            ul_block_num.text = (Menu_Endless.playinqData.n_block * 10 + Menu_Endless.playinqData.n_floor + 1) + " 階";
            // A resumed run charges no entry fee; its earlier item choices from useitemList are
            // only displayed, and every item button is disabled below.
            enterPrice = 0;

            //---アイテム選択部分---//
            if (Menu_Endless.useitemList != null)
            {
                foreach (Menu_Endless.UseItem item in Menu_Endless.useitemList)
                {
                    if (item.opt != -1)
                    {
                        // Only item 2 has a level count, shown as a Menu_SellNum_ sprite suffixed
                        // with opt; here the arrays are indexed by the item's id.
                        if (item.id == 2)
                        {
                            usEffectNum[item.id].gameObject.SetActive(true);
                            usEffectNum[item.id].spriteName = "Menu_SellNum_" + item.opt;
                        }
                        usItemFrame[item.id].spriteName = "Menu_PlateBtn_2";
                    }
                }
            }

            foreach (GameObject go in goItem)
            {
                ButtonSetEnable(go,false);
            }
			
			goReturnBtn.SetActive(true);
        }
        else
        {
			goReturnBtn.SetActive(true);
        }

        goItemDesc.SetActive(false);
		
		//---塔情報表示(最大階数)---//
		ulFloorNumOmote.gameObject.SetActive(true);
		ulFloorNumUra.gameObject.SetActive(true);
		// Maximum floors are block*10 + floor with no +1, e.g. m_block_omote 4 and m_floor_omote 7
		// give 47.
		ulFloorNumOmote.text = (Menu_Endless.statusData.m_block_omote*10 + Menu_Endless.statusData.m_floor_omote).ToString();
		ulFloorNumUra.text = (Menu_Endless.statusData.m_block_ura*10 + Menu_Endless.statusData.m_floor_ura).ToString();
        // Until side_open is set, only the first side's maximum is shown, together with
        // floorNumOmoteMax; once it is set, only the second side's label is shown.
        if (!Menu_Endless.statusData.side_open)
        {

            floorNumOmoteMax.SetActive(true);
            ulFloorNumOmote.gameObject.SetActive(true);
            ulFloorNumUra.gameObject.SetActive(false);
        }
        else
        {
			floorNumOmoteMax.SetActive(false);
			ulFloorNumOmote.gameObject.SetActive(false);
			ulFloorNumUra.gameObject.SetActive(true);
        }

		//---各アイテムの有効無効表示切り替え---//
		i = 0;
        foreach (Menu_Endless.Item item in Menu_Endless.itemList) {
			// Invalid items are hidden; only active ones are positioned below.
			goItem[i].SetActive(item.valid);
			i++;
        }

		//---アイテム選択の配置---//
		if(itemCnt > 0){
			int j = 0;
			// Active items are centred on x 0 with 160 spacing: with 3 items the start is -160,
			// giving -160, 0 and 160.
			float item_pos_x = -80.0f * (itemCnt - 1);
			float ofs_x = 160.0f;
			
			for(i = 0;i < Menu_Endless.itemList.Count;i++){
				if(goItem[i].activeSelf){
					Utility.Log("item obj x = " + item_pos_x);
					goItem[i].transform.localPosition = new Vector3(item_pos_x,-160.0f,-10);
					item_pos_x += ofs_x;
					j++;
				}
			}
		}
		
        // Computes the first total, so allPrice leaves -1 before any frame has run.
        SetAllPrice();

        // 報酬追加ボタンで項目が無い場合は表示しない
		goRewardBtn.SetActive(false);
		goNextRewardWindow.SetActive(false);
		// The reward button appears only when notAchievedList has entries and isNextRewardAtSkip
		// is off; with that flag on, ClickItem_1 shows it once the skip item is chosen.
		if (Menu_Endless.notAchievedList.Count > 0) {
			if(!Menu_Endless.isNextRewardAtSkip){
				goRewardBtn.SetActive(true);
			}
			if(Menu_Endless.isNextRewardOpen){
				StartCoroutine("waitNextRewardOpen");
			}
		}

		
        //　デバック用
        goDebugBtn.SetActive(false);
	}
	
	/// <summary>
	/// Waits 30 frames before opening and filling the next-reward window.
	/// </summary>
	IEnumerator waitNextRewardOpen()
	{
		int i = 30;
		while(i > 0){
			--i;
			yield return 0;
		}
        goNextRewardWindow.SetActive(true);
        goNextRewardWindow.GetComponent<Menu_EndlessNextRewardItemWindow>().setData();
		yield break;
	}

    void Update()
    {
        if (! party.IsWait())
        {
            party.SetAll();
        }
        // Recomputed every frame, so the enter button follows both item selections and changes in
        // FriendPoint.
        SetAllPrice();
    }

    IEnumerator LoadBG()
    {
        UIAtlas atlas;
        do
        {
            atlas = QuestBgLoader.GetAtlas();
            // Yields one frame between polls and keeps polling until QuestBgLoader.GetAtlas
            // returns an atlas.
            yield return 0;
        }
        while (atlas == null);

        usBG.gameObject.SetActive(true);
        usBG.atlas = atlas;

        // The background ID is formatted to three digits, e.g. cpBgId 7 gives Bat_Bg_007.
        usBG.spriteName = "Bat_Bg_" + Menu_Endless.cpBgId.ToString("000");
        yield break;
    }
	
	//---Click Function---//
	void ClickWebInfo()
	{
        if (CharacterLoader.IsLoading()) return;

		JalvodexUtility.PlaySE_OK();
		OpenWeb();
	}
	
	void OpenWeb()
	{
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		// stage_side 0 opens the first info page; any other value opens the second.
		if( Menu_Endless.stage_side == 0) {
		    MainMenuScript.setActiveWebView(true, DefineURL.EndlessInfoA, false);
        } else {
		    MainMenuScript.setActiveWebView(true, DefineURL.EndlessInfoB, false);
        }
	}
	
	void ClickRanking()
	{
        if (isClick) return;
        isClick = true;

        JalvodexUtility.PlaySE_OK();

        // ランキング画面に遷移
		MainMenuScript.changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startRankingList", null, false, true);
	}
	
	void Click_BattleStart()
	{
		// Entry needs a computed total no larger than the user's FriendPoint, the same test
		// SetAllPrice applies to the button.
		if(allPrice == -1) return;
		if(allPrice > MenuCommon.UserPoint.FriendPoint ) return; // 必要eP足りない
        if (isClick) return;
        isClick = true;

        JalvodexUtility.PlaySE_OK();

        if (Menu_Endless.stage_side == 2) {
            // 初期表示無し
        }
        else {
		    // Passes this object and HideWindow by name to Menu_Endless.setCustomFuncStatus before
		    // sending startBlockStartData; HideWindow is what clears isClick.
		    Menu_Endless.setCustomFuncStatus(this.gameObject, "HideWindow");
		    Menu_Endless.GoMyself.SendMessage ("startBlockStartData");
        }

        //リーダースキル覚醒
        LeaderSkill.CheckSkillAwake(false);
	}

    void Click_Debug()
	{
	}

    /// <summary>
    /// Clears both tap guards, closes the utility window and removes the input mask; returnNo calls
    /// it directly.
    /// </summary>
    void HideWindow()
	{
        isClick = false;
		isUtilClick = false;
		Utility.HideUtilityWindow ();
		MainMenuScript.closeMenuInputMaskAlpha();
    }

    void ClickBuyEp()
	{
        if (CharacterLoader.IsLoading()) return;

        if (MEnu_ExaEpWindow.IsOpen()) {
            return;
        }

        // isClick is only checked here; this handler does not set it.
        if (isClick) return;

		//ei表示
		JalvodexUtility.PlaySE_OK();
		MEnu_ExaEpWindow.InitEpWindow(1);
				
	}

	void ClickReturn()
	{
        if (CharacterLoader.IsLoading()) return;

        if (isClick) return;
        isClick = true;

        JalvodexUtility.PlaySE_OK();

		// Uses message tag 107 when side_open_num is 2 and 106 otherwise; item 1's price fills the
		// format placeholder.
		int tag = (Menu_Endless.statusData.side_open_num == 2) ? 107 : 106;
		Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, 
            string.Format(MenuCommon.WindowTextDataDict[tag],Menu_Endless.itemList[1].price), 
			Vector2.zero, this.gameObject, "returnOK", "はい", this.gameObject, "returnNo", "いいえ", false,"プレミアムメモリアを返喚する",true);
	}
	
	void ClickEventInfo()
	{
		if(isClick) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		
		MainMenuScript.changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startEventInfo", null, false, true);
	}
	
	void ClickReward()
	{
		JalvodexUtility.PlaySE_OK();
		
		goNextRewardWindow.SetActive(true);
		goNextRewardWindow.GetComponent<Menu_EndlessNextRewardItemWindow>().setData();
	}
	
    //-----Windows-----//
	void returnOK()
	{
		// Guarded by isUtilClick rather than isClick, because isClick is still set from
		// ClickReturn.
		if( isUtilClick ) return;
		isUtilClick = true;

		MainMenuScript.dispMenuInputMaskAlpha();
		JalvodexUtility.PlaySE_OK();
		Menu_Endless.setCustomFuncStatus(this.gameObject, "HideWindow");
		Menu_Endless.GoMyself.SendMessage ("startReturn");
	}
    void returnNo()
    {
        JalvodexUtility.PlaySE_OK();
		HideWindow();
    }
	
	//---【オプションアイテム]る関数---//
	void ClickItem_0()
	{
        if (CharacterLoader.IsLoading()) return;

        if (isClick) return;

		JalvodexUtility.PlaySE_OK();
		
		// Toggles item 0: a selected item is cleared and costs nothing, while an unselected one
		// costs its flat price and shows its description for 3 seconds.
		if(Menu_Endless.itemList[0].option != -1)
		{
			Menu_Endless.itemList[0].option = -1;
			usItemFrame[0].spriteName = "Menu_FooterBtn";
			usePrice[0] = 0;
		}
		else
		{
			Menu_Endless.itemList[0].option = 0;
			usItemFrame[0].spriteName = "Menu_PlateBtn_2";
			usePrice[0] = Menu_Endless.itemList[0].price;
			setDescription(0);
		}
	}
	
	void ClickItem_1()
	{
        if (CharacterLoader.IsLoading()) return;

        if (isClick) return;

		JalvodexUtility.PlaySE_OK();
		
		// Deselecting the skip restores the current floor label and the normal entry fee from
		// Menu_Endless.entryEp.
		if(Menu_Endless.itemList[1].option != -1)
		{
			Menu_Endless.itemList[1].option = -1;
			usItemFrame[1].spriteName = "Menu_FooterBtn";
			usePrice[1] = 0;
            ul_block_num.text = (Menu_Endless.statusData.n_block * 10 + Menu_Endless.statusData.n_floor + 1) + " 階";
			enterPrice = Menu_Endless.entryEp;
			
			//回避のアイテムを使っていた場合
			if(Menu_Endless.isNextRewardAtSkip){
				goRewardBtn.SetActive(false);
            }
            // Item 0 is re-evaluated for the non-skip case; if it stays disabled, its selection
            // and cost are cleared as well.
            if (!avoidButtonOnOff(false))
            {
                Menu_Endless.itemList[0].option = -1;
                usItemFrame[0].spriteName = "Menu_FooterBtn";
                usePrice[0] = 0;
            }

        }
		else
		{
			Menu_Endless.itemList[1].option = 0;
			usItemFrame[1].spriteName = "Menu_PlateBtn_2";
			// Cost scales with the blocks skipped, and the label moves ahead by skip_block blocks:
			// n_block 2, skip_block 3 and n_floor 0 give "51 階".
			usePrice[1] = Menu_Endless.itemList[1].price * skip_block;
			setDescription(1);
            ul_block_num.text = ((Menu_Endless.statusData.n_block + skip_block) * 10 + Menu_Endless.statusData.n_floor + 1) + " 階";

            // While skipping, the entry fee is the first epDefList entry's eP instead of entryEp.
            enterPrice = Menu_Endless.epDefList[0].eP;
			
			//回避のアイテムを自動で使う場合
            if (Menu_Endless.isNextRewardAtSkip)
            {
                goRewardBtn.SetActive(true);
				
			}
			// Item 0 is enabled in skip mode only when statusData.skip_avoid_open is set; its
			// current selection is left as it is.
			avoidButtonOnOff(true);
			
		}
		
	}
	
	void ClickItem_2()
	{
        if (CharacterLoader.IsLoading()) return;

        if (isClick) return;

		JalvodexUtility.PlaySE_OK();
		
		int opt = Menu_Endless.itemList[2].option;
		int price = Menu_Endless.itemList[2].price;
		
		if(opt == 2) opt = -1;
		else if(opt == -1) opt = 0;
		else opt ++;
		
		// Each tap cycles option -1, 0, 1, 2 and back to -1.
		Menu_Endless.itemList[2].option = opt;
		
		if(opt == -1)
		{
			SetPrice(2,price);
			usItemFrame[2].spriteName = "Menu_FooterBtn";
		}
		else
		{
			// The displayed price is price*(opt+1), e.g. price 100 at opt 1 shows 200eP; when
			// cleared, the single price shows again.
			SetPrice(2,price * (opt + 1));
			usItemFrame[2].spriteName = "Menu_PlateBtn_2";
			setDescription(2);
		}
		
		bool flag = (Menu_Endless.itemList[2].option == -1) ? false : true;
		usEffectNum[2].gameObject.SetActive(flag);
		
		if(flag){
			usEffectNum[2].spriteName = "Menu_SellNum_" + opt.ToString();
		}
			
		// Equals price*(opt+1), which is 0 when opt is -1, so an unselected item adds nothing to
		// the total.
		usePrice[2] = price + price * opt;
	}
	
	//---アイテム選択の脱着---//
    void ButtonSetEnable(GameObject go,bool enable)
    {
		// Turning off every child BoxCollider stops taps, and the 0.5 alpha dims the button to
		// show it is off.
		BoxCollider[] bco = go.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider b in bco) b.enabled = enable;
		
		float alpha = (enable) ? 1.0f : 0.5f;
		UISprite[] usp = go.GetComponentsInChildren<UISprite>();
		UILabel[] ula = go.GetComponentsInChildren<UILabel>();
		foreach(UISprite u in usp) u.alpha = alpha;
        foreach (UILabel u in ula) u.alpha = alpha;
	}
	
	void SetPrice(int i,int price)
	{
		ulItemPrice[i].text = "[ffc800]" + price.ToString() + "eP";
	}
	void SetAllPrice()
	{
		// For example, enterPrice 30 plus usePrice {0, 150, 200} gives 380; a total above
		// FriendPoint turns red and disables entry.
		allPrice = enterPrice;
		foreach(int p in usePrice) allPrice += p;
		
		if (allPrice > MenuCommon.UserPoint.FriendPoint)
		{
			ulEnterEp.text = "[ff0000]" + allPrice.ToString() + "eP";
			goEnterBtn.isEnabled = false;
		}
		else
		{
			ulEnterEp.text = "[ffffff]" + allPrice.ToString() + "eP";
			goEnterBtn.isEnabled = true;
		}
	}
	
	//---Utilityウィンドウ関連の処理---//
	void setDescription(int i)
	{
		goItemDesc.SetActive(true);
		ulDescription.text = Menu_Endless.itemList[i].description;
		
		// Cancelling first restarts the timer, so the description hides 3 seconds after the latest
		// item tap.
		CancelInvoke("hideDescription");
		Invoke("hideDescription",3f);
	}
	
	void hideDescription()
	{
		goItemDesc.SetActive(false);
	}
	
	/// <summary>
	/// Always disables item 0 first and returns true only when it re-enables it. That needs on to
	/// be true and the matching flag: skip_avoid_open when isSkip, avoid_open otherwise. An
	/// inactive item 0 is left alone and reports false.
	/// </summary>
	bool avoidButtonOnOff(bool isSkip,bool on=true)
	{
        if (!goItem[0].activeSelf) return false;

		ButtonSetEnable(goItem[0], false);
		if(!on) return false;
		
		if(isSkip){
			if(Menu_Endless.statusData.skip_avoid_open){
				ButtonSetEnable(goItem[0], true);
				return true;
			}
		}else{
			if(Menu_Endless.statusData.avoid_open){
				ButtonSetEnable(goItem[0], true);
				return true;
		    }
		}

        return false;
	}
	
	void LateUpdate()
	{
		if(!Menu_Endless.mainData.isEnd && !Menu_Endless.isFirst && !MainMenuScript.IsMenuWindowDisplay )
		{
			//リザルト待ちかつ、何のウィンドウも出てない時だけ
            if ( MenuCommon.getTitleList.Count > 0 )
            {
				// Shows at most one queued title per frame, taken from the head of getTitleList.
				// An ID missing from MasterData.PlayerTitle stays at the head and is checked again
				// on every frame.
				int tID = MenuCommon.getTitleList[0];
				if(MasterData.PlayerTitle.ContainsKey(tID)) 
				{
					m_player_title title = MasterData.PlayerTitle[tID];
					
					//Window 表示処理
					MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,
                                                  string.Format(MenuCommon.WindowTextDataDict[116],title.Name,title.getRewardName()),
                                                  Vector2.zero,
                               	null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");

                	// Removed only after its window is shown, so each title is announced once.
                	MenuCommon.getTitleList.RemoveAt(0);
					
				}
            }
		}
	}
}
