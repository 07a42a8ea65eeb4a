/*
 * Builds the shared static battle state for an exa battle from the menu's selections, fills
 * per-slot premium skill data, and drives the menu's pop-up windows. SetExaMonster fills
 * GameResData with menu monster entries, enemy positions, quest monster parameters and one
 * QuestBattleData entry that points at them by index, then sets player slot 4 up for the assist
 * monster. dispMenuWindow and dispMenuWindowDetail share the static isMenuWindowDisplay flag:
 * either refuses to open while it is set or while bodySceneChangeFlag is set, and closeMenuWindow
 * and closeMenuWindowDetail clear it and close the input mask. Button clicks are wired by method
 * name through UIButtonMessage, falling back to a close handler on mainMenuScriptObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

//==========================================
// メインメニューの起点になるスクリプト
//==========================================
public partial class MainMenuScript : MonoBehaviour {
	/// <summary>
	/// Parses a comma-separated list of indices and sets those protect flags on player slot id.
	/// Flags not listed are left as they were, not cleared. Example: "0,2,9" with a protect array
	/// of length 5 sets [0] and [2] and skips 9. int.Parse throws FormatException on a piece that
	/// is not a number, including the empty piece in "1,,2", and a null argument fails at Split.
	/// </summary>
	private static void SetProtectData(int id, string protect)
	{
		// Only the exact empty string returns early here.
		if (protect == string.Empty) return;

		string[] list = protect.Split(',');
		foreach (string dat in list)
		{
			int no = int.Parse(dat);
			// Out-of-range indices, negative or past the array end, are skipped rather than
			// failing.
			if (no < 0 || no >= GameResData.player[id].protect.Length) continue;
			GameResData.player[id].protect[no] = true;
		}
	}

	/// <summary>
	/// Rebuilds all exa battle data from Menu_ExaBattlia's selections. It reads matMonster,
	/// feverMonster and selectAssistMonster, and writes questData, exaData, enemyPosData,
	/// questMonsterDataList, questBattleData and player slot 4. It must run before anything reads
	/// these for battle.
	/// </summary>
	public static void SetExaMonster()
	{
		GameResData.questData = new GameResData.QuestData(1);
		GameResData.questData.isExa = true;
		Menu_QuestScript.SelectMapID = -1;

		// Fresh containers on each call, so entries from an earlier battle never carry over into
		// this one.
		GameResData.exaData = new GameResData.ExaData();
		GameResData.enemyPosData = new List<GameResData.EnemyPositionData>();
		GameResData.questMonsterDataList = new List<GameResData.QuestMonsterParam>();
		if (Menu_ExaBattlia.matMonster != null)
		{
			GameResData.exaData.battleTime = (int)Menu_ExaBattlia.matMonster.limitTime.time_stamp;
			GameResData.exaRetryNum = Menu_ExaBattlia.matMonster.times;
			GameResData.exaData.isFever = Menu_ExaBattlia.matMonster.isFever;
			GameResData.exaData.plateNum = Menu_ExaBattlia.matMonster.plate;
			// Each monster adds one entry to each of three lists at the same index: menu data,
			// enemy position, and quest parameters. The identity mapping set up in questBattleData
			// below depends on these indices staying aligned.
			foreach (var mon in Menu_ExaBattlia.matMonster.monList)
			{
				GameResData.ExaMonsterData data = new GameResData.ExaMonsterData();
				// Every entry gets the same label built from the matMonster level, e.g. lv 12
				// gives "Lv 12".
				data.no = "Lv " + Menu_ExaBattlia.matMonster.lv;
				data.size = mon.size;
				data.id = mon.gid;
				data.name = mon.name;
				data.hp = mon.hp;
				data.hpMax = mon.hp_max;
				data.menuSize = mon.menu_size;
				GameResData.exaData.monsterList.Add(data);

				GameResData.EnemyPositionData posData = new GameResData.EnemyPositionData();
				int monPos = mon.position;
				m_battle_monster_position pos;
				// A position id missing from the master table falls back to entry 1. Entry 1 must
				// exist, or the dictionary indexer throws.
				if (MasterData.BattleMonsterPositionData.ContainsKey(monPos))
				{
					pos = MasterData.BattleMonsterPositionData[monPos];
				}
				else
				{
					pos = MasterData.BattleMonsterPositionData[1];
				}
				posData.x = pos.PosX;
				posData.y = pos.PosY;
				GameResData.enemyPosData.Add(posData);

				GameResData.QuestMonsterParam monsterParam = new GameResData.QuestMonsterParam();
				monsterParam.grapId = mon.gid;
				monsterParam.name = mon.name;
				monsterParam.maxHp = mon.hp_max;
				monsterParam.hp = mon.hp;
				monsterParam.def = mon.def;
				monsterParam.def_rate = mon.def_rate;
				monsterParam.mdef = mon.mdef;
				monsterParam.mdef_rate = mon.mdef_rate;
				monsterParam.resistData = mon.reg_data;
				monsterParam.weakData = mon.week_data;
				monsterParam.addParam = mon.add_param;
				monsterParam.dispOfsY = mon.disp_ofs_y;
				// Overwritten for every monster, so the last monster in monList sets the
				// difficulty.
				GameResData.questData.picDifficulty = mon.difficulty;
				GameResData.questMonsterDataList.Add(monsterParam);
			}

			// In fever, the position and quest monster lists are replaced with the single fever
			// monster. exaData.monsterList keeps every mat monster for the menu.
			if (GameResData.exaData.isFever)
			{
				GameResData.enemyPosData = new List<GameResData.EnemyPositionData>();
				GameResData.questMonsterDataList = new List<GameResData.QuestMonsterParam>();
				GameResData.EnemyPositionData posData = new GameResData.EnemyPositionData();
				// The fever monster's position is offset by one before lookup, unlike the mat
				// monsters. A position of 0 looks up key 1.
				int monPos = Menu_ExaBattlia.feverMonster.position + 1;
				m_battle_monster_position pos;
				if (MasterData.BattleMonsterPositionData.ContainsKey(monPos))
				{
					pos = MasterData.BattleMonsterPositionData[monPos];
				}
				else
				{
					pos = MasterData.BattleMonsterPositionData[1];
				}
				posData.x = pos.PosX;
				posData.y = pos.PosY;
				GameResData.enemyPosData.Add(posData);

				GameResData.QuestMonsterParam monsterParam = new GameResData.QuestMonsterParam();
				monsterParam.grapId = Menu_ExaBattlia.feverMonster.gid;
				monsterParam.name = Menu_ExaBattlia.feverMonster.name;
				monsterParam.maxHp = Menu_ExaBattlia.feverMonster.hp_max;
				monsterParam.hp = Menu_ExaBattlia.feverMonster.hp;
				monsterParam.def = Menu_ExaBattlia.feverMonster.def;
				monsterParam.def_rate = Menu_ExaBattlia.feverMonster.def;
				monsterParam.mdef = Menu_ExaBattlia.feverMonster.def;
				monsterParam.mdef_rate = Menu_ExaBattlia.feverMonster.def;
				monsterParam.resistData = Menu_ExaBattlia.feverMonster.reg_data;
				monsterParam.weakData = Menu_ExaBattlia.feverMonster.week_data;
				monsterParam.addParam = Menu_ExaBattlia.feverMonster.add_param;
				monsterParam.dispOfsY = Menu_ExaBattlia.feverMonster.disp_ofs_y;
				GameResData.questData.picDifficulty = Menu_ExaBattlia.feverMonster.difficulty;
				GameResData.questMonsterDataList.Add(monsterParam);
			}
		}
		else
		{
			// Fallback when no mat monster is set: no fever, plate 0, 60 battle time, and one
			// placeholder menu entry at position 1. questMonsterDataList stays empty in this
			// branch.
			GameResData.exaData.isFever = false;
			GameResData.exaData.plateNum = 0;
			GameResData.exaData.battleTime = 60;
			GameResData.ExaMonsterData data = new GameResData.ExaMonsterData();
			data.id = 0;
			data.no = "No.000";
			data.name = "exa_monster";
			data.hp = 5000;
			data.hpMax = 10000;
			data.size = 1f;
			data.menuSize = 1f;
			GameResData.exaData.monsterList.Add(data);

			GameResData.EnemyPositionData posData = new GameResData.EnemyPositionData();
			// This fallback branch runs only when matMonster is null, so it uses the default
			// position entry 1.
			int monPos = 1;
			m_battle_monster_position pos;
			if (MasterData.BattleMonsterPositionData.ContainsKey(monPos))
			{
				pos = MasterData.BattleMonsterPositionData[monPos];
			}
			else
			{
				pos = MasterData.BattleMonsterPositionData[1];
			}
			posData.x = pos.PosX;
			posData.y = pos.PosY;
			GameResData.enemyPosData.Add(posData);

		}

		// Exactly one battle entry is built. Its enemyId and positionId slots index into
		// questMonsterDataList and enemyPosData.
		GameResData.questBattleData = new GameResData.QuestBattleData[1];
		GameResData.QuestBattleData data2 = new GameResData.QuestBattleData();
		// The count follows the menu monster list, which holds one entry per mat monster or the
		// single fallback entry.
		int count = GameResData.exaData.monsterList.Count;
		// Fever replaced the lists with one entry, so only slot 0 is mapped.
		if (GameResData.exaData.isFever)
		{
			count = 1;
		}
		// Identity mapping: slot i uses enemy i and position i from the lists built above. With
		// three mat monsters this fills slots 0, 1 and 2.
		for(int i=0; i<count; i++)
		{
			data2.enemyId[i] = i;
			data2.positionId[i] = i;
		}
		data2.bgId = 0;
		data2.kind = 0;
		data2.sortType = 1;
		GameResData.questBattleData[0] = data2;

		QuestResData.isDropSet = true;

		//#_本編 player[4]は雇ったモンスター用
		GameResData.player[4].enable = false;
		// Slot 4 is reset before the assist data is applied. Both branches below then mark it
		// enabled.
		GameResData.player[4].Initialize();
		if (Menu_ExaBattlia.selectAssistMonster != null)
		{
			GameResData.exaData.assistMonster.id = Menu_ExaBattlia.selectAssistMonster.id;
			GameResData.exaData.assistMonster.gid = Menu_ExaBattlia.selectAssistMonster.gid;
			GameResData.exaData.assistMonster.lv = Menu_ExaBattlia.selectAssistMonster.lv;
			GameResData.exaData.assistMonster.effectType = Menu_ExaBattlia.selectAssistMonster.effect_type;
			GameResData.exaData.assistMonster.effectValue = Menu_ExaBattlia.selectAssistMonster.effect_value;
			GameResData.exaData.assistMonster.text = Menu_ExaBattlia.selectAssistMonster.effect_text;
			GameResData.player[4].enable = true;
			GameResData.player[4].jobId = Menu_ExaBattlia.selectAssistMonster.gid;
			// Character loading is requested only when an assist monster is selected.
			CharacterLoader.LoadRequestAll(4);
		}
		else
		{
			// No assist monster: id -1 and zeroed values. Slot 4 is still enabled but given jobId
			// -1.
			GameResData.exaData.assistMonster.id = -1;
			GameResData.exaData.assistMonster.gid = 0;
			GameResData.exaData.assistMonster.lv = 0;
			GameResData.exaData.assistMonster.effectType = 0;
			GameResData.exaData.assistMonster.effectValue = 0;
			GameResData.exaData.assistMonster.text = string.Empty;
			GameResData.player[4].enable = true;
			GameResData.player[4].jobId = -1;
		}
		GameResData.player[4].skillData.id = Define.eSkill.none;	// スキルを使用しない
		GameResData.player[4].leaderSkillData.id = -1;				// リーダースキルを使用しない

		// The support monster time bonus is added only when positive. The cast truncates: a
		// battleTime of 60 with a time of 15.7 becomes 75.
		float time = SupportMonsterCommon.GetParam(SupportMonsterCommon.EParam.time);

		if (time > 0)
		{
			GameResData.exaData.battleTime += (int)time;
		}
	}

	/// <summary>
	/// Rebuilds the premium skill of player slot id from the character's PremiumSkillID and the
	/// UnitPremiumSkill master. If the id is 0 or less, or is absent from the master, premiumData
	/// stays in its initialized state with enable untouched.
	/// </summary>
	public static void SetPremiumSkill(u_character char_data, int id)
	{
		// The asset version is saved before Initialize and written back after, so it survives the
		// reset.
		MenuCommon.PremiumAssetVer assetverbuf = GameResData.player[id].premiumData.assetversion;
		// プレミアムスキルデータ
		GameResData.player[id].premiumData.Initialize();
		GameResData.player[id].premiumData.assetversion = assetverbuf;
		if (char_data.PremiumSkillID > 0)
		{
			int premiumSkillID = char_data.PremiumSkillID;
			if (MasterData.UnitPremiumSkill.ContainsKey(premiumSkillID) == true)
			{
				// レア度
				int index = char_data.Rare - 2;
				if (index < 0 || index > 4)
				{
					index = 0;
				}
				m_unit_premium_skill pSkill = MasterData.UnitPremiumSkill[premiumSkillID];
				GameResData.player[id].premiumData.enable			= true;
				GameResData.player[id].premiumData.master_id		= pSkill.Id;
				GameResData.player[id].premiumData.name				= pSkill.Name;
				GameResData.player[id].premiumData.pointMax			= pSkill.GaugeMax;
				GameResData.player[id].premiumData.damage			= pSkill.DamageNum[index];
				GameResData.player[id].premiumData.param0			= pSkill.Param0[index];
				GameResData.player[id].premiumData.param1			= pSkill.Param1[index];
				// Param2 and Rate are single values, not indexed by rarity like the other fields.
				GameResData.player[id].premiumData.param2			= pSkill.Param2;
				GameResData.player[id].premiumData.strRate			= pSkill.StrRate[index];
				GameResData.player[id].premiumData.intRate			= pSkill.IntRate[index];
				GameResData.player[id].premiumData.agiRate			= pSkill.AgiRate[index];
				GameResData.player[id].premiumData.lukRate			= pSkill.LukRate[index];
				GameResData.player[id].premiumData.rate				= pSkill.Rate;
				// Copies exactly four memento entries; pSkill.Memento needs at least four.
				for (int i = 0; i < 4; i++)
				{
					GameResData.player[id].premiumData.memento[i] = pSkill.Memento[i];
				}
			}
		}
	}



	public static void QuestDataUpdate()
	{
	}

	/// <summary>
	/// Closes any open menu window first. This also clears isMenuWindowDisplay, so the
	/// not-enough-gems dialog below can open. Below the gem cost it shows text entry 14 and stops;
	/// otherwise it creates a Param_staminarecovery object, starts it with the selected map and
	/// quest, and shows the input mask.
	/// </summary>
	private void runStaminaRecovery()
	{
		closeMenuWindow();
		SoundDrv.PlaySe("se1001");
		if (MenuCommon.UserPoint.Gem < Define.getUseGemNum(Define.eUseGemDefine.STAMINA_RECOVERY))
		{
			dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[14], Vector2.zero);
			return;
		}

		bool isMulti;
		// Every quest category other than Normal counts as multi.
		if (MenuCommon.nowQuestCategorie == MenuCommon.QuestCategorie.Normal)
		{
			isMulti = false;
		}
		else
		{
			isMulti = true;
		}
		GameObject resParam = new GameObject("param_staminarecovery_apiobj");
		Param_staminarecovery param_staminarecovery = resParam.AddComponent<Param_staminarecovery>();

		param_staminarecovery.startSet(isMulti, Menu_QuestScript.SelectMapID, Menu_QuestScript.SelectQuestID);

		dispMenuInputMask();
	}

	// 購入制限ボタンを押した際に表示するポップアップ画面を開く処理
	private void pushBuyLimitButton()
	{
		Utility.Log("詳細表示");
		// The window is activated before CheckWidowActive(true) is called on its component.
		GameObject winObj = Shop_AgeWindow.GetInstance();
		winObj.SetActive(true);
		winObj.GetComponent<Shop_AgeWindow>().CheckWidowActive(true);
	}

	//=======================================================================
	//=======================================================================
	// MenuWindow
	//=======================================================================
	//=======================================================================
	//type:MenuCommon.WindowType
	public static bool dispMenuWindow(
		MenuCommon.WindowType type, 
		string message, 
		Vector2 offset = default(Vector2), 
		GameObject event_receiver1 = null, 
		string event_method1 = null, 
		string button_label1 = "はい", 
		GameObject event_receiver2 = null, 
		string event_method2 = null, 
		string button_label2 = "いいえ", 
		bool check_enable = false, 
		string check_message = "プレミアムメモリアを返喚する"
	)
	{
		// Only one window is shown at a time. While any menu or detail window is up, or a scene
		// change is flagged, this returns false and changes nothing.
		if (!isMenuWindowDisplay && !bodySceneChangeFlag)
		{
			GameObject obj = menuWindowList[(int)type];
			obj.transform.localPosition = new Vector3(0.0f, 0.0f, -200.0f);

			//改行数をカウント
			string judgeStr = "\n";
			// Line count is the number of "\n" plus one. "a\nb\nc" has length 5, or 3 without
			// newlines, so (5-3)/1+1 = 3. An empty message counts as one line.
			int line_num = (message.Length - message.Replace(judgeStr, string.Empty).Length) / judgeStr.Length + 1;

			// The height grows per text line. Only a YES_NO window with check_enable gets the
			// extra check box height.
			float winHight = MenuCommon.WindowSize.ShadowUpperOffset + MenuCommon.WindowSize.ShadowLowerOffset + MenuCommon.WindowSize.TextLineHight * line_num;
			if (type == MenuCommon.WindowType.YES_NO && check_enable == true)
			{
				winHight += MenuCommon.WindowSize.CheckBoxHight;
			}
			else
			{
				// check_enable is forced off for other types, so the check box code below never
				// acts on an OK window.
				check_enable = false;
			}

			GameObject winObj = obj.transform.Find("Window").gameObject;
			// Window height is the text height plus the window offsets. Its y position is half
			// that height plus offset.y, so it grows upward from the offset.
			winObj.transform.localScale = new Vector3(winObj.transform.localScale.x, winHight + MenuCommon.WindowSize.WindowUpperOffset + MenuCommon.WindowSize.WindowLowerOffset, winObj.transform.localScale.z);
			winObj.transform.localPosition = new Vector3(winObj.transform.localPosition.x + offset.x, (winObj.transform.localScale.y / 2) + offset.y, winObj.transform.localPosition.z);

			// 紙吹雪
			GameObject obj_peper = obj.transform.Find("Menu_BGPattern_0").gameObject;
			// The background pattern is 60 shorter than the window, floored at 1. A window height
			// of 40 gives 1.
			obj_peper.transform.localScale = new Vector3(obj_peper.transform.localScale.x, Mathf.Max(winObj.transform.localScale.y - 60.0f, 1.0f), obj_peper.transform.localScale.z);
			obj_peper.transform.localPosition = new Vector3(winObj.transform.localPosition.x, winObj.transform.localPosition.y - 26.0f, winObj.transform.localPosition.z);

			GameObject shadowObj = obj.transform.Find("WindowShadow").gameObject;
			// The shadow uses the height without the window offsets and is placed relative to the
			// window's y.
			shadowObj.transform.localScale = new Vector3(shadowObj.transform.localScale.x, winHight, shadowObj.transform.localScale.z);
			shadowObj.transform.localPosition = new Vector3(shadowObj.transform.localPosition.x, winObj.transform.localPosition.y + MenuCommon.WindowSize.WindowShadowOffset, shadowObj.transform.localPosition.z);
			
			//msg
			GameObject textObj = obj.transform.Find("TextFont").gameObject;
			textObj.GetComponent <AutoScaleLabel>().setString(message);
			// Text, check box and buttons are all placed from the shadow: buttons and check box at
			// its y minus its height plus their offset.
			textObj.transform.localPosition = new Vector3(textObj.transform.localPosition.x, shadowObj.transform.localPosition.y + MenuCommon.WindowSize.ShadowTextOffset, textObj.transform.localPosition.z);
			//check
			mainMenuScriptObject.GetComponent <MainMenuScript>().premiumCheckBoxState = false;
			if (type == MenuCommon.WindowType.YES_NO)
			{
				GameObject check = obj.transform.Find ("CheckBox").gameObject;
				if (check_enable == true)
				{
					check.transform.localPosition = new Vector3(check.transform.localPosition.x, shadowObj.transform.localPosition.y - shadowObj.transform.localScale.y + MenuCommon.WindowSize.ShadowCheckBoxOffset, check.transform.localPosition.z);

					check.transform.Find("check").GetComponent <UISprite>().spriteName = "Menu_CheckBox_3";
					check.transform.Find("text").GetComponent < AutoScaleLabel>().setString(check_message);
					check.SetActive(true);
				}
				else
				{
					check.SetActive(false);
				}
			}

			//type
			menuWindowType = type;
			// For each button, a missing receiver or an empty method name wires it to
			// defaultCloseMenuWindow on mainMenuScriptObject, which plays se1001 and closes the
			// window.
			switch(type)
			{
				case MenuCommon.WindowType.OK:
					GameObject okButtonObj = obj.transform.Find("OKButton").gameObject;
					okButtonObj.transform.localPosition = new Vector3(okButtonObj.transform.localPosition.x, shadowObj.transform.localPosition.y - shadowObj.transform.localScale.y + MenuCommon.WindowSize.ShadowButtonOffset, okButtonObj.transform.localPosition.z);
			
					UIButtonMessage button1 = okButtonObj.transform.Find("Button1").gameObject.GetComponent < UIButtonMessage >();
					//メッセージ表示
					if (event_receiver1 == null || string.IsNullOrEmpty(event_method1))
					{
						button1.target = mainMenuScriptObject;
						button1.functionName = "defaultCloseMenuWindow";
					}
					else
					{
						button1.target = event_receiver1;
						button1.functionName = event_method1;
					}
			
					UILabel buttonText1 = button1.transform.Find("ButtonText").gameObject.GetComponent < UILabel >();
					buttonText1.text = button_label1;
					break;

				// Yes and No get separate targets and labels. The default labels are はい and いいえ.
				case MenuCommon.WindowType.YES_NO:
					GameObject yesButtonObj = obj.transform.Find("YesButton").gameObject;
					yesButtonObj.transform.localPosition = new Vector3(yesButtonObj.transform.localPosition.x, shadowObj.transform.localPosition.y - shadowObj.transform.localScale.y + MenuCommon.WindowSize.ShadowButtonOffset, yesButtonObj.transform.localPosition.z);
			
					UIButtonMessage button1Yes = yesButtonObj.transform.Find("Button1").gameObject.GetComponent < UIButtonMessage >();
					//メッセージ表示
					if (event_receiver1 == null || string.IsNullOrEmpty(event_method1))
					{
						button1Yes.target = mainMenuScriptObject;
						button1Yes.functionName = "defaultCloseMenuWindow";
					}
					else
					{
						button1Yes.target = event_receiver1;
						button1Yes.functionName = event_method1;
					}
			
					UILabel buttonText1YES = button1Yes.transform.Find("ButtonText").gameObject.GetComponent < UILabel >();
					buttonText1YES.text = button_label1;
					GameObject noButtonObj = obj.transform.Find("NoButton").gameObject;
					noButtonObj.transform.localPosition = new Vector3(noButtonObj.transform.localPosition.x, shadowObj.transform.localPosition.y - shadowObj.transform.localScale.y + MenuCommon.WindowSize.ShadowButtonOffset, noButtonObj.transform.localPosition.z);

					UIButtonMessage button2 = noButtonObj.transform.Find("Button2").gameObject.GetComponent < UIButtonMessage >();
					//メッセージ表示
					if (event_receiver2 == null || string.IsNullOrEmpty(event_method2))
					{
						button2.target = mainMenuScriptObject;
						button2.functionName = "defaultCloseMenuWindow";
					}
					else
					{
						button2.target = event_receiver2;
						button2.functionName = event_method2;
					}

					UILabel buttonText2 = button2.transform.Find("ButtonText").gameObject.GetComponent < UILabel >();
					buttonText2.text = button_label2;

					//check enable/disable
					if (check_enable == true)
					{	
						yesButtonObj.GetComponent < ItemTemplateEnabledManager >().setEnabled(false);
						yesButtonObj.transform.Find ("Button1").GetComponent < UIButtonMessage >().enabled = false;
					}
					else
					{
						yesButtonObj.GetComponent < ItemTemplateEnabledManager >().setEnabled(true);
						yesButtonObj.transform.Find ("Button1").GetComponent < UIButtonMessage >().enabled = true;
					}
					break;

				// Any other type logs and returns false. The window has already been resized and
				// menuWindowType set, but it is not activated and the flag is not set.
				default:
					Utility.LogError("ありえない..[" + System.Reflection.MethodBase.GetCurrentMethod().Name + "]");
					return false;
			}
			//表示
			obj.SetActive(true);
			// Set only after a successful setup; closeMenuWindow clears it.
			isMenuWindowDisplay = true;

			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows or hides the tutorial cursor on the OK button. It does nothing unless a window is
	/// displayed and the last window opened by dispMenuWindow was OK.
	/// </summary>
	public static void SetMenuWindowCursor(bool active)
	{
		if (isMenuWindowDisplay == false)
		{
			return;
		}
		if (menuWindowType != MenuCommon.WindowType.OK)
		{
			return;
		}
		GameObject obj = menuWindowList[(int)MenuCommon.WindowType.OK];
		GameObject findObj = obj.transform.Find("OKButton/TutorialSelectCursor").gameObject;

		findObj.SetActive(active);
	}

	/// <summary>
	/// Closes both window kinds and the input mask.
	/// </summary>
	void closeAllWindow()
	{
		closeMenuWindow();
		closeMenuWindowDetail();
		closeMenuInputMask();
	}

	void defaultCloseMenuWindow()
	{
		SoundDrv.PlaySe("se1001");
		closeMenuWindow();
	}

	/// <summary>
	/// Deactivates every menu window, not just the open one, then clears the shared display flag
	/// and closes the input mask.
	/// </summary>
	public static void closeMenuWindow()
	{
		//全て消す
		foreach(KeyValuePair<int, GameObject> obj in menuWindowList)
		{
			obj.Value.SetActive(false);
		}

		isMenuWindowDisplay = false;
		SetMenuWindowCursor(false);
		closeMenuInputMask();
	}

	/// <summary>
	/// Toggles the check box on the YES_NO window. Checking it shows Menu_CheckBox_2 and enables
	/// Yes; unchecking shows Menu_CheckBox_3 and disables Yes. premiumCheckBoxState tracks which
	/// state is current.
	/// </summary>
	void pushPremiumCheckBox()
	{
		SoundDrv.PlaySe("se1001");

		UISprite checkSprite = menuWindowList[(int)MenuCommon.WindowType.YES_NO].transform.Find("CheckBox/check").GetComponent < UISprite >();

		ItemTemplateEnabledManager yesButtonNGUIManager = menuWindowList[(int)MenuCommon.WindowType.YES_NO].transform.Find ("YesButton").GetComponent< ItemTemplateEnabledManager >();
		UIButtonMessage			   yesButton			= yesButtonNGUIManager.transform.Find ("Button1").GetComponent< UIButtonMessage >();

		if (premiumCheckBoxState == true)
		{
			checkSprite.spriteName = "Menu_CheckBox_3";
			yesButtonNGUIManager.setEnabled (false);
			yesButton.enabled = false;
			premiumCheckBoxState = false;

		}
		else
		{
			checkSprite.spriteName = "Menu_CheckBox_2";
			yesButtonNGUIManager.setEnabled (true);
			yesButton.enabled = true;
			premiumCheckBoxState = true;
		}
	}

	//=======================================================================
	//=======================================================================
	// MenuWindowDetail
	//=======================================================================
	//=======================================================================
	//type:MenuCommon.WindowTyp
	public static bool dispMenuWindowDetail(
		MenuCommon.WindowDetailType type, 
		MenuCommon.WindowDetailCategory category, 
		int id, 
		string title_text, 
		string message, 
		Vector2 offset, 
		GameObject event_receiver1 = null, 
		string event_method1 = null, 
		GameObject event_receiver2 = null, 
		string event_method2 = null
	)
	{
		// Same guard and shared flag as dispMenuWindow, so an open menu window also blocks this
		// detail window.
		if (!isMenuWindowDisplay && !bodySceneChangeFlag)
		{
			// An id of 0 is only logged; execution continues to the lookup.
			if (id == 0)
			{
				Utility.Log("Error : dispMenuWindowDetail : id == 0");
			}
			m_pictlogica pictData =  MasterData.PictlogicaData[id];

			GameObject obj = menuWindowDetailList[(int)type];
			obj.transform.localPosition = Vector3.zero;
			// Activated here, before its contents are filled in.
			obj.SetActive(true);

			int line_num = 0;
			if (!string.IsNullOrEmpty(message))
			{
				//改行数をカウント
				string judgeStr = "\n";
				// The same newline count as dispMenuWindow, but a null or empty message gives 0
				// lines and a height of 0.
				line_num = (message.Length - message.Replace(judgeStr, string.Empty).Length) / judgeStr.Length + 1;
			}

			//サイズの計算
			float winHight = MenuCommon.WindowSize.DetailWindowTextLineHeight * line_num;
			Utility.Log(winHight);
			//ClearIcon
			GameObject clearIcon_0 = obj.transform.Find("PictClearIcon").gameObject;
			GameObject clearIcon_1 = obj.transform.Find("PictClear").gameObject;
			// Plate state is looked up by DispId. A perfect clear shows gold icons, a plain clear
			// silver, and no clear hides both.
			if(MenuCommon.PlateDataDict[pictData.DispId].IsClear)
			{
				clearIcon_0.SetActive(true);
				clearIcon_1.SetActive(true);
				if (MenuCommon.PlateDataDict[pictData.DispId].IsPerfect)
				{
					clearIcon_0.GetComponent <UISprite>().spriteName = "Menu_GoldClear_0";
					clearIcon_1.GetComponent <UISprite>().spriteName = "Menu_GoldClear_1";
				}
				else
				{
					clearIcon_0.GetComponent <UISprite>().spriteName = "Menu_SilverClear_0";
					clearIcon_1.GetComponent <UISprite>().spriteName = "Menu_SilverClear_1";
				}
			}
			else
			{
				clearIcon_0.SetActive(false);
				clearIcon_1.SetActive(false);
			}
			//CharaNum
			GameObject idText = obj.transform.Find("Text_CharaNum").gameObject;
			// DispId is zero-padded to three digits: 7 gives "No.007".
			idText.GetComponent <UILabel>().text = string.Format("No.{0:000}", pictData.DispId);
			//CharaName
			GameObject nameText = obj.transform.Find("Text_CharaName").gameObject;
			nameText.GetComponent <UILabel>().text = title_text;
			//QuestionSize
			int size = pictData.Size;
			GameObject sizeText = obj.transform.Find("Text_QuestionSize").gameObject;
			sizeText.GetComponent <UILabel>().text = string.Format("{0}マス×{0}マス", size, size);

			//char image
			GameObject charaMask = obj.transform.Find("DetailCharacter").gameObject;
			switch(category)
			{
				case MenuCommon.WindowDetailCategory.Charcter:
					charaMask.GetComponentInChildren <UISprite>().atlas = AssetLoader.GetCharaAtlas();
					// The gid is padded to three digits: 5 gives "Menu_Job_005_0". Only the
					// Charcter category sets the image.
					charaMask.GetComponentInChildren <UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", MasterData.getCharacterGid(pictData.Id));
					break;
			}

			//PerfectClearTime
			GameObject textPerfectLabel = obj.transform.Find("Text00").gameObject;
			GameObject textPerfectClear = obj.transform.Find("Text_PerfectClear").gameObject;
			if(MenuCommon.PlateDataDict[pictData.DispId].IsClear)
			{
				if(MenuCommon.PlateDataDict[pictData.DispId].IsPerfect)
				{
					textPerfectLabel.SetActive(false);
					textPerfectClear.SetActive(true);
					int min = 0;
					int sec = 0;
					// ClearRecord is split into minutes and seconds: 135 gives 2 and 15, shown "02
					// : 15". A negative record shows "99 : 99".
					if(MenuCommon.PlateDataDict[pictData.DispId].ClearRecord >= 0)
					{
						min = MenuCommon.PlateDataDict[pictData.DispId].ClearRecord / 60;
						sec = MenuCommon.PlateDataDict[pictData.DispId].ClearRecord - min * 60;
					}
					else
					{
						min = 99;
						sec = 99;
					}
					textPerfectClear.transform.Find("TextPerfectClearTime").GetComponent <UILabel>().text = string.Format("{0:D2} : {1:D2}", min, sec);
				}
				else
				{
					textPerfectLabel.SetActive(true);
					textPerfectLabel.GetComponent <UILabel>().text = "ノーミスクリアで報酬がパワーアップ！";
					textPerfectClear.SetActive(false);
				}
			}
			else
			{
				textPerfectLabel.SetActive(true);
				textPerfectLabel.GetComponent <UILabel>().text = string.Format("クリアで{0}に1回報酬を獲得できます。", MenuCommon.getPictlogicaRewardIntervalText());
				textPerfectClear.SetActive(false);
			}

			//warning text
			GameObject warningCaution = obj.transform.Find("TextTime").gameObject;
			warningCaution.GetComponent <UILabel>().text = message;

			//warning reward
			GameObject warningReward = obj.transform.Find("TextWarning").gameObject;
			warningReward.GetComponent <UILabel>().text = string.Format("※アイテムを獲得できるのは{0}に1回です。", MenuCommon.getPictlogicaRewardIntervalText());

			//Reward
			if(pictData.ElementNum==0 && pictData.GilNum==0)
			{
				obj.transform.Find("RewardSingle").gameObject.SetActive(true);
				obj.transform.Find("RewardDouble").gameObject.SetActive(false);
				GameObject rewardSingle_Icon = obj.transform.Find("RewardSingle/GetItem_Slot_Drop").gameObject;
				string iconSprName = MenuCommon.GetIconSprName(pictData.ItemType, pictData.ItemId);
				rewardSingle_Icon.GetComponent <UISprite>().atlas = AssetLoader.GetItemAtlas();
				rewardSingle_Icon.GetComponent <UISprite>().spriteName = iconSprName;
				GameObject rewardSingle_Num = obj.transform.Find("RewardSingle/Text_GetItemNum").gameObject;
				int itemNum;
				if(MenuCommon.PlateDataDict[pictData.DispId].IsPerfect)
				{
					itemNum = pictData.PerfectItemNum;
				}
				else
				{
					itemNum = pictData.ItemNum;
				}
				rewardSingle_Num.GetComponent <UILabel>().text = itemNum.ToString();
			}
			else
			{
				int eleNum;
				int gilNum;
				// The perfect counts replace the base ones once the plate is perfect.
				if(!MenuCommon.PlateDataDict[pictData.DispId].IsPerfect)
				{
					eleNum = pictData.ElementNum; 
					gilNum = pictData.GilNum;
				}
				else
				{
					eleNum = pictData.PerfectElementNum; 
					gilNum = pictData.PerfectGilNum;
				}
				// Both counts positive uses the two-slot layout. Otherwise the single slot shows
				// whichever is positive.
				if(eleNum > 0 && gilNum > 0)
				{
					obj.transform.Find("RewardSingle").gameObject.SetActive(false);
					obj.transform.Find("RewardDouble").gameObject.SetActive(true);
					UISprite rewardDouble_Icon1 = obj.transform.Find("RewardDouble/Item1/Icon").GetComponent <UISprite>();
					rewardDouble_Icon1.atlas = AssetLoader.GetItemAtlas();
					rewardDouble_Icon1.spriteName = MenuCommon.GetIconSprName((int)Define.eItemType.element, pictData.ElementId);
					UILabel rewardDouble_Num1= obj.transform.Find("RewardDouble/Item1/Num").GetComponent <UILabel>();
					rewardDouble_Num1.text = eleNum.ToString();
					UISprite rewardDouble_Icon2 = obj.transform.Find("RewardDouble/Item2/Icon").GetComponent <UISprite>();
					rewardDouble_Icon2.atlas = AssetLoader.GetItemAtlas();
					rewardDouble_Icon2.spriteName = MenuCommon.GetIconSprName((int)Define.eItemType.gil, 0);
					UILabel rewardDouble_Num2= obj.transform.Find("RewardDouble/Item2/Num").GetComponent <UILabel>();
					rewardDouble_Num2.text = gilNum.ToString();
				}
				else
				{
					obj.transform.Find("RewardSingle").gameObject.SetActive(true);
					obj.transform.Find("RewardDouble").gameObject.SetActive(false);
					UISprite rewardSingle_Icon = obj.transform.Find("RewardSingle/GetItem_Slot_Drop").GetComponent <UISprite>();
					rewardSingle_Icon.atlas = AssetLoader.GetItemAtlas();
					// Element wins when its count is positive; otherwise gil is shown.
					Define.eItemType ite = ((eleNum > 0) ? Define.eItemType.element : Define.eItemType.gil);
					rewardSingle_Icon.spriteName = MenuCommon.GetIconSprName((int)ite, pictData.ElementId);
					UILabel rewardSingle_Num= obj.transform.Find("RewardSingle/Text_GetItemNum").GetComponent <UILabel>();
					rewardSingle_Num.text = ((eleNum > 0) ? eleNum : gilNum).ToString();
				}
			}

			//buttonEvent
			switch(type)
			{
				case MenuCommon.WindowDetailType.Yes_No:
					GameObject yesButtonObj = obj.transform.Find("YesButton").gameObject;

					UIButtonMessage button1 = yesButtonObj.transform.Find("Button1").gameObject.GetComponent < UIButtonMessage >();
					//メッセージ表示
					if (event_receiver1 == null || string.IsNullOrEmpty(event_method1))
					{
						button1.target = mainMenuScriptObject;
						button1.functionName = "defaultCloseMenuWindowDetail";
					}
					else
					{
						button1.target = event_receiver1;
						button1.functionName = event_method1;
					}

					GameObject noButtonObj = obj.transform.Find("NoButton").gameObject;

					UIButtonMessage button2 = noButtonObj.transform.Find("Button2").gameObject.GetComponent < UIButtonMessage >();
					//メッセージ表示
					if (event_receiver2 == null || string.IsNullOrEmpty(event_method2))
					{
						button2.target = mainMenuScriptObject;
						button2.functionName = "defaultCloseMenuWindowDetail";
					}
					else
					{
						button2.target = event_receiver2;
						button2.functionName = event_method2;
					}
					break;

				default:
					Utility.LogError("ありえない..[" + System.Reflection.MethodBase.GetCurrentMethod().Name + "]");
					return false;
			}

			//表示
			isMenuWindowDisplay = true;

			return true;
		}
		return false;
	}

	void defaultCloseMenuWindowDetail()
	{
		SoundDrv.PlaySe("se1001");
		closeMenuWindowDetail();
	}

	/// <summary>
	/// Deactivates every detail window and clears the shared flag, which is also the flag
	/// dispMenuWindow sets, then closes the input mask.
	/// </summary>
	public static void closeMenuWindowDetail()
	{
		//全て消す
		foreach(KeyValuePair<int, GameObject> obj in menuWindowDetailList)
		{
			obj.Value.SetActive(false);
		}
		isMenuWindowDisplay = false;
		closeMenuInputMask();
	}

	//=======================================================================
	//=======================================================================
	// FriendMail
	//=======================================================================
	//=======================================================================
	public static Friend_MailWindow getFriendMailWindow()
	{
		// Returns the Friend_MailWindow component on the read-mail window object.
		return readMailWindow.GetComponent <Friend_MailWindow >();
	}

	/// <summary>
	/// Uses its own isMailWindowDisplay flag, separate from the menu window flag. It resets the
	/// window to the origin, activates it, and returns false if it is already shown.
	/// </summary>
	public static bool dispReadMaillWindow()
	{
		if(!isMailWindowDisplay)
		{
			readMailWindow.transform.localPosition = Vector3.zero;
			readMailWindow.SetActive(true);
			isMailWindowDisplay = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Plays se1001 and then closes the read-mail window, mirroring defaultCloseMenuWindow.
	/// </summary>
	void defaultCloseReadMailWindow()
	{
		SoundDrv.PlaySe("se1001");
		closeReadMailWindow();
	}
}
