/*
 * Sends a quest-start request built from the chosen quest and the optional friend support, then
 * turns the server's reply into the battle, drop, steal, gil, element, stamina and text state that
 * the quest screen reads. startSet stores its arguments so retry can resend the same request,
 * posts through an API_Access component added to this object, and hands the reply to setSccess or
 * setFailure. When the reply names an earlier quest that resolves to stage data, the player picks
 * questAgain or returnToParty. retDataTemp and the before* fields carry the reply and that quest's
 * identity across that choice. Success paths and error codes other than 2 and 3 end in cleanup,
 * which destroys this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Quest_start : API_ActionBase
{
	API_Access apiAccessor;
	Dictionary<string, object> postData;

	/// <summary>
	/// One asset version per party slot, indices 0 to 4; dataUpdate resets all five and questAgain
	/// writes them back onto GameResData.player.
	/// </summary>
	MenuCommon.PremiumAssetVer[] premiumSkillVersions = new MenuCommon.PremiumAssetVer[5];

	bool isSpecial;				//特別クエストがどうか
	int groupID;					//グループID
	int questLv;					//クエストLv
	bool isFriend;				//フレンドによるサポート
	uint guestID;					//フレンドサポートの人間のハッシュ値
	bool overWrite;				//強制上書きするか
	string guestCharID;			//フレンドサポートのキャラクター
	List<string> guestItemID;		//フレンドサポート人間のアイテムid
	List<int> guestItemSlot;		//フレンドサポート人間のセットしているスロット
	
	/// <summary>
	/// These before* fields are filled by setSccess only when the reply carries is_special, and
	/// questAgain reads them to reselect that quest.
	/// </summary>
	bool beforeIsSpecial;
	bool beforeIsGil;
	int beforeGroupID;
	int beforeQuestLv;
	string[] beforeQuestRoot;
	/// <summary>
	/// The whole success reply, kept so questAgain can run dataUpdate on it after the dialog
	/// closes.
	/// </summary>
	Dictionary<string, object> retDataTemp;

	/// <summary>
	/// クエスト開始
	/// </summary>
	public void startSet(
		bool is_special,
		int group_id,
		int lv,
		bool is_friend,
		uint guest_id,
		bool overwrite,
		string guest_char_id,
		List<string> guest_item_id,
		List<int> guest_item_slot
		)
	{
		//引数をパラメータ化
		isSpecial = is_special;
		groupID = group_id;
		questLv = lv;
		isFriend = is_friend;
		guestID = guest_id;
		overWrite = overwrite;
		guestCharID = guest_char_id;
		guestItemID = guest_item_id;
		guestItemSlot = guest_item_slot;

		// Each call adds a new API_Access component, so a retry adds another one to the same
		// object.
		apiAccessor = gameObject.AddComponent<API_Access>() as API_Access;

		postData = new Dictionary<string, object>();

		// special and overwrite are sent as 1 or 0 rather than as booleans.
		if (is_special)
		{
			postData.Add("special", 1);
		}
		else
		{
			postData.Add("special", 0);
		}
		postData.Add("group", group_id);
		postData.Add("lv", lv);
		// guest_id is sent only when it is nonzero, while guest_char_id and both item strings are
		// always sent, even without a guest.
		if(guestID > 0)
			postData.Add("guest_id", guest_id);
		if (overwrite)
		{
			postData.Add("overwrite", 1);
		}
		else
		{
			postData.Add("overwrite", 0);
		}
		postData.Add("guest_char_id", guest_char_id);

		// アイテム装備文字列作成
		System.Text.StringBuilder itemIDStr = new System.Text.StringBuilder();
		// Joins the ids with commas and no trailing separator, so ["a","b","c"] gives "a,b,c" and
		// an empty list gives an empty string.
		for(int i = 0; i < guest_item_id.Count; i++)
		{
			itemIDStr.Append(guest_item_id[i]);
			if(i != guest_item_id.Count - 1)
			{
				itemIDStr.Append(",");
			}
		}
		postData.Add("guest_item_id", itemIDStr.ToString());

		// アイテムスロット文字列作成
		System.Text.StringBuilder itemSlotStr = new System.Text.StringBuilder();
		// Same joining for slots, so [1, 3] gives "1,3".
		for(int i = 0; i < guest_item_slot.Count; i++)
		{
			itemSlotStr.Append(guest_item_slot[i]);
			if(i != guest_item_slot.Count - 1)
			{
				itemSlotStr.Append(",");
			}
		}
		postData.Add("guest_item_slot", itemSlotStr.ToString());

		// The input mask and the indicator stay up until one of the callbacks closes them.
		MainMenuScript.dispMenuInputMask();

		startIndicator();

		apiAccessor.StartAccess(DefineURL.Quest_start,
			postData,
			setSccess,
			setFailure,
			false,
			false);
	}

	/// <summary>
	/// クエスト情報セット成功コールバック
	/// </summary>
	/// <param name="ret_data"></param>
	private void setSccess(Dictionary<string, object> ret_data)
	{
		// Kept for questAgain, which rebuilds the drop data from this same reply.
		retDataTemp = ret_data;
		int err = 0;
		// Any errorCode ends the flow with a dialog. Codes 2 and 3 keep this object alive and offer
		// "reload", which goes back to title loading; the others destroy this object.
		if (ret_data.ContainsKey("errorCode"))
		{
			// Convert.ToInt32 accepts the code as a boxed number or as a numeric string.
			err = System.Convert.ToInt32(ret_data["errorCode"]);

			switch (err)
			{
				case 1:
					MainMenuScript.dispMenuWindow(
						MenuCommon.WindowType.OK,
						MenuCommon.WindowTextDataDict[64],
						Vector2.zero,
						null,
						null,
						"はい"
						);
					MainMenuScript.closeMenuInputMask();
					cleanup();
					break;
				// Unlike codes 1 and 4, this object is not destroyed, so its reload handler can
				// still receive the dialog's button message.
				case 2:
					MainMenuScript.dispMenuWindow(
						MenuCommon.WindowType.OK,
						MenuCommon.WindowTextDataDict[39],
						Vector2.zero,
						gameObject,
						"reload",
						"データ更新",
						null,
						null,
						"いいえ"
						);
					MainMenuScript.closeMenuInputMask();
					endIndicator();
					break;
				case 3:
					//メンテナンス中
					Utility.dispUtilityWindow(
						MenuCommon.WindowType.OK,
						MenuCommon.WindowTextDataDict[108],
						Vector2.zero,
						gameObject,
						"reload",
						"データ更新",
						null,
						null,
						"いいえ",
						false,
						"プレミアムメモリアを返喚する",
						true
						);
					MainMenuScript.closeMenuInputMask();
					endIndicator();
					break;
				case 4:
					//ブラウザロック中
					MainMenuScript.dispMenuWindow(
						MenuCommon.WindowType.OK,
						MenuCommon.WindowTextDataDict[39],
						Vector2.zero,
						null,
						null,
						"はい"
						);
					MainMenuScript.closeMenuInputMask();
					cleanup();
					break;
				default:
					MainMenuScript.dispMenuWindow(
						MenuCommon.WindowType.OK,
						MenuCommon.WindowTextDataDict[64],
						Vector2.zero,
						null,
						null,
						"はい"
						);
					MainMenuScript.closeMenuInputMask();
					cleanup();
					break;
			}
		}
		else
		{
			// Battle master data is applied only when the reply includes it.
			if(ret_data.ContainsKey("battle_master"))
			{
				Dictionary<string, object> masterData = ret_data["battle_master"] as Dictionary<string, object>;
				MasterData.updateBattleMaster(masterData, false);
			}

			//ドロップ情報の作成
			Dictionary<string, object> dropData = ret_data["dropData"] as Dictionary<string, object>;

			// The route is stored on GameResData and also kept in beforeQuestRoot, which
			// questAgain reassigns after QuestStageInitialize.
			string[] questRoot = dropData["questRoot"] as string[];
			GameResData.questData.rootId = questRoot;

			beforeQuestRoot = questRoot;

			MainMenuScript.QuestPartyUpdate(false);

			// is_special marks a reply that names an earlier quest; its group and level are read
			// to look up stage data.
			if (ret_data.ContainsKey("is_special"))
			{
				// Only the value 1 counts as special; any other value counts as not special.
				beforeIsSpecial = System.Convert.ToInt32(ret_data["is_special"]) == 1;
				beforeGroupID = System.Convert.ToInt32(ret_data["group_id"]);
				// A gil quest that is running has its entry in UserCore.GilQuest.
				beforeIsGil = MenuCommon.UserCore.GilQuest.ContainsKey(beforeGroupID);
				beforeQuestLv = System.Convert.ToInt32(ret_data["quest_lv"]);

				m_quest goldenQuest = Utility.getQuestStageData(beforeGroupID, beforeQuestLv);
				// When that stage exists, the flow pauses on a yes/no dialog whose buttons call
				// questAgain or returnToParty on this object. dataUpdate is deferred and the
				// indicator stays up until cleanup.
				if (goldenQuest != null)
				{
					MainMenuScript.dispMenuWindow(
						MenuCommon.WindowType.YES_NO,
						string.Format(MenuCommon.WindowTextDataDict[67], goldenQuest.GTitle, goldenQuest.QTitle),
						Vector2.zero,
						gameObject,
						"questAgain",
						"はい",
						gameObject,
						"returnToParty",
						"編成へ");
					MainMenuScript.closeMenuInputMask();
				}
				else
				{
					//クエスト情報からドロップ情報への読み替え
					dataUpdate(ret_data);

					//編成画面へ遷移
					Menu_PartyScript.gotoQuest();

					// With no matching stage, the reply is applied at once, the same as in the
					// branch where is_special is absent.
					cleanup();
				}

			}
			else
			{
				//クエスト情報からドロップ情報への読み替え
				dataUpdate(ret_data);

				//編成画面へ遷移
				Menu_PartyScript.gotoQuest();

				cleanup();
			}
		}
	}

	/// <summary>
	/// クエスト情報セット失敗コールバック
	/// </summary>
	/// <param name="ret_data"></param>
	private void setFailure(Dictionary<string, object> ret_data)
	{
		// The object survives so the retry button can reach retry, which resends the stored
		// request.
		MainMenuScript.closeMenuInputMask();
		endIndicator();
		Utility.dispUtilityWindow(
			MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65],
			Vector2.zero,
			this.gameObject,
			"retry",
			"リトライ",
			null,
			null,
			"いいえ",
			false,
			"プレミアムメモリアを返喚する",
			true
			);
	}

	/// <summary>
	/// Destroying the object also removes the API_Access components that startSet added to it.
	/// </summary>
	private void cleanup()
	{
		Utility.HideUtilityWindow();
		endIndicator();
		Destroy(gameObject);
	}
	/// <summary>
	/// Same as cleanup, but it also closes the menu input mask.
	/// </summary>
	private void cleanup2()
	{
		MainMenuScript.closeMenuInputMask();
		Utility.HideUtilityWindow();
		endIndicator();
		Destroy(gameObject);
	}

	/// <summary>
	/// リトライ
	/// </summary>
	private void retry()
	{
		// Hides the failure dialog and reruns startSet with the saved fields, which rebuilds
		// postData from scratch.
		Utility.HideUtilityWindow();
		startSet(isSpecial, groupID, questLv, isFriend, guestID, overWrite, guestCharID, guestItemID, guestItemSlot);
	}

	/// <summary>
	/// クエスト受託情報を戦闘情報として書き換え
	/// </summary>
	/// <param name="ret_data"></param>
	private void dataUpdate(Dictionary<string, object> ret_data)
	{
		// The reply's dropData is itself a dictionary holding another dropData, which is an array
		// per battle, each an array of drop entries.
		Dictionary<string, object> dropData = ret_data["dropData"] as Dictionary<string, object>;
		Dictionary<string, object>[][] drops = dropData["dropData"] as Dictionary<string, object>[][];
		int battleId = 0;
		foreach(Dictionary<string, object>[] dropData2 in drops)
		{
			//各バトルの設定
			//スティールまでのドロップアイテム

			int m = 0;
			// m is the drop slot within the battle, so entries fill dropData[0], [1] and onward in
			// reply order; the second battle's third entry goes to questBattleData[1].dropData[2].
			foreach( Dictionary<string, object> dropData3 in dropData2)
			{
				//各バトルの各ドロップの最大3つ
				int id = System.Convert.ToInt32(dropData3["drop_item_id"]);
				int type = System.Convert.ToInt32(dropData3["drop_item_type"]);
				int num = System.Convert.ToInt32(dropData3["drop_item_num"]);
				bool drop = System.Convert.ToBoolean(dropData3["drop_drop"]);

				GameResData.questBattleData[battleId].dropData[m].itemId = id;
				GameResData.questBattleData[battleId].dropData[m].itemType = type;
				GameResData.questBattleData[battleId].dropData[m].itemNum = num;
				
				// drop is written only when the flag is false; a true flag leaves the slot's
				// existing drop value unchanged.
				if(!drop)
				{
					GameResData.questBattleData[battleId].dropData[m].drop = Define.eDrop.none;
				}

				// Types outside the five listed cases keep an empty name.
				string name = string.Empty;
				switch((Define.eItemType)type)
				{
				case Define.eItemType.plate:
					m_unit_character chara = MasterData.UnitCharacterData [id];
					name = chara.Name;
					break;
				case Define.eItemType.weapon:
					m_unit_weapon weapon = MasterData.UnitWeaponData [id];
					name = weapon.Name;
					break;
				case Define.eItemType.ability:
					m_unit_ability ability = MasterData.UnitAbilityData [id];
					name = ability.Name;
					break;
				case Define.eItemType.material:
					m_unit_material material = MasterData.UnitMaterialData [id];
					name = material.Name;
					break;
				case Define.eItemType.stock:
					m_unit_stock stock = MasterData.UnitStockData[id];
					name = stock.Name;
					break;
				}
				GameResData.questBattleData[battleId].dropData[m].itemName = name;
				m++;
			}
			battleId++;
		}
		//スティールされたアイテム
		QuestResData.stealItem = new List<QuestResData.DropItem>();
		if(dropData.ContainsKey("dropSteal") && dropData["dropSteal"] != null )
		{
			Dictionary<string, object>[][] drops2 = dropData["dropSteal"] as Dictionary<string, object>[][];
			
			if(drops2 != null)
			{
				foreach(Dictionary<string, object>[] dropData2 in drops2)
				{
					// Steal entries from all battles are flattened into one list that keeps no
					// battle index.
					foreach( Dictionary<string, object> dropData3 in dropData2)
					{
						//一度倒した敵が落とす(スティールの対象になるのは一度しかないはず)
						int id = System.Convert.ToInt32(dropData3["drop_item_id"]);
						int type = System.Convert.ToInt32(dropData3["drop_item_type"]);
						int num = System.Convert.ToInt32(dropData3["drop_item_num"]);
						
						QuestResData.DropItem add = new QuestResData.DropItem();
						add.id = id;
						add.type = type;
						add.num = num;

						string name = string.Empty;
						switch((Define.eItemType)type)
						{
						case Define.eItemType.plate:
							m_unit_character chara = MasterData.UnitCharacterData [id];
							name = chara.Name;
							break;
						case Define.eItemType.weapon:
							m_unit_weapon weapon = MasterData.UnitWeaponData [id];
							name = weapon.Name;
							break;
						case Define.eItemType.ability:
							m_unit_ability ability = MasterData.UnitAbilityData [id];
							name = ability.Name;
							break;
						case Define.eItemType.material:
							m_unit_material material = MasterData.UnitMaterialData [id];
							name = material.Name;
							break;
						case Define.eItemType.stock:
							m_unit_stock stock = MasterData.UnitStockData[id];
							name = stock.Name;
							break;
						}
						add.name = name;

						QuestResData.stealItem.Add(add);
					}
				}
			}
		}

		QuestResData.isDropSet = true;

		// Gil is assigned by index, so entry i goes to battle i; for example, [100, 250] sets only
		// the first two battles.
		int[] gilData = dropData["gilData"] as int[];
		for(int i = 0; i < gilData.Length; i++)
		{
			GameResData.questBattleData[i].gil = gilData[i];
		}

		Utility.Log(dropData ["eleData"].GetType());
		string[][] eleData = dropData["eleData"] as string[][];
		int battleId2 = 0;
		// Each battle row is read for exactly six element values, given as strings and converted
		// to int.
		foreach(string[] eleData2 in eleData)
		{
			for(int i = 0; i < 6; i++){
				GameResData.questBattleData[battleId2].element[i] = System.Convert.ToInt32(eleData2[i]);
			}
			battleId2++;
		}

		if(ret_data.ContainsKey("event_param"))
		{
			Dictionary<string, object> eventData = ret_data["event_param"] as Dictionary<string, object>;
			GameResData.questData.eventGil = System.Convert.ToSingle(eventData["gil"]);
			GameResData.questData.eventExp = System.Convert.ToSingle(eventData["exp"]);
			GameResData.questData.eventEle = System.Convert.ToSingle(eventData["ele"]);
			Utility.Log("EventGil:"+GameResData.questData.eventGil+
				"EventExp:"+GameResData.questData.eventExp+
				"EventEle:"+GameResData.questData.eventEle
				);
		}

		// StaminaUseTime is cleared first, so it stays null unless use_time is present and parses
		// as a date.
		if (ret_data.ContainsKey("stamina")) MenuCommon.UserCore.Stamina = System.Convert.ToInt32(ret_data["stamina"]);
		MenuCommon.UserCore.StaminaUseTime = null;
		DateTime nextTime;
		if(ret_data.ContainsKey("use_time") && DateTime.TryParse(System.Convert.ToString(ret_data["use_time"]),out nextTime))
		{
			MenuCommon.UserCore.StaminaUseTime = nextTime;
			
			if(MenuCommon.Option.PushNotification)
			{
				Notification.CancelScheduleNotification(UserData.Option.NotificationType.Stamina);
				// Worked example: with StaminaMax 50, Stamina 47 and a 300-second interval, num is
				// 2, so the notification is set 600 seconds after the next recovery time at
				// StaminaUseTime plus 300 seconds.
				DateTime MaxTime = MenuCommon.UserCore.StaminaUseTime.Value + new TimeSpan(0, 0, MenuCommon.UserCore.StaminaInterval);
				TimeSpan dTime = MaxTime - DateTime.Now;
				double nTime = dTime.TotalSeconds;
				int num = MenuCommon.UserCore.StaminaMax - MenuCommon.UserCore.Stamina - 1;	//まだセットされてないのが鍵
				if(num > 0)
					nTime += (double)(MenuCommon.UserCore.StaminaInterval * num);
				Notification.SetScheduleNotification((long)nTime, "Pictlogica FF", "スタミナ全快！\nクエストに出かけましょう！", "Pictlogica FF", UserData.Option.NotificationType.Stamina);
			}
		}

		// The frog values keep their earlier values when their keys are absent, unlike eP, which
		// is reset to 0 first.
		if(ret_data.ContainsKey("user_frog"))
			QuestResData.userFrog = System.Convert.ToInt32(ret_data["user_frog"]);
		if(ret_data.ContainsKey("guest_frog"))
			QuestResData.guestFrog = System.Convert.ToInt32(ret_data["guest_frog"]);

		QuestResData.eP = 0;
		if(ret_data.ContainsKey("get_fp"))
		{
			QuestResData.eP = System.Convert.ToInt32(ret_data["get_fp"]); 
		}

		// Both texts become empty when their keys are absent, so text from a previous quest does
		// not carry over.
		if(ret_data.ContainsKey("op_text"))
		{
			MenuCommon.questOpeningText = System.Convert.ToString(ret_data["op_text"]);
			GameResData.questData.questText = MenuCommon.questOpeningText;
		}
		else
		{
			MenuCommon.questOpeningText = string.Empty;
			GameResData.questData.questText = MenuCommon.questOpeningText;
		}

		if(ret_data.ContainsKey("ed_text"))
		{
			MenuCommon.questEndingText = System.Convert.ToString(ret_data["ed_text"]);
			GameResData.questData.questTextEd = MenuCommon.questEndingText;
		}
		else
		{
			MenuCommon.questEndingText = string.Empty;
			GameResData.questData.questTextEd = MenuCommon.questEndingText;
		}

        // プレミアムメモリア
		for(int i=0; i<5; i++)
			premiumSkillVersions[i] = new MenuCommon.PremiumAssetVer(){Directory = string.Empty, Version = 0};

		// All five slots were reset above to an empty directory and version 0; when
		// premium_skill_ver is present, its first five entries each supply a dir and a ver.
		if(ret_data.ContainsKey("premium_skill_ver"))
		{
			var versions = ret_data["premium_skill_ver"] as Dictionary<string, object>[];
			for(int i=0; i<5; i++)
				premiumSkillVersions[i] = new MenuCommon.PremiumAssetVer(){
					Directory = Convert.ToString(versions[i]["dir"]),
					Version = Convert.ToInt32(versions[i]["ver"])};
		}

		// Only non-null players take a version, and party slot i takes entry i.
		for(int i=0; i<5; i++)
		{
			if(GameResData.player[i] != null)
				GameResData.player[i].premiumData.assetversion = premiumSkillVersions[i];
		}
	}

	#region Deliver done function

	/// <summary>
	/// 最初から始める
	/// </summary>
	private void questAgain()
	{
		MainMenuScript.dispMenuInputMask();

		MainMenuScript.closeMenuWindow();

		// The category is Gil when the earlier quest was special and is listed in GilQuest,
		// Special when it was special otherwise, and Normal when it was not special.
		if(beforeIsSpecial)
		{
			if(beforeIsGil)
			{
				MenuCommon.nowQuestCategorie = MenuCommon.QuestType.Gil;
			}
			else
			{
				MenuCommon.nowQuestCategorie = MenuCommon.QuestType.Special;
			}
		}
		else
		{
			MenuCommon.nowQuestCategorie = MenuCommon.QuestType.Normal;
		}
		Menu_QuestScript.SelectMapID = beforeGroupID;
		Menu_QuestScript.SelectQuestID = beforeQuestLv;
		Menu_QuestScript.updateQuestProgress();
		MainMenuScript.QuestStageInitialize();
		GameResData.questData.rootId = beforeQuestRoot;
		

		//スティール用のデータも保存
		GameResData.QuestBattleData[] questBattleData = new GameResData.QuestBattleData[GameResData.questBattleData.Length];
		
		for (int i = 0; i < GameResData.questBattleData.Length; i++) {
			questBattleData [i] = new GameResData.QuestBattleData ();
			for (int j = 0; j < questBattleData[i].dropData.Length; j++) {
				questBattleData [i].dropData [j] = GameResData.questBattleData [i].dropData [j];
			}
		}

		//編成背景更新
		MainMenuScript.QuestPartyUpdate(false);
		
		//ドロップ情報取得
		dataUpdate(retDataTemp);

		//スティール用のデータからドロップ用に復帰させる
		for (int i = 0; i < GameResData.questBattleData.Length; i++) {
			for(int j = 0; j < questBattleData[i].dropData.Length; j++){
				GameResData.questBattleData[i].dropData[j] = questBattleData[i].dropData[j];
			}
		}

		//PremiumAssetの書き戻し
		for(int i=0; i<5; i++)
		{
			// dataUpdate already assigned these versions; they are assigned again here after the
			// restore loop.
			if(GameResData.player[i] != null)
				GameResData.player[i].premiumData.assetversion = premiumSkillVersions[i];
		}

		//編成画面へ遷移
		Menu_PartyScript.gotoQuest();
		
		cleanup();

		// The alpha mask is shown after cleanup, so it stays up once this object is gone.
		MainMenuScript.dispMenuInputMaskAlpha();
	}

	/// <summary>
	/// 編成に戻る
	/// </summary>
	private void returnToParty()
	{
		// Closes the prompt and discards the pending reply without calling dataUpdate or
		// gotoQuest.
		MainMenuScript.closeMenuWindow();

		cleanup();
	}

	/// <summary>
	/// Reached from the error dialogs for codes 2 and 3. It does not destroy this object, and it
	/// hands control to title loading.
	/// </summary>
	private void reload()
	{
		SoundDrv.PlaySe("se1001");
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.dispMenuInputMaskAlpha();
		SeqList.Title.EntryLoading();
	}
	#endregion
}
