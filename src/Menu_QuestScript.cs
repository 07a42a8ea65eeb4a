/*
 * Builds the quest menu's scrolling lists: the map list for the current quest category (normal,
 * special or gil) and the quest list of one chosen map. genMapItem resets the screen and rebuilds
 * the three MapDataDict tables from master data and player progress through updateQuestProgress.
 * It then reaches setQuestInit2, either directly or, for the gil category, through a
 * Quest_getgilquest object that is handed this script. setQuestInit2's daily-mission request
 * passes five flags to a Collaboration_check object together with this script. setQuestMap lays
 * out fixed plates and one cloned row per enabled map group, each row one slot below the last, and
 * records per-group stamina ratios in questStaminaRatio; genQuestItem later reads those ratios to
 * show scaled stamina costs. Update keeps saving the scroll position under the key from scrollKey,
 * and loadScrollLater restores it when a list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Menu_QuestScript : BodyMenuBase {
	// 選択中のマップとクエスト(中断データに保存される)
	public static int SelectMapID { get; set; }
	public static int SelectQuestID { get; set; }
	/// <summary>
	/// Fills the map list for MenuCommon.nowQuestCategorie. issue_quest and first_play drive the
	/// daily plate's NEW icon and the news popup, the three yakata flags set icons on yakataPlate,
	/// and collabo_list supplies banners that only the Special category uses. The list children are
	/// expected to have been cleared beforehand, because this method only adds rows.
	/// </summary>
	public void setQuestMap(bool issue_quest, bool first_play, bool yakata_evo, bool new_yakata, bool yakata_notif, List<CollaboBannerData> collabo_list = null)
	{
		//クエスト画面に戻ってきたら、スクロールを復元したい
		saveScroll = true;
		
		// Picks the map table for the category. An unknown category logs and returns before any
		// plate is moved, so the previous layout stays on screen.
		Dictionary<int, MapData> tmp = new Dictionary<int, MapData>();
		if (MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Normal) {
			tmp = MenuCommon.MapDataDict_Normal;
		} else if (MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Special) {
			tmp = MenuCommon.MapDataDict_Special;
		} else if (MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Gil) {
			tmp = MenuCommon.MapDataDict_Gil;
		} else {
			Utility.LogError("ありえない..[" +System.Reflection.MethodBase.GetCurrentMethod().Name +"]");
			return;
		}

		// Recorded so that the scroll restore at the end of this method and scrollKey in Update
		// use the same key for this list.
		scrollSaveType = MenuCommon.nowQuestCategorie;

		// Slot index shared by every plate and row. A row at slot n sits at y = 280 - 130 * n, so
		// slot 2 is at y = 20 and slot 4 at y = -240.
		int mapNum = 0;
		
		//クエスト毎のスタミナ減少倍率をリセットする
		questStaminaRatio.Clear();
		
		//マップ表示数のカウント
		int	questNum = 0;
		
		// Remembers the key of the last enabled group with two or more players, in table
		// enumeration order. Only that group gets the multiplay plate; -1 means there is none.
		int multiQuestGroup = -1;
		// First pass: counts the enabled groups (used for the sentinel) and finds the multiplayer
		// group. Disabled groups are ignored by both passes.
		foreach(var data in tmp){
			if(data.Value.isEnableGroup()==false) continue;
			++questNum;
			
			if(data.Value.MultiPlayerNum >= 2){
				multiQuestGroup = data.Key;
			}
		}
		
		//特別クエストからのみ呼び出し可能
		if (MainMenuScript.IsTutorial == false
		&& MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Special
		&& multiQuestGroup != -1) {
			// The multiplay plate takes the next slot. Fixed plates get negative ids, while map
			// rows use their group key as id.
			Vector3 pos = MapItemBasePosition;
			multiplayPlate.transform.localPosition = new Vector3(
				pos.x,
				pos.y - MenuQuest_ItemInterval * mapNum,
				pos.z
			);
			MenuItemUtility item_utility = multiplayPlate.GetComponent<MenuItemUtility>();
			item_utility.id = -7;
			multiplayPlate.SetActive(true);
			mapNum++;

			multiplayPlate.GetComponent<MultiQuestInfo>().multiQuestGroup = multiQuestGroup;
			// The plate shows the chosen multiplayer group's name, and its banner when one is set,
			// instead of a normal row. The second pass skips that group.
			multiplayPlate.transform.Find("Place").GetComponent<UILabel>().text = tmp[multiQuestGroup].MapName;
			// A nonzero BannerID swaps in the banner atlas and a zero-padded two-digit sprite
			// name, for example BannerID 7 gives "Menu_CollaboEventQuest_07".
			if(tmp[multiQuestGroup].BannerID!=0) {
				multiplayPlate.transform.Find("Window").GetComponent<UISprite>().atlas = questBannerAtlas;
				multiplayPlate.transform.Find("Window").GetComponent<UISprite>().spriteName = string.Format("Menu_CollaboEventQuest_{0:D2}", tmp[multiQuestGroup].BannerID);
			}
		} else {
			multiplayPlate.SetActive(false);
		}
		
		// The order of these blocks fixes the order from the top: multiplay, endless, old endless,
		// exabattlia, old exabattlia, chocobo, daily, yakata, collabo banners, then the map rows.
		// A hidden plate takes no slot, so the plates below it move up.
		if (MainMenuScript.EndlessStatus == (int)Menu_EndlessController.OpenStatus.OPEN
		&& MainMenuScript.IsTutorial==false&& MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Gil ) {
			Vector3 pos = MapItemBasePosition;
			endlessPlate.transform.localPosition = new Vector3(
				pos.x,
				pos.y - MenuQuest_ItemInterval * mapNum,
				pos.z
			);
			MenuItemUtility item_utility = endlessPlate.GetComponent<MenuItemUtility>();
			item_utility.id = -5;
			endlessPlate.SetActive(true);
			mapNum++;
		} else {
			// A plate that is not shown is deactivated explicitly, because the plates are reused
			// across calls and clearList does not touch them.
			endlessPlate.SetActive(false);
		}
		
		if (MainMenuScript.BeforeEndlessEnable
		    && MainMenuScript.IsTutorial==false && MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Gil) {
			Vector3 pos = MapItemBasePosition;
			oldEndlessPlate.transform.localPosition = new Vector3(
				pos.x,
				pos.y - MenuQuest_ItemInterval * mapNum,
				pos.z
			);
			MenuItemUtility item_utility = oldEndlessPlate.GetComponent<MenuItemUtility>();
			item_utility.id = -6;
			oldEndlessPlate.SetActive(true);
			mapNum++;
		} else {
			oldEndlessPlate.SetActive(false);
		}
		
		// Exabattlia is listed in both its OPEN and its GENOCIDE state, outside the tutorial and
		// the Gil category.
		if ((MainMenuScript.ExabattliaStatus == (int)Menu_ExabattliaController.OpenStatus.OPEN || MainMenuScript.ExabattliaStatus == (int)Menu_ExabattliaController.OpenStatus.GENOCIDE) && !MainMenuScript.IsTutorial && MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Gil) {
			Vector3 pos = MapItemBasePosition;
			exabattliaPlate.transform.localPosition = new Vector3(
				pos.x,
				pos.y - MenuQuest_ItemInterval * mapNum,
				pos.z
			);
			MenuItemUtility item_utility = exabattliaPlate.GetComponent<MenuItemUtility>();
			item_utility.id = -1;
			exabattliaPlate.SetActive(true);
			mapNum++;
		} else {
			exabattliaPlate.SetActive(false);
		}
		
		if (MainMenuScript.BeforeExabattliaEnable
		    && MainMenuScript.IsTutorial==false && MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Gil) {
			Vector3 pos = MapItemBasePosition;
			oldExabattliaPlate.transform.localPosition = new Vector3(
				pos.x,
				pos.y - MenuQuest_ItemInterval * mapNum,
				pos.z
			);
			MenuItemUtility item_utility = oldExabattliaPlate.GetComponent<MenuItemUtility>();
			item_utility.id = -2;
			oldExabattliaPlate.SetActive(true);
			mapNum++;
		} else {
			oldExabattliaPlate.SetActive(false);
		}
		
		// チョコボダンジョン（開催中のとき、特別クエストに）
		if (MainMenuScript.ChocoboStatus == 1 && MainMenuScript.IsTutorial == false && MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Special) {
			// Chocobo plate: listed only in the Special category, only when ChocoboStatus is 1 and
			// the tutorial is not running.
			Vector3 pos = MapItemBasePosition;
			chocoboPlate.transform.localPosition = new Vector3(
				pos.x,
				pos.y - MenuQuest_ItemInterval * mapNum,
				pos.z
			);
			chocoboPlate.GetComponent<MenuItemUtility>().id = -9;
			chocoboPlate.SetActive(true);
			mapNum++;
		} else {
			chocoboPlate.SetActive(false);
		}
		
		//デイリークエストを常駐固定
		dailyNewsMission = false;
		// dailyNewsMission is reset just before this so that dispDailyNews only lists missions
		// when this call or setShopInitialize turns it on. The daily plate gets a slot only in
		// Normal with at least one mission.
		if (MainMenuScript.IsTutorial==false && MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Normal
		&& MenuCommon.DailyMissionData.Count > 0) {
			dailyQuestPlate.transform.localPosition = new Vector3(
				MapItemBasePosition.x,
				MapItemBasePosition.y - MenuQuest_ItemInterval * mapNum,
				MapItemBasePosition.z
			);
			dailyQuestPlate.GetComponent<MenuItemUtility>().id = -3;
			dailyQuestPlate.SetActive(true);
			mapNum++;
			
			//NEWアイコンの表示
			if (issue_quest) {
				// With first_play set, an OK window opens whose callback is setShopInitialize, and
				// the news is shown from there. Otherwise the news is shown at once.
				dailyQuestPlate.transform.Find("NEW").gameObject.SetActive(true);
				
				if (first_play) {
					MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK
					, MenuCommon.WindowTextDataDict[88],
					Vector2.zero, gameObject, "setShopInitialize", "はい", null, null, "いいえ", false,"プレミアムメモリアを返喚する");
				} else {
				
					// デイリーミッション配信画面に遷移
					dailyNewsMission = true;
					dispDailyNews();
				}
			} else {
				dailyQuestPlate.transform.Find("NEW").gameObject.SetActive(false);
				//デイリーニュースを取得
				ShopScript shop_script = ShopScript.GetInstance();
				// dailyNewsMission is still false here, so dispDailyNews collects no lines and
				// opens no window.
				dispDailyNews();
			}
			
			//デイリーミッションステータス処理
			bool clearFlag = false;
			// The Notification badge is lit if any mission is in Clear state. The loop stops at
			// the first one found.
			foreach (KeyValuePair<int, u_daily_mission> items in MenuCommon.DailyMissionData) {
				if (items.Value.State == u_daily_mission.Status.Clear) {
					clearFlag = true;
					break;
				}
			}
			
			dailyQuestPlate.transform.Find("Notification").gameObject.SetActive(clearFlag);
		} else if (MainMenuScript.IsTutorial==false) {
			//NEWアイコンの表示
			if (issue_quest) {
				// In Special and Gil the plate gets no slot, but the NEW icon and the news window
				// are still handled the same way as in Normal.
				dailyQuestPlate.transform.Find("NEW").gameObject.SetActive(true);
				
				if (first_play) {
					MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK
					, MenuCommon.WindowTextDataDict[88],
					Vector2.zero, gameObject, "setShopInitialize", "はい", null, null, "いいえ", false,"プレミアムメモリアを返喚する");
				} else {
				
					// デイリーミッション配信画面に遷移
					dailyNewsMission = true;
					dispDailyNews();
				}
			} else {
				dailyQuestPlate.transform.Find("NEW").gameObject.SetActive(false);
				//デイリーニュースを取得
				ShopScript shop_script = ShopScript.GetInstance();
				dispDailyNews();
			}
		}
		
		//エクセラ秘伝の書へのボタンを常駐固定
		if (MenuCommon.Tutorial2.Progress>= 9  
		    && MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Normal) {
			// The yakata plate appears in Normal once Tutorial2.Progress reaches 9 or more.
			yakataPlate.transform.localPosition = new Vector3(
				MapItemBasePosition.x,
				MapItemBasePosition.y - MenuQuest_ItemInterval * mapNum,
				MapItemBasePosition.z
			);
			yakataPlate.GetComponent<MenuItemUtility>().id = -4;
			// The collider is turned back on each time, because the map-row loop below may turn it
			// off at tutorial progress 6 or 9.
			yakataPlate.GetComponent<BoxCollider>().enabled = true;
			yakataPlate.SetActive(true);
			
			//【新秘伝の書、新モグ女多い】
			yakataPlate.transform.Find("NEW").gameObject.SetActive(new_yakata);
			
			//新モグが届いた時
			yakataPlate.transform.Find("NewMogIcon").gameObject.SetActive(yakata_evo);
			
			//エクセラ秘伝の書
			yakataPlate.transform.Find("Notification").gameObject.SetActive(yakata_notif);
			
			// The mission button sprite is chosen by Menu_YakataQuest.IsYakataBouken: variant 1
			// when it is set, variant 0 otherwise.
			if(Menu_YakataQuest.IsYakataBouken)
			{
				yakataPlate.transform.Find("YakataMissionPlate").GetComponent<UISprite>().spriteName 
					= "Menu_BeginnerMissionBtn_1";
			}
			else
			{
				yakataPlate.transform.Find("YakataMissionPlate").GetComponent<UISprite>().spriteName 
					= "Menu_BeginnerMissionBtn_0";
			}
			
			mapNum++;
		}
		
		// One cloned banner per collabo entry, Special only. Each takes a slot above the map rows
		// and is named "collabo" plus its CollaboID.
		if (collabo_list != null && MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Special) {
			foreach(CollaboBannerData data in collabo_list ) {
				GameObject collaboItem = GameObject.Instantiate(CollaborationItemTemplate) as GameObject;
				collaboItem.SetActive(true);
				collaboItem.transform.parent = itemListObject.transform;
				collaboItem.name = "collabo" + data.CollaboID;
				Vector3 posi = MapItemBasePosition;
				collaboItem.transform.localPosition = new Vector3(posi.x, posi.y - MenuQuest_ItemInterval * mapNum, posi.z);
				collaboItem.transform.localScale = CollaborationItemTemplate.transform.localScale;
				UISprite sp = collaboItem.transform.GetComponent<UISprite>();
				sp.atlas = data.Atlas;
				sp.spriteName = data.SprName;
				collaboItem.transform.GetComponent<CollaboBanner>().collaboID = data.CollaboID;
	            mapNum += 1;
			}
		}
		
		//センチネル
		if (questNum > 0) {
			// Sentinel clone placed at slot questNum. questNum counts enabled groups only, not the
			// plates above, so 4 groups put it at y = -240 wherever the last row ends up.
			GameObject questItem = (GameObject)Instantiate(listItemSentinel);
			questItem.SetActive(true);
			questItem.transform.parent = itemListObject.transform;
			questItem.name = "sentinel";
			Vector3	pos = MapItemBasePosition;
			questItem.transform.localPosition = new Vector3(pos.x, pos.y - MenuQuest_ItemInterval * questNum, pos.z);
			questItem.transform.localScale = new Vector3(1, 1, 1);
		}
		
		// Second pass, in reverse table enumeration order. Disabled groups and multiplayer groups
		// (more than one player, the same test as >= 2 above) get no row. Every group that gets a
		// row advances mapNum at the bottom of the loop.
		foreach(var data in tmp.Reverse()){
			if(data.Value.isEnableGroup()==false) continue;
			
			if(data.Value.MultiPlayerNum > 1) continue;
			
			// Normal and Special share the mapItemTemplate layout. Gil rows use gilMapItemTemplate
			// and skip the tutorial, rank-scan and start-lock handling.
			if(MenuCommon.nowQuestCategorie != MenuCommon.QuestType.Gil){
				GameObject questItem = (GameObject)Instantiate(mapItemTemplate);
				questItem.SetActive(true);
				questItem.transform.parent = itemListObject.transform;
				// Rows are named by slot, for example "MapItem5", not by group.
				questItem.name = "MapItem" + mapNum;
				Vector3	pos = MapItemBasePosition;
				questItem.transform.localPosition = new Vector3(pos.x, pos.y - MenuQuest_ItemInterval * mapNum, pos.z);
				questItem.transform.localScale = mapItemTemplate.transform.localScale;
				MenuItemUtility item_utility = questItem.GetComponent<MenuItemUtility>();
				item_utility.id = data.Key;
				AutoScaleLabel label = ((GameObject)questItem.transform.Find("Place").gameObject).GetComponent<AutoScaleLabel>();
				label.setString(data.Value.MapName);
				questItem.transform.Find("NEW").gameObject.SetActive(data.Value.IsNew);
				questItem.transform.Find("Menu_Clear").gameObject.SetActive(data.Value.IsClear);
				
				//【ミッションオールクリア】
				if (data.Value.AllMissionComplete) {
					// When every mission is complete the clear mark switches to the all-clear
					// sprite and the reward icon is hidden. Special rows also hide the reward
					// icon, and all other rows show it.
					questItem.transform.Find("Menu_Clear").GetComponent<UISprite>().spriteName = "Menu_ClearAll";
					questItem.transform.Find("RewardIcon").gameObject.SetActive(false);
				} else if (MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Special) {
					questItem.transform.Find("RewardIcon").gameObject.SetActive(false);
				} else {
					questItem.transform.Find("RewardIcon").gameObject.SetActive(true);
				}
				
				if (MainMenuScript.IsTutorial == false) {
					// -1 means the group is not a daily-mission target. Otherwise the icon sprite
					// number is index + 1, so index 0 gives "Menu_DailyMissionIcon_1".
					int index = MenuCommon.checkDailyMissionTarget(data.Key);
					if (index != -1) {
						questItem.transform.Find("DailyMissionIcon").gameObject.SetActive(true);
						questItem.transform.Find("DailyMissionIcon").GetComponent<UISprite>().spriteName
							 = string.Format("Menu_DailyMissionIcon_{0}", index+1);
					}
				}
				
				//スペシャルの背景修正
				if (MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Special) {
					// A Special row with a CollaboID takes the QuestBannerName of the first
					// collabo_list entry with the same id. With no list or no match it falls back
					// to the plain plate sprite.
					if (data.Value.CollaboID != 0) {
						if (collabo_list != null) {
							CollaboBannerData collaboData = null;
							foreach(CollaboBannerData w in  collabo_list ) {
								if (w.CollaboID == data.Value.CollaboID) {
									collaboData = w;
									break;
								}
							}
							
							if (collaboData != null) {
								questItem.transform.FindChild("Window").GetComponent<UISprite>().atlas  = collaboData.Atlas;
								questItem.transform.FindChild("Window").GetComponent<UISprite>().spriteName = collaboData.QuestBannerName;
							} else {
								questItem.transform.FindChild("Window").GetComponent<UISprite>().spriteName = "Menu_PlateButton_2";
							}
						} else {
							questItem.transform.FindChild("Window").GetComponent<UISprite>().spriteName = "Menu_PlateButton_2";
						}
					} else {
						questItem.transform.FindChild("Window").GetComponent<UISprite>().spriteName = "Menu_PlateButton_2";
					}
				}
				
				// Applied after the Special background, so a BannerID overrides any collabo banner
				// or plain plate set above.
				if(data.Value.BannerID!=0) {
					questItem.transform.FindChild("Window").GetComponent<UISprite>().atlas = questBannerAtlas;
					questItem.transform.FindChild("Window").GetComponent<UISprite>().spriteName = string.Format("Menu_CollaboEventQuest_{0:D2}", data.Value.BannerID);
				}
				
			#region Opinion
				// groupID keys the event lookup and the stamina ratio. The tutorial group is
				// remapped to Define.NEW_TUTORIAL_GID for both, while the row's MenuItemUtility id
				// keeps data.Key.
				int groupID = data.Key;
				
				if (groupID == (int)CommonQuestType.TUTORIAL ) {
					groupID = Define.NEW_TUTORIAL_GID;
				}
				
				bool optionFlag = false;
				//クエスト毎のスタミナ減少倍率をリセットする
				questStaminaRatio.Add(groupID, 1.0m);
				// Every row starts at a ratio of 1.0. Dictionary.Add throws on a key already
				// present, so group ids must not repeat within one call; the Clear at the top of
				// the method is what allows the method to run again.
				EventNewsString eventNews = ((EventNewsString)questItem.transform.Find("OptionInfomation").gameObject.GetComponent<EventNewsString>());
				
				// Once an entry with Info text has been seen, the generated multiplier lines are
				// left out for that entry and for all later entries of the group. Lines already
				// added by earlier entries stay.
				bool questInfomationFlag = false;
				// Entries whose GroupID is null or belongs to another group are skipped. Several
				// entries may match one group, and each adds its own lines.
				foreach (m_exclusive m in MasterData.ExclusiveEventData) {
					if (m.GroupID == null) continue;
					if (m.GroupID != groupID) continue;
					
					// Free text from master data is shown as it stands and turns the option window
					// on.
					if (!string.IsNullOrEmpty(m.Info)) {
						optionFlag = true;
						eventNews.StringList.Add(m.Info);
						questInfomationFlag = true;
					}
					
					if (m.Stamina != null) {
						optionFlag = true;
						//スタミナ減少
						questStaminaRatio[(int)m.GroupID] = (decimal)m.Stamina;
		
						// Any non-null multiplier shows both the option text and its window.
						questItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						questItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							// Rank wording: both bounds give a range, a lower bound alone gives
							// "rank N or above", an upper bound alone gives "rank N or below", and
							// no bounds give the plain line. The stamina value is ratio × 100
							// truncated, so 0.5 shows 50.
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 スタミナ消費{2}％！", m.LowerRank, m.UpperRank, (int)(questStaminaRatio[groupID] * 100)));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 スタミナ消費{1}％！", m.LowerRank, (int)(questStaminaRatio[groupID] * 100)));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 スタミナ消費{1}％！", m.UpperRank, (int)(questStaminaRatio[groupID] * 100)));
								}
							} else {
								eventNews.StringList.Add(string.Format("スタミナ消費{0}％！", (int)(questStaminaRatio[groupID] * 100)));
							}
						}
					}
					
					// The drop, exp, gil, element and eP blocks follow the same rank wording as
					// stamina. Their multiplier is printed through its default ToString, not as a
					// percentage.
					if (m.ItemDrop != null) {
						optionFlag = true;
						//ドロップ倍率
		
						questItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						questItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 ドロップ率{2}倍！", m.LowerRank, m.UpperRank, m.ItemDrop));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 ドロップ率{1}倍！", m.LowerRank, m.ItemDrop));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 ドロップ率{1}倍！", m.UpperRank, m.ItemDrop));
								}
							} else {
								eventNews.StringList.Add(string.Format("ドロップ率{0}倍！", m.ItemDrop));
							}
						}
					}
					
					// The exp multiplier uses the same pattern. It does not change
					// questStaminaRatio; only Stamina does.
					if (m.Exp != null) {
						optionFlag = true;
						//経験値倍率
		
						questItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						questItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 経験値{2}倍！", m.LowerRank, m.UpperRank, m.Exp));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 経験値{1}倍！", m.LowerRank, m.Exp));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 経験値{1}倍！", m.UpperRank, m.Exp));
								}
							} else {
								eventNews.StringList.Add(string.Format("経験値{0}倍！", m.Exp));
							}
						}
					}
					
					if (m.Gil != null) {
						optionFlag = true;
						//ギル倍率
		
						questItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						questItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 ギル{2}倍！", m.LowerRank, m.UpperRank, m.Gil));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 ギル{1}倍！", m.LowerRank, m.Gil));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 ギル{1}倍！", m.UpperRank, m.Gil));
								}
							} else {
								eventNews.StringList.Add(string.Format("ギル{0}倍！", m.Gil));
							}
						}
					}
					
					if (m.Element != null) {
						optionFlag = true;
						//元素倍率
		
						questItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						questItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 元素{2}倍！", m.LowerRank, m.UpperRank, m.Element));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 元素{1}倍！", m.LowerRank, m.Element));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 元素{1}倍！", m.UpperRank, m.Element));
								}
							} else {
								eventNews.StringList.Add(string.Format("元素{0}倍！", m.Element));
							}
						}
					}
					
					// The eP multiplier uses the same pattern. It is the last option field checked
					// for each matching entry.
					if (m.Ep !=  null) {
						optionFlag = true;
						//eP倍率
		
						questItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						questItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 eP{2}倍！", m.LowerRank, m.UpperRank, m.Ep));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 eP{1}倍！", m.LowerRank, m.Ep));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 eP{1}倍！", m.UpperRank, m.Ep));
								}
							} else {
								eventNews.StringList.Add(string.Format("eP{0}倍！", m.Ep));
							}
						}
					}
				}
				
				// The level-1 stage supplies the time limits for the whole row, so every map is
				// expected to have a level-1 entry in QuestList.
				QuestStageData stageData = data.Value.QuestList[1];
				
				//ボーナス終了日
				if (stageData.BoostedEnd != null){
					// The bonus end time is shown only if some option line made optionFlag true.
					if (optionFlag) {
						TimeSpan difference = ((DateTime)stageData.BoostedEnd) - DateTime.Now;
						string timeString = string.Empty;
						// Remaining time is shown in the largest nonzero unit, with TimeSpan parts
						// truncated: 1 day 5 h gives days = 1, and 3 h 20 m gives hours = 3. If
						// all three tests fail, an empty string is still added.
						if(difference.Days > 0){
							timeString = string.Format("ボーナス終了まで のこり{0}日", difference.Days);
						}else if(difference.Hours > 0){
							timeString = string.Format("ボーナス終了まで のこり{0}時間", difference.Hours);
						}
						else if(difference.Minutes >=0){
							timeString = string.Format("ボーナス終了まで のこり{0}分", difference.Minutes);
						}
						questItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().StringList.Add(timeString);
					}
				}
				
				// The quest end time is added whenever it is set, whether or not options exist.
				if (stageData.LimitedEnd != null){
					//クエスト終了日
		
					TimeSpan difference = (DateTime)stageData.LimitedEnd - DateTime.Now;
					string timeString = string.Empty;
					if(difference.Days > 0){
						timeString = string.Format("クエスト終了まで のこり{0}日", difference.Days);
					}else if(difference.Hours > 0){
						timeString = string.Format("クエスト終了まで のこり{0}時間", difference.Hours);
					}else if(difference.Minutes >=0){
						timeString = string.Format("クエスト終了まで のこり{0}分", difference.Minutes);
					}
					
					questItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().StringList.Add(timeString);
				}
				
				//クエスト表示は終了　終了が無くても時間限定クエストなら基本は表示する
				if (((EventNewsString)questItem.transform.Find("QuestLeftTime/OptionTime").gameObject.GetComponent<EventNewsString>()).StringList.Count > 0) {
					// Provisional visibility. The same test is repeated after the start-lock text
					// below, and that second result is the one that remains.
					questItem.transform.Find("QuestLeftTime").gameObject.SetActive(true);
				} else {
					questItem.transform.Find("QuestLeftTime").gameObject.SetActive(false);
				}
								
				// A row with a start time is locked: the countdown text is added, NEW is hidden,
				// the window and label turn gray, and the collider, message and button components
				// are disabled, so it cannot be tapped.
				if (stageData.LimitedStart != null) {
					//クエスト開始日までロックする
					TimeSpan difference = (DateTime)stageData.LimitedStart - DateTime.Now;
					string timeString = string.Empty;
					if(difference.Days > 0){
						timeString = string.Format("クエスト開催まで のこり{0}日", difference.Days);
					}else if(difference.Hours > 0){
						timeString = string.Format("クエスト開催まで のこり{0}時間", difference.Hours);
					}else if(difference.Minutes >=0){
						timeString = string.Format("クエスト開催まで のこり{0}分", difference.Minutes);
					}
					questItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().StringList.Add(timeString);
				
					questItem.transform.Find("NEW").gameObject.SetActive(false);
					questItem.transform.FindChild("Window").GetComponent<UISprite>().color = Color.gray;
					questItem.transform.Find("Place").GetComponent<UILabel>().color = Color.gray;
					// All three components are turned off so that neither touch hits nor button
					// messages reach the row.
					questItem.GetComponent<BoxCollider>().enabled = false;
					questItem.GetComponent<UIButtonMessage>().enabled = false;
					questItem.GetComponent<UIButton>().enabled = false;
					questItem.transform.Find("Menu_StageObj").GetComponent<UISprite>().spriteName = "Menu_QuestLock_0";

				}
		
				// Final decision on the time panel, made after all three kinds of time text may
				// have been added.
				if (((EventNewsString)questItem.transform.Find("QuestLeftTime/OptionTime").gameObject.GetComponent<EventNewsString>()).StringList.Count > 0) {
					questItem.transform.Find("QuestLeftTime").gameObject.SetActive(true);
				} else {
					questItem.transform.Find("QuestLeftTime").gameObject.SetActive(false);
				}
				
				
				//ランクの表示可否
				bool rankFlag = false;
				// rankText marks stages whose rank limits disagree with each other. lowerRank and
				// upperRank hold the limits of the first stage that has any limit.
				bool rankText = false;
				int lowerRank = 0;
				int upperRank = 0;
				
				// Stages without limits are ignored. The first limited stage becomes the
				// reference, and any later limited stage that differs from it in either bound ends
				// the scan. For example (10,0) then (20,0) gives the generic line.
				foreach (KeyValuePair <int, QuestStageData> items in data.Value.QuestList) {
					//ランク制限が1つでも付いていれば表示
					if (items.Value.LowerRankLimit != 0 || items.Value.UpperRankLimit != 0) {
						if (rankFlag) {
							if (lowerRank != items.Value.LowerRankLimit || upperRank != items.Value.UpperRankLimit) {
								rankText = true;
								break;
							}
						} else {
							// Each bound is stored only when it is nonzero, so a reference with
							// only a lower bound keeps upperRank 0, and a later stage with an
							// upper bound counts as different.
							if (items.Value.LowerRankLimit != 0) {	
								rankFlag = true;
								lowerRank = items.Value.LowerRankLimit;
							}
							
							if (items.Value.UpperRankLimit != 0) {	
								rankFlag = true;
								upperRank = items.Value.UpperRankLimit;
							}
						}
					}
				}
						
				if (rankFlag) {
					optionFlag = true;
					questItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
					questItem.transform.Find("OptionWindow").gameObject.SetActive (true);
					// Disagreeing limits get a single generic "rank restricted" line instead of
					// one range.
					if (rankText) {
						eventNews.StringList.Add("ランク制限あり！");
					} else {
						// A missing lower bound prints as 1 and a missing upper bound as two
						// spaces. For example, upper 50 alone gives a 1-to-50 range, and lower 10
						// alone gives "10～" followed by blanks.
						string lowerText = "  ";
						string upperText = "  ";
						if (lowerRank != 0) {
							lowerText = lowerRank.ToString();
						} else {
							lowerText = "1";
						}
						
						if(upperRank != 0) {
							upperText = upperRank.ToString();
						}
						
						eventNews.StringList.Add(string.Format("ランク{0}～{1}限定！", lowerText, upperText));
					}
				} 
				
				// Rows with no option text, no rank limit and no event entry hide the option
				// window and its text.
				if (!optionFlag) {
					questItem.transform.Find("OptionInfomation").gameObject.SetActive(false);
					questItem.transform.Find("OptionWindow").gameObject.SetActive(false);
				}
				
				// Both tickers are started only after all their lines have been added.
				eventNews.startAnimation();
				questItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().startAnimation();
				
				//オプション画像がある場合はプラスして位置調整
				if (questItem.transform.Find("OptionWindow").gameObject.activeSelf) {
					// When the option window shows, the name label moves up 8 units. The shift is
					// relative to this clone's own position, so it happens once per row.
					Vector3	pos2 = questItem.transform.Find("Place").localPosition;
					pos2.y += 8f;
					questItem.transform.Find("Place").localPosition = pos2;
				}
			#endregion
				
				// Early tutorial: for group 701 at progress 2 or less, the cursor is only
				// remembered, and Update shows it once the tutorial message ends. At progress 3 to
				// 5 it is shown at once.
				if (MenuCommon.Tutorial2.Progress <= 2
				&& groupID ==  701) {
					tutorialCursorCheckFlag = true;
					tutorialCursorObject= questItem.transform.Find("TutorialSelectCursor").gameObject;
					TutorialCommon.SetCursorActive(false);
				}else  if (MenuCommon.Tutorial2.Progress <= 5
				&& groupID ==  701) {
					//特別クエストの初期設定時
					questItem.transform.Find("TutorialSelectCursor").gameObject.SetActive (true);
					TutorialCommon.SetCursorActive(false);
					
				}else  if (MenuCommon.Tutorial2.Progress <= 7) { 
					if(MainMenuScript.TutorialUtilityFlag) {
						//特別クエストの初期設定時
						questItem.transform.Find("TutorialSelectCursor").gameObject.SetActive (true);
						TutorialCommon.SetCursorActive(false);
					}
				}
				
				// At progress 6 without the utility flag, or at progress 9, each row's button and
				// the yakata plate's collider are disabled.
				if ((MenuCommon.Tutorial2.Progress == 6 && (MainMenuScript.TutorialUtilityFlag == false))
				||	MenuCommon.Tutorial2.Progress == 9) {
					questItem.GetComponent<UIButton>().isEnabled = false;
					yakataPlate.GetComponent<BoxCollider>().enabled = false;
				}
				
			} else {
				// Gil rows: the same slot placement and naming as other rows, but built from the
				// gil template.
				GameObject gilQuestItem = (GameObject)Instantiate(gilMapItemTemplate);
				gilQuestItem.SetActive(true);
				gilQuestItem.transform.parent = itemListObject.transform;
				gilQuestItem.name = "MapItem" + mapNum;
				Vector3	pos = MapItemBasePosition;
				gilQuestItem.transform.localPosition = new Vector3(pos.x, pos.y - MenuQuest_ItemInterval * mapNum, pos.z);
				gilQuestItem.transform.localScale = gilMapItemTemplate.transform.localScale;
				MenuItemUtility item_utility = gilQuestItem.GetComponent<MenuItemUtility>();
				item_utility.id = data.Key;
				AutoScaleLabel label = ((GameObject)gilQuestItem.transform.Find("Place").gameObject).GetComponent<AutoScaleLabel>();
				label.setString(data.Value.MapName);
				gilQuestItem.transform.Find("Menu_Clear").gameObject.SetActive(data.Value.IsClear);
				//【ミッションオールクリア】
				if (data.Value.AllMissionComplete) {
					gilQuestItem.transform.Find("Menu_Clear").GetComponent<UISprite>().spriteName = "Menu_ClearAll";
				}
				
				// GilEnabled was set in addMaps from the player's rank against GilRank. A locked
				// row shows the required rank, a lock sprite and no NEW mark, and is disabled
				// through ItemTemplateEnabledManager.
				if (data.Value.GilEnabled) {
					gilQuestItem.transform.Find("RankSet").gameObject.SetActive (false);
					gilQuestItem.transform.Find("NEW").gameObject.SetActive(data.Value.IsNew);
				} else {
					gilQuestItem.transform.Find("RankSet").gameObject.SetActive (true);
					gilQuestItem.transform.Find("RankSet/RankText").GetComponent<UILabel>().text = string.Format("ランク{0}～", data.Value.GilRank);
					gilQuestItem.transform.Find("Menu_StageObj").GetComponent<UISprite>().spriteName = "Menu_QuestLock_0";
					gilQuestItem.transform.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
					gilQuestItem.transform.Find("NEW").gameObject.SetActive(false);
				}
				
			#region Opinion
				int groupID = data.Key;
				
				// The event option handling below mirrors the non-gil branch, except that groupID
				// is not remapped here, so it always equals data.Key.
				bool optionFlag = false;
				//クエスト毎のスタミナ減少倍率をリセットする
				questStaminaRatio.Add(groupID, 1.0m);
				EventNewsString eventNews = ((EventNewsString)gilQuestItem.transform.Find("OptionInfomation").gameObject.GetComponent<EventNewsString>());
				
				bool questInfomationFlag = false;
				foreach (m_exclusive m in MasterData.ExclusiveEventData) {
					if (m.GroupID == null) continue;
					if (m.GroupID != groupID) continue;
					// An entry with Info text suppresses the generated multiplier lines, as in the
					// non-gil branch.
					if (!string.IsNullOrEmpty(m.Info)) {
						optionFlag = true;
						eventNews.StringList.Add(m.Info);
						questInfomationFlag = true;
					}
					
					// Stamina ratio override for the gil group. The text reads the ratio back by
					// data.Key, which is the same key as groupID here.
					if (m.Stamina != null) {
						optionFlag = true;
						//スタミナ減少
						questStaminaRatio[(int)m.GroupID] = (decimal)m.Stamina;
		
						gilQuestItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						gilQuestItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 スタミナ消費{2}％！", m.LowerRank, m.UpperRank, (int)(questStaminaRatio[data.Key] * 100)));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 スタミナ消費{1}％！", m.LowerRank, (int)(questStaminaRatio[data.Key] * 100)));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 スタミナ消費{1}％！", m.UpperRank, (int)(questStaminaRatio[data.Key] * 100)));
								}
							} else {
								eventNews.StringList.Add(string.Format("スタミナ消費{0}％！", (int)(questStaminaRatio[data.Key] * 100)));
							}
						}
					}
					
					if (m.ItemDrop != null) {
						optionFlag = true;
						//ドロップ倍率
		
						gilQuestItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						gilQuestItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 ドロップ率{2}倍！", m.LowerRank, m.UpperRank, m.ItemDrop));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 ドロップ率{1}倍！", m.LowerRank, m.ItemDrop));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 ドロップ率{1}倍！", m.UpperRank, m.ItemDrop));
								}
							} else {
								eventNews.StringList.Add(string.Format("ドロップ率{0}倍！", m.ItemDrop));
							}
						}
					}
					
					if (m.Exp != null) {
						optionFlag = true;
						//経験値倍率
		
						gilQuestItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						gilQuestItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 経験値{2}倍！", m.LowerRank, m.UpperRank, m.Exp));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 経験値{1}倍！", m.LowerRank, m.Exp));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 経験値{1}倍！", m.UpperRank, m.Exp));
								}
							} else {
								eventNews.StringList.Add(string.Format("経験値{0}倍！", m.Exp));
							}
						}
					}
					
					if (m.Gil != null) {
						optionFlag = true;
						//ギル倍率
		
						gilQuestItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						gilQuestItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 ギル{2}倍！", m.LowerRank, m.UpperRank, m.Gil));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 ギル{1}倍！", m.LowerRank, m.Gil));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 ギル{1}倍！", m.UpperRank, m.Gil));
								}
							} else {
								eventNews.StringList.Add(string.Format("ギル{0}倍！", m.Gil));
							}
						}
					}
					
					if (m.Element != null) {
						optionFlag = true;
						//元素倍率
		
						gilQuestItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						gilQuestItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 元素{2}倍！", m.LowerRank, m.UpperRank, m.Element));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 元素{1}倍！", m.LowerRank, m.Element));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 元素{1}倍！", m.UpperRank, m.Element));
								}
							} else {
								eventNews.StringList.Add(string.Format("元素{0}倍！", m.Element));
							}
						}
					}
					
					if (m.Ep !=  null) {
						optionFlag = true;
						//eP倍率
		
						gilQuestItem.transform.Find("OptionInfomation").gameObject.SetActive (true);
						gilQuestItem.transform.Find("OptionWindow").gameObject.SetActive (true);
						
						if (!questInfomationFlag) {
							if (m.LowerRank != 0 || m.UpperRank != 0) {
								if (m.LowerRank != 0 && m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}～{1}限定 eP{2}倍！", m.LowerRank, m.UpperRank, m.Ep));
								} else if (m.LowerRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以上限定 eP{1}倍！", m.LowerRank, m.Ep));
								} else if (m.UpperRank != 0) {
									eventNews.StringList.Add(string.Format("ランク{0}以下限定 eP{1}倍！", m.UpperRank, m.Ep));
								}
							} else {
								eventNews.StringList.Add(string.Format("eP{0}倍！", m.Ep));
							}
						}
					}
				}
				
				// Level-1 stage time data, used as in the non-gil branch.
				QuestStageData stageData = data.Value.QuestList[1];
				
				// An entry in UserCore.GilQuest for this group means the gil quest is running. Its
				// End time drives the countdown, and the illustration is hidden.
				u_quest_gil gilQuestData = null;
				if (MenuCommon.UserCore.GilQuest.ContainsKey(data.Key)) {
					gilQuestData = MenuCommon.UserCore.GilQuest[data.Key];
				}
				if (gilQuestData != null) {
					gilQuestItem.transform.Find("QuestLeftTime").gameObject.SetActive(true);
					// Same unit choice as the other countdowns: days if any, else hours, else
					// minutes when not negative.
					TimeSpan difference = gilQuestData.End - DateTime.Now;
					string timeString = string.Empty;
					if(difference.Days > 0){
						timeString = string.Format("有効期限終了まで のこり{0}日", difference.Days);
					}else if(difference.Hours > 0){
						timeString = string.Format("有効期限終了まで のこり{0}時間", difference.Hours);
					}
					else if(difference.Minutes >=0){
						timeString = string.Format("有効期限終了まで のこり{0}分", difference.Minutes);
					}
					
					gilQuestItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().StringList.Add(timeString);
					
					//クエスト実行中はイラストを非表示にする
					gilQuestItem.transform.Find("GilSet").gameObject.SetActive(false);
					gilQuestItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().startAnimation();	
				} else {
					gilQuestItem.transform.Find("GilSet").gameObject.SetActive(true);
					// A duration that is not whole hours shows in minutes, and whole hours show in
					// hours: 90 gives 90 minutes, 120 gives 2 hours, and 0 gives 0 hours.
					gilQuestItem.transform.Find("GilSet/Time").GetComponent<UILabel>().text = data.Value.Minutes % 60 != 0 ? string.Format("{0}分",data.Value.Minutes) : string.Format("{0}時間", (data.Value.Minutes / 60));
					gilQuestItem.transform.Find("GilSet/GilNum").GetComponent<UILabel>().text = data.Value.Gil.ToString();
					gilQuestItem.transform.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
				}
				
				//ボーナス終了日
				if (stageData.BoostedEnd != null){
					// The bonus countdown appears only when some option line exists, as in the
					// non-gil branch.
					if (optionFlag) {
						TimeSpan difference = ((DateTime)stageData.BoostedEnd) - DateTime.Now;
						string timeString = string.Empty;
						if(difference.Days > 0){
							timeString = string.Format("ボーナス終了まで のこり{0}日", difference.Days);
						}else if(difference.Hours > 0){
							timeString = string.Format("ボーナス終了まで のこり{0}時間", difference.Hours);
						}
						else if(difference.Minutes >=0){
							timeString = string.Format("ボーナス終了まで のこり{0}分", difference.Minutes);
						}
						gilQuestItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().StringList.Add(timeString);
					}
				}
				
				// The quest end time is skipped while a gil quest is running, so that only its own
				// countdown shows.
				if (stageData.LimitedEnd != null && gilQuestData == null){
					//クエスト終了日
					
					TimeSpan difference = (DateTime)stageData.LimitedEnd - DateTime.Now;
					string timeString = string.Empty;
					if(difference.Days > 0){
						//残りが50日を超える場合は表示しない
						if (difference.Days <= 50) {
							// More than 50 days left leaves the string empty: 60 days shows
							// nothing, 30 days shows 30.
							timeString = string.Format("クエスト終了まで のこり{0}日", difference.Days);
						}
					}else if(difference.Hours > 0){
						timeString = string.Format("クエスト終了まで のこり{0}時間", difference.Hours);
					}else if(difference.Minutes >=0){
						timeString = string.Format("クエスト終了まで のこり{0}分", difference.Minutes);
					}
					
					// Unlike the non-gil branch, empty strings are not added, so a far-off end
					// time does not by itself open the time panel.
					if (string.IsNullOrEmpty(timeString) == false) {
						gilQuestItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().StringList.Add(timeString);
					}
				}
				
				//クエスト表示は終了　終了が無くても時間限定クエストなら基本は表示する
				if (((EventNewsString)gilQuestItem.transform.Find("QuestLeftTime/OptionTime").gameObject.GetComponent<EventNewsString>()).StringList.Count > 0) {
					gilQuestItem.transform.Find("QuestLeftTime").gameObject.SetActive(true);
				} else {
					gilQuestItem.transform.Find("QuestLeftTime").gameObject.SetActive(false);
				}
				
				if (optionFlag == false) {
					gilQuestItem.transform.Find("OptionInfomation").gameObject.SetActive(false);
					gilQuestItem.transform.Find("OptionWindow").gameObject.SetActive(false);
				}
				
				eventNews.startAnimation();
				gilQuestItem.transform.Find("QuestLeftTime/OptionTime").GetComponent<EventNewsString>().startAnimation();
				
				//オプション画像がある場合はプラスして位置調整
				if (gilQuestItem.transform.Find("OptionWindow").gameObject.activeSelf) {
					Vector3	pos2 = gilQuestItem.transform.Find("Place").localPosition;
					pos2.y += 8f;
					gilQuestItem.transform.Find("Place").localPosition = pos2;
				}
			#endregion
			}
			mapNum++;
		}
		// The list is reset to the top first, then loadScrollLater is asked to restore the saved
		// position under the category key. These keys match the ones scrollKey returns, which
		// Update saves under.
		scrollReset();
		switch(scrollSaveType){
		case MenuCommon.QuestType.Normal:
			dragSetting.loadScrollLater("map_normal", 2);
			break;
		case MenuCommon.QuestType.Special:
			dragSetting.loadScrollLater("map_special", 2);
			break;
		case MenuCommon.QuestType.Gil:
			dragSetting.loadScrollLater("map_gil", 2);
			break;
		}
		
		// Outside the tutorial, reaching rank 30 triggers the gil-quest menu tutorial.
		if (MainMenuScript.IsTutorial == false && MenuCommon.UserCore.Rank >= 30) {
			MenuCommon.SetMenuTutorial(TutorialCommon.eMenuTuto.gilquest);
		}
	}

	#region 画面の部品と状態
	// マップ一覧の配置
	private static readonly Vector3 MapItemBasePosition = new Vector3(0f, 280f, -10f);
	/// <summary>
	/// Vertical spacing per slot. Together with MapItemBasePosition it gives y = 280 - 130 * slot
	/// for every list row.
	/// </summary>
	private static readonly float MenuQuest_ItemInterval = 130f;
	// クエスト詳細の元素アイコン配置
	public static readonly Vector3 QuestInfoElementBasePosition = new Vector3(-40f, 0f, 0f);
	public static readonly float QuestInfo_ItemInterval = 40f;
	// クエスト詳細の報酬・ドロップアイコン配置
	public static readonly Vector3 QuestRewardBasePosition = new Vector3(-210f, 40f, 0f);
	public static readonly Vector3 QuestDropBasePosition = new Vector3(-210f, 40f, 0f);
	public static readonly float QuestRewardItemIntervalWidth = 140f;
	public static readonly float QuestRewardItemIntervalHeight = -120f;
	public static readonly int QuestRewardItemSetSideNum = 4;

	// 自身のオブジェクト
	private static GameObject menuQuestScriptObject;
	/// <summary>
	/// Set in Awake. Because it is static it refers to the last instance that woke.
	/// </summary>
	public static GameObject MenuQuestScriptObject { get { return menuQuestScriptObject; } }

	/// <summary>
	/// クエスト一覧(マップ選択後)を表示中か
	/// </summary>
	public static bool IsQuestSelect { get; set; }
	/// <summary>
	/// マルチクエストを選択中か
	/// </summary>
	public static bool IsMultiSelect { get; set; }

	// 画面を切り替える部品(シーン共通)
	private static GameObject questInfoWindow;
	/// <summary>
	/// These static panels are found by child name in Awake and switched by allHide and the list
	/// builders.
	/// </summary>
	private static GameObject questDragPanel;
	private static GameObject overItemInventory;
	private static GameObject overCharacterInventory;

	public GameObject mapItemTemplate;
	public GameObject gilMapItemTemplate;
	public GameObject questItemTemplate;
	public GameObject listItemSentinel;
	public GameObject CollaborationItemTemplate;
	public GameObject QuestRewardTemplate;
	public GameObject itemListObject;
	public GameObject multiplayPlate;
	public GameObject endlessPlate;
	public GameObject oldEndlessPlate;
	public GameObject exabattliaPlate;
	public GameObject oldExabattliaPlate;
	public GameObject chocoboPlate;
	public GameObject dailyQuestPlate;
	public GameObject yakataPlate;
	public UIAtlas questBannerAtlas;
	public BodyCommonDraggableSetting dragSetting;
	public GameObject dailyMissionList;
	/// <summary>
	/// Fixed length 5. The elements start null until they are assigned.
	/// </summary>
	public DailyMissionBanner[] dailyMissionBanners = new DailyMissionBanner[5];

	// クエスト毎のスタミナ消費倍率(key:グループID)
	private Dictionary<int, decimal> questStaminaRatio = new Dictionary<int, decimal>();
	// 戻ってきたときにスクロールを復元するか
	private bool saveScroll;
	// スクロール保存の種類
	private MenuCommon.QuestType scrollSaveType;
	// デイリーミッションのお知らせを出すか
	private bool dailyNewsMission;
	// チュートリアルのカーソル表示待ち
	private bool tutorialCursorCheckFlag;
	/// <summary>
	/// The cursor that Update shows once the tutorial message ends. It is cleared after being
	/// shown.
	/// </summary>
	private GameObject tutorialCursorObject;
	// 詳細のタブ
	private InfoTabMode tabMode = InfoTabMode.None;

	// 詳細の表示位置の初期値
	private Vector3 questRewardPos;
	/// <summary>
	/// Captured in Initialize before any scrolling, so these hold the starting positions and clip
	/// ranges of the detail view's three scroll panels.
	/// </summary>
	private Vector4 questRewardClip;
	private Vector3 questDropPos;
	private Vector4 questDropClip;
	private Vector3 questStoryPos;
	private Vector4 questStoryClip;

	/// <summary>
	/// Backing fields for the InfoData and BgNumber properties. genQuestItem passes bgNumber to
	/// dispQuestBG.
	/// </summary>
	private QuestInfomaton infoData;
	private int bgNumber;

	/// <summary>
	/// 表示するクエスト詳細
	/// </summary>
	public QuestInfomaton InfoData { get { return infoData; } set { infoData = value; } }
	/// <summary>
	/// クエストの背景番号
	/// </summary>
	public int BgNumber { get { return bgNumber; } set { bgNumber = value; } }
	/// <summary>
	/// マップ内のボスのいるクエスト(レベル)
	/// </summary>
	public List<int> BossArea { get; set; }
	/// <summary>
	/// クリアボーナスの進み具合
	/// </summary>
	public List<QuestClearBonus> QuestClearBonusData { get; set; }
	#endregion

	/// <summary>
	/// Caches the scene parts by child name. If a named child is missing, Find returns null and
	/// reading gameObject throws, so the hierarchy must contain these names.
	/// </summary>
	void Awake()
	{
		menuQuestScriptObject = this.gameObject;
		questInfoWindow = transform.Find("QuestInfoWindow").gameObject;
		questDragPanel = transform.Find("QuestDragPanel").gameObject;
		overItemInventory = transform.Find("OverItemInventory").gameObject;
		overCharacterInventory = transform.Find("OverCharacterInventory").gameObject;
		// Clear-bonus data that was already assigned is kept, while BossArea is replaced with an
		// empty list on every Awake.
		if (QuestClearBonusData == null)
		{
			QuestClearBonusData = new List<QuestClearBonus>();
		}
		BossArea = new List<int>();
	}

	/// <summary>
	/// Relies on Awake having cached questInfoWindow, so it must run after Awake. It returns this
	/// object for the caller.
	/// </summary>
	public override GameObject Initialize()
	{
		// 詳細の各スクロールの初期位置を覚えておく
		questRewardPos = questInfoWindow.transform.Find("RewardInfo/ClearReward").localPosition;
		// UIPanel clip ranges are saved alongside the positions, since both change as a panel
		// scrolls.
		questRewardClip = questInfoWindow.transform.Find("RewardInfo/ClearReward").GetComponent<UIPanel>().clipRange;
		questDropPos = questInfoWindow.transform.Find("RewardInfo/MonsterDrop").localPosition;
		questDropClip = questInfoWindow.transform.Find("RewardInfo/MonsterDrop").GetComponent<UIPanel>().clipRange;
		questStoryPos = questInfoWindow.transform.Find("StoryWindow/TextField").localPosition;
		questStoryClip = questInfoWindow.transform.Find("StoryWindow/TextField").GetComponent<UIPanel>().clipRange;

		// テンプレートは複製元なので隠す
		mapItemTemplate.SetActive(false);
		// The templates are kept inactive as clone sources. Each clone is switched on explicitly
		// after Instantiate.
		gilMapItemTemplate.SetActive(false);
		questItemTemplate.SetActive(false);
		listItemSentinel.SetActive(false);
		CollaborationItemTemplate.SetActive(false);
		QuestRewardTemplate.SetActive(false);
		// All panels start hidden until genMapItem or genQuestItem shows the list.
		allHide();
		return this.gameObject;
	}

	/// <summary>
	/// Runs every frame: shows the deferred tutorial cursor and keeps the scroll position saved.
	/// </summary>
	void Update()
	{
		// チュートリアルのメッセージが終わってからカーソルを出す
		if (tutorialCursorCheckFlag && TutorialCommon.IsMsgEnd())
		{
			// The flag is cleared even when no cursor object is set, so the check does not repeat.
			tutorialCursorCheckFlag = false;
			if (tutorialCursorObject != null)
			{
				tutorialCursorObject.SetActive(true);
				tutorialCursorObject = null;
			}
		}
		// 一覧表示中はスクロール位置を保存する
		if (saveScroll && questDragPanel.activeSelf && !dragSetting.IsScrollLoadWaiting && !MainMenuScript.BodySceneChangeFlag)
		{
			// Saving is skipped while a restore is pending, so the reset-to-top position cannot
			// overwrite the stored one, and during a body scene change.
			dragSetting.saveScroll(scrollKey());
		}
	}

	/// <summary>
	/// Quest lists are keyed per map, so SelectMapID 12 gives "quest_12". Map lists are keyed per
	/// category, and any other category falls back to "map_normal".
	/// </summary>
	string scrollKey()
	{
		if (IsQuestSelect)
		{
			return "quest_" + SelectMapID;
		}
		switch (scrollSaveType)
		{
		case MenuCommon.QuestType.Special: return "map_special";
		case MenuCommon.QuestType.Gil: return "map_gil";
		}
		return "map_normal";
	}

	/// <summary>
	/// 画面の部品をすべて隠す
	/// </summary>
	void allHide()
	{
		// Also hides the daily mission list, which is not listed among the static panels.
		questInfoWindow.SetActive(false);
		questDragPanel.SetActive(false);
		overItemInventory.SetActive(false);
		overCharacterInventory.SetActive(false);
		dailyMissionList.SetActive(false);
	}

	/// <summary>
	/// 一覧の中身を消す(テンプレートは残す)
	/// </summary>
	void clearList()
	{
		// Walks from the last child down. Destroy takes effect at the end of the frame, so the
		// removed rows stay children until then.
		for (int i = itemListObject.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = itemListObject.transform.GetChild(i).gameObject;
			// Templates and fixed plates are reused across rebuilds and are skipped. Map rows,
			// quest rows, collabo banners and the sentinel are destroyed.
			if (child == mapItemTemplate || child == gilMapItemTemplate || child == questItemTemplate || child == listItemSentinel || child == CollaborationItemTemplate
				|| child == multiplayPlate || child == endlessPlate || child == oldEndlessPlate || child == exabattliaPlate || child == oldExabattliaPlate
				|| child == chocoboPlate || child == dailyQuestPlate || child == yakataPlate)
			{
				continue;
			}
			Destroy(child);
		}
	}

	/// <summary>
	/// 一覧を先頭に戻す
	/// </summary>
	void scrollReset()
	{
		// Moves the draggable list back to its top clipping position.
		dragSetting.clippingReset();
	}

	/// <summary>
	/// マップ(エリア)一覧の画面
	/// </summary>
	void genMapItem()
	{
		// Leaving the quest list also clears the party script's exabattlia and endless modes.
		IsQuestSelect = false;
		IsMultiSelect = false;
		Menu_PartyScript.IsExabattlia = false;
		Menu_PartyScript.IsEndless = false;

		MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
		MainMenuScript.changeQuestCategory(MenuCommon.nowQuestCategorie);
		// The map list shows the category tabs and the scroll bar, but no return button.
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(string.Empty, false);
		MainMenuScript.hideQuestBG();
		// 最初のお知らせなどから来たとき、チュートリアル以外はフッタを使えるようにする
		if (!MainMenuScript.IsTutorial)
		{
			// Outside the tutorial the footer mask is closed, so footer buttons work again.
			MainMenuScript.closeFooterInputMask();
		}

		// Panels are hidden and the old rows removed before the drag panel is shown again at its
		// origin.
		allHide();
		clearList();
		questDragPanel.SetActive(true);
		questDragPanel.transform.localPosition = Vector3.zero;
		MainMenuScript.setScrollBarLength(dragSetting);

		// 進行状態からマップを作り直す
		updateQuestProgress();

		// ギルクエストは受注状況を取り直してから
		if (MenuCommon.nowQuestCategorie == MenuCommon.QuestType.Gil)
		{
			// The gil category first refreshes accepted gil quests through a Quest_getgilquest
			// object that is given this script. The other categories go straight to the daily
			// mission check.
			GameObject obj = new GameObject("quest_getgilquest_apiobj");
			obj.AddComponent<Quest_getgilquest>().startGet(this);
		}
		else
		{
			setQuestInit2();
		}
	}

	/// <summary>
	/// デイリーミッションの状態を確認してマップを並べる
	/// </summary>
	public void setQuestInit2()
	{
		// The input mask stays up until the success or the failure callback closes it.
		MainMenuScript.dispMenuInputMask();
		API_Access access = gameObject.AddComponent<API_Access>();
		// An API_Access is added to this object for the request, and both callbacks destroy it
		// afterwards.
		access.StartAccess(DefineURL.DAILYMISSION_CHECK, new Dictionary<string, object>(), dailyMissionCheckSuccess, dailyMissionCheckFailure, false, false);
	}

	void dailyMissionCheckSuccess(Dictionary<string, object> ret_data)
	{
		// Closes the mask first so that the later steps start with input open.
		MainMenuScript.closeMenuInputMask();
		Destroy(GetComponent<API_Access>());
		if (ret_data.ContainsKey("mission"))
		{
			// The mission table is replaced only when the reply contains "mission". Otherwise the
			// earlier missions stay.
			MenuCommon.DailyMissionData.Clear();
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])ret_data["mission"])
			{
				u_daily_mission mission = new u_daily_mission(d);
				if (d.ContainsKey("reward"))
				{
					mission.Reward = new m_daily_mission_reward((Dictionary<string, object>)d["reward"]);
				}
				// Missions are keyed by Difficulty, so a later mission with the same difficulty
				// replaces an earlier one.
				MenuCommon.DailyMissionData[mission.Difficulty] = mission;
			}
		}
		// Each flag is true only when its key is present and converts to 1, and an absent key
		// means false.
		bool issue = flag(ret_data, "issue");
		bool first_play = flag(ret_data, "first_play");
		bool yakata_evo = flag(ret_data, "yakata_evo");
		bool new_yakata = flag(ret_data, "new_yakata");
		bool yakata_notif = flag(ret_data, "yakata_notif");

		GameObject obj = new GameObject("collaboration_check_apiobj");
		// The five flags go to a Collaboration_check object together with this script. These are
		// the same flags that setQuestMap takes.
		obj.AddComponent<Collaboration_check>().startCheck(this, issue, first_play, yakata_evo, new_yakata, yakata_notif);
	}

	static bool flag(Dictionary<string, object> data, string key)
	{
		// Convert.ToInt32 accepts boxed numbers and numeric strings such as "1". A value that is
		// not numeric throws.
		return data.ContainsKey(key) && Convert.ToInt32(data[key]) == 1;
	}

	void dailyMissionCheckFailure(Dictionary<string, object> ret_data)
	{
		MainMenuScript.closeMenuInputMask();
		Destroy(GetComponent<API_Access>());
		// The error window's button calls retryQuestInit by name on this object.
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retryQuestInit", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
	}

	void retryQuestInit()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		// Retrying repeats the whole request, including the input mask.
		setQuestInit2();
	}

	/// <summary>
	/// 初回プレイ時:ショップの案内に進む
	/// </summary>
	void setShopInitialize()
	{
		// Callback of the first-play window in setQuestMap. It turns on dailyNewsMission so that
		// the issued missions are listed.
		MainMenuScript.closeMenuWindow();
		SoundDrv.PlaySe("se1001");
		dailyNewsMission = true;
		dispDailyNews();
	}

	/// <summary>
	/// デイリーニュース(届いたデイリーミッション)を表示する
	/// </summary>
	void dispDailyNews()
	{
		// Lines come from missions in Issue state with non-empty Text1, and only while
		// dailyNewsMission is on.
		List<string> news = new List<string>();
		if (dailyNewsMission)
		{
			foreach (KeyValuePair<int, u_daily_mission> pair in MenuCommon.DailyMissionData)
			{
				if (pair.Value.State == u_daily_mission.Status.Issue && !string.IsNullOrEmpty(pair.Value.Text1))
				{
					news.Add(pair.Value.Text1);
				}
			}
		}
		MainMenuScript script = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();
		// The news window opens only when there is at least one line.
		if (news.Count > 0)
		{
			script.dailyNewsWindow.Initialize(news);
		}
	}

	/// <summary>
	/// 選んだマップのクエスト一覧
	/// </summary>
	void genQuestItem()
	{
		// Marks quest-list mode, which scrollKey uses to switch to the per-map key.
		IsQuestSelect = true;

		MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.dispQuestBG(bgNumber);

		allHide();
		clearList();
		// clearList keeps the fixed plates, so they are hidden here by hand.
		multiplayPlate.SetActive(false);
		endlessPlate.SetActive(false);
		oldEndlessPlate.SetActive(false);
		exabattliaPlate.SetActive(false);
		oldExabattliaPlate.SetActive(false);
		chocoboPlate.SetActive(false);
		dailyQuestPlate.SetActive(false);
		yakataPlate.SetActive(false);
		questDragPanel.SetActive(true);
		questDragPanel.transform.localPosition = Vector3.zero;
		MainMenuScript.setScrollBarLength(dragSetting);

		// An unknown SelectMapID returns after clearing, leaving an empty list with no scroll
		// restore.
		MapData map = getMapData(SelectMapID);
		if (map == null)
		{
			return;
		}
		MainMenuScript.setSubCategoryName(map.MapName, false);

		// 上から高いレベル順に並べる
		int num = 0;
		// The table's enumeration order is reversed. Disabled quests are skipped without taking a
		// slot, because num only grows for rows that are shown.
		foreach (KeyValuePair<int, QuestStageData> pair in map.QuestList.Reverse())
		{
			if (!pair.Value.questEnabled)
			{
				continue;
			}
			GameObject questItem = (GameObject)Instantiate(questItemTemplate);
			questItem.SetActive(true);
			questItem.transform.parent = itemListObject.transform;
			questItem.name = "QuestItem" + num;
			// Uses the same base and spacing as the map list, counting from slot 0.
			questItem.transform.localPosition = new Vector3(MapItemBasePosition.x, MapItemBasePosition.y - MenuQuest_ItemInterval * num, MapItemBasePosition.z);
			questItem.transform.localScale = questItemTemplate.transform.localScale;
			questItem.GetComponent<MenuItemUtility>().id = pair.Key;
			questItem.transform.Find("Place").GetComponent<AutoScaleLabel>().setString(pair.Value.QuestName);
			// スタミナはイベントの倍率を反映
			decimal ratio = questStaminaRatio.ContainsKey(SelectMapID) ? questStaminaRatio[SelectMapID] : 1.0m;
			// The stamina cost uses the map's event ratio and is truncated: 15 × 0.5 = 7.5 shows
			// 7. A map with no recorded ratio uses 1.0.
			questItem.transform.Find("Stamina").GetComponent<UILabel>().text = ((int)(pair.Value.UseStamina * ratio)).ToString();
			questItem.transform.Find("NEW").gameObject.SetActive(pair.Value.IsNew);
			questItem.transform.Find("Menu_Clear").gameObject.SetActive(pair.Value.IsCleared);
			// The boss mark shows for quest levels listed in BossArea.
			questItem.transform.Find("Boss").gameObject.SetActive(BossArea != null && BossArea.Contains(pair.Key));
			questItem.transform.Find("Questlevel").GetComponent<UISprite>().spriteName = "Menu_Questlevel_" + pair.Value.QuestDifficulty;
			num++;
		}
		scrollReset();
		// The key is "quest_" plus the map id, because IsQuestSelect was set at the top.
		dragSetting.loadScrollLater(scrollKey(), 2);
	}

	/// <summary>
	/// 今の種類のマップを探す
	/// </summary>
	static MapData getMapData(int gid)
	{
		// Searches Normal, then Special, then Gil, whatever the current category is. The first
		// table holding gid wins.
		foreach (Dictionary<int, MapData> dict in new[] { MenuCommon.MapDataDict_Normal, MenuCommon.MapDataDict_Special, MenuCommon.MapDataDict_Gil })
		{
			if (dict.ContainsKey(gid))
			{
				return dict[gid];
			}
		}
		// null when no table has the group. genQuestItem stops on this.
		return null;
	}

	/// <summary>
	/// マスターとクエストの進行からマップ一覧(通常・特別・ギル)を作り直す
	/// </summary>
	public static void updateQuestProgress()
	{
		// All three tables are emptied first. If either master table is missing, they stay empty
		// and every list shows only plates.
		MenuCommon.MapDataDict_Normal.Clear();
		MenuCommon.MapDataDict_Special.Clear();
		MenuCommon.MapDataDict_Gil.Clear();
		if (MasterData.QuestRData == null || MasterData.QuestSData == null)
		{
			return;
		}
		// Quests from QuestRData form the normal maps. Quests from QuestSData are split by their
		// Gil value.
		List<m_quest> normal = new List<m_quest>(MasterData.QuestRData.Values);
		List<m_quest> special = new List<m_quest>();
		List<m_quest> gil = new List<m_quest>();
		foreach (m_quest q in MasterData.QuestSData.Values)
		{
			// ギルの設定があるものはギルクエスト
			if (q.Gil > 0)
			{
				gil.Add(q);
			}
			else
			{
				special.Add(q);
			}
		}
		// Each table is filled from its own quest list. A group id that appears in more than one
		// list gets a map in each table.
		addMaps(MenuCommon.MapDataDict_Normal, normal);
		addMaps(MenuCommon.MapDataDict_Special, special);
		addMaps(MenuCommon.MapDataDict_Gil, gil);
	}

	static void addMaps(Dictionary<int, MapData> dict, List<m_quest> quests)
	{
		// Sorts the given list in place. The sort order decides which quest of a group creates the
		// MapData, and so whose group fields are used.
		quests.Sort(m_quest.QuestSort);
		foreach (m_quest q in quests)
		{
			MapData map;
			// The first quest seen for a Gid creates the map and sets its name, banner, gil, rank
			// and clear fields. Later quests of the group only add stages.
			if (!dict.TryGetValue(q.Gid, out map))
			{
				map = new MapData();
				map.MapName = q.GTitle;
				map.CollaboID = q.CollaboID;
				map.BannerID = q.BannerID;
				map.Gil = q.Gil;
				map.Minutes = q.Minutes;
				map.GilRank = q.GilRank;
				// Rank is read when the table is built, so a rank-up shows only after the next
				// rebuild.
				map.GilEnabled = MenuCommon.UserCore.Rank >= q.GilRank;
				map.MultiPlayerNum = q.MultiPlayerNum;
				map.IsClear = u_quest_progress.cleardGroup(q.Gid);
				map.AllMissionComplete = u_quest_progress.cleardGroupMission(q.Gid);
				dict.Add(q.Gid, map);
			}

			// Progress may be null when the quest has never been played.
			u_quest_progress progress = u_quest_progress.findQuestProgress(q.Gid, q.Lv);
			QuestStageData stage = new QuestStageData();
			stage.QuestName = q.QTitle;
			stage.UseStamina = q.Stamina;
			// A stage counts as cleared only with a progress record whose ClearNum is above zero.
			stage.IsCleared = progress != null && progress.ClearNum > 0;
			stage.ControlScript = q.Script;
			stage.GetExp = q.UserExp;
			stage.PicDifficulty = q.PicDifficulty;
			stage.Bgm = q.Bgm;
			stage.ItemType = q.ItemType;
			stage.ItemId = q.ItemId;
			stage.QuestDifficulty = q.Difficulty;
			stage.LimitedType = q.LimitedType;
			stage.LimitedStart = q.LimitedStart;
			stage.LimitedEnd = q.LimitedEnd;
			stage.QuestInformation = q.DetailText;
			stage.LowerRankLimit = q.LowerLimitRank;
			stage.UpperRankLimit = q.UpperLimitRank;
			// Taken from the first exclusive event entry for this group that has an end time.
			stage.BoostedEnd = boostedEnd(q.Gid);
			stage.DetailBannerID = q.DetailBannerID;
			// Open state comes from the end date, the close and open conditions and the clear
			// limits, checked in isQuestOpen.
			stage.questEnabled = isQuestOpen(q, progress);
			// 解放されていて一度も遊んでいないものが新規
			stage.IsNew = stage.questEnabled && progress == null;
			// Stages are keyed by level, so a later quest with the same Lv replaces the earlier
			// stage.
			map.QuestList[q.Lv] = stage;
			// One new stage marks the whole map as new. Nothing here clears that flag again.
			if (stage.IsNew)
			{
				map.IsNew = true;
			}
		}
	}

	/// <summary>
	/// クエストが遊べる状態か(公開期間・解放条件・終了条件・クリア回数)
	/// </summary>
	static bool isQuestOpen(m_quest q, u_quest_progress progress)
	{
		// Checked in order: end date, close conditions, clear limits, then open conditions. A
		// quest that fails any close check stays closed even with FullOpen.
		DateTime now = DateTime.Now;
		// 終了日を過ぎたもの
		if (q.LimitedEnd != null && q.LimitedEnd.Value < now)
		{
			// An end time in the past, compared in local time, closes the quest.
			return false;
		}
		// 終了条件
		if (q.QuestCloseAND.Count > 0 && q.QuestCloseAND.All(isCleared))
		{
			// The Count guards matter because All on an empty list is true, so without them every
			// quest would be closed. AND closes the quest once every listed quest is cleared.
			return false;
		}
		// OR closes the quest once any listed quest is cleared.
		if (q.QuestCloseOR.Count > 0 && q.QuestCloseOR.Any(isCleared))
		{
			return false;
		}
		// クリア回数の上限
		int clearNum = progress != null ? progress.ClearNum : 0;
		// A limit of 0 means unlimited. With a limit of 3, the third clear closes the quest.
		if (q.ClearNumLimit > 0 && clearNum >= q.ClearNumLimit)
		{
			return false;
		}
		// 1日1回のクエストは今日クリアしていたら終わり
		if (q.OneDayQuest && progress != null && progress.ClearNum > 0 && progress.UpdDate.Date == DateTime.Today)
		{
			// One-day quests close when the last update was today's date, so a clear made
			// yesterday leaves the quest open.
			return false;
		}
		// FullOpen 1 skips the open conditions only; the close checks above have already run.
		if (q.FullOpen == 1)
		{
			return true;
		}
		// 解放条件
		if (q.QuestOpenAND.Count > 0 && !q.QuestOpenAND.All(isCleared))
		{
			// Open conditions use the same empty-list guards: AND needs all listed quests cleared,
			// OR needs at least one.
			return false;
		}
		if (q.QuestOpenOR.Count > 0 && !q.QuestOpenOR.Any(isCleared))
		{
			return false;
		}
		// 条件のないものは一つ前のレベルをクリアしたら解放
		if (q.QuestOpenAND.Count == 0 && q.QuestOpenOR.Count == 0 && q.Lv > 1)
		{
			// With no conditions, level 3 opens once level 2 of the same group has a clear. Level
			// 1 falls through and opens.
			u_quest_progress before = u_quest_progress.findQuestProgress(q.Gid, q.Lv - 1);
			return before != null && before.ClearNum > 0;
		}
		return true;
	}

	/// <summary>
	/// クエストIDのクエストをクリアしているか
	/// </summary>
	static bool isCleared(int qid)
	{
		// Scans both master tables for the quest id and checks that quest's progress. The first
		// match decides.
		foreach (Dictionary<int, m_quest> table in new[] { MasterData.QuestRData, MasterData.QuestSData })
		{
			foreach (m_quest q in table.Values)
			{
				if (q.Qid == qid)
				{
					u_quest_progress p = u_quest_progress.findQuestProgress(q.Gid, q.Lv);
					return p != null && p.ClearNum > 0;
				}
			}
		}
		// An id found in neither table counts as not cleared, so conditions that name it never
		// hold.
		return false;
	}

	static DateTime? boostedEnd(int gid)
	{
		// A null event table means no boost end.
		if (MasterData.ExclusiveEventData != null)
		{
			foreach (m_exclusive m in MasterData.ExclusiveEventData)
			{
				// The first entry for the group that has BoostedEnd set wins, and later entries
				// are ignored.
				if (m.GroupID == gid && m.BoostedEnd != null)
				{
					return m.BoostedEnd;
				}
			}
		}
		// No entry for the group means no boost end, so no bonus countdown is shown for it.
		return null;
	}
}
