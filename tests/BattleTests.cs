using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The quest battle: a quest started from the main menu is fought to its clear, and the rules it rests on.</summary>
public class BattleTests : IDisposable
{
	GameServer server;
	public BattleTests() { server = Game.StartServer(); }
	public void Dispose() { server.Stop(); }

	static object Field(object o, string name)
	{
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
		return o.GetType().GetField(name, flags).GetValue(o);
	}

	static void StartToMainMenu()
	{
		Game.Start();
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(EngineLoop.Tap("Title/StartButton"));
		Assert.True(EngineLoop.RunUntil(() => Menu_DownloadingScript.FlowPhase == Menu_DownloadingScript.DLMenuPhase.NameInput, 300));
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/Input"));
		Input.TypeText("Tester");
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/OkButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 900));
	}

	// ---- the jobs, from the start ------------------------------------------------------------

	[Fact]
	public void AQuestStartedFromTheMenuIsFoughtAndCleared()
	{
		StartToMainMenu();
		// quest group 1, level 1 chosen on the quest screens; the party screen's start (no guest) sets the stage and calls Quest_start
		Menu_QuestScript.SelectMapID = 1; Menu_QuestScript.SelectQuestID = 1;
		MenuItemUtility.itemPushFunc(MenuCommon.MenuType.StartingQuest, -1, null, false);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 600));
		QuestionController puzzle = GameObject.Find("Anchor/Picross").GetComponent<QuestionController>();
		QuestMain main = GameObject.Find("Anchor/Picross").GetComponent<QuestMain>();
		// the quest's monsters stand with their master HP
		Assert.True(EngineLoop.RunUntil(() => Field(main, "mState").ToString() == "puzzle", 600));
		Assert.True(GameResData.enemy[0].hp > 0);
		float first = GameResData.enemy[0].hp;
		bool hit = false;
		for (int turn = 0; turn < 30 && Field(main, "mState").ToString() != "clear"; turn++)
		{
			EngineLoop.RunUntil(() => Field(main, "mState").ToString() == "puzzle" || Field(main, "mState").ToString() == "clear", 600);
			if (Field(main, "mState").ToString() == "puzzle") puzzle.DebugPictClear();
			EngineLoop.RunFrames(30);
			if (GameResData.enemy[0].hp < first) hit = true;
		}
		Assert.True(hit);
		Assert.Equal("clear", Field(main, "mState").ToString());
		Assert.True(EngineLoop.RunUntil(() => QuestClearMain.questClearAPIFinished, 600));
		Assert.Empty(EngineLoop.Errors);
	}

	// ---- rules the jobs rest on --------------------------------------------------------------

	static GameObject Fighter(bool isPlayer, Action<GameResData.CharaStatus> set)
	{
		GameResData.CharaStatus s = new GameResData.CharaStatus();
		set(s);
		GameObject g = new GameObject(isPlayer ? "player" : "enemy");
		BattleCharaCommon c = g.AddComponent<BattleCharaCommon>();
		c.Initialize(s, 0, g);
		c.SetCharacterType(isPlayer);
		return g;
	}

	static void NeutralLeader() { GameResData.leaderSkill = new GameResData.LeaderSkillBonus(); }

	[Fact]
	public void AnEnemyHitIsCutByTheTargetsDefence()
	{
		NeutralLeader();
		GameObject enemy = Fighter(false, s => { s.atk = 200; s.damageType = Define.eDamageType.normal; });
		GameObject target = Fighter(false, s => { s.def = 100; });
		for (int i = 0; i < 20; i++)
		{
			DamageController.DamageData d = DamageController.CalcDamageNum(enemy, target, 0);
			// 200 * 100 / (100 + 100) = 100, with the ±5% spread
			Assert.InRange(d.damageNum, 95, 105);
			Assert.True(d.isDamage);
		}
	}

	[Fact]
	public void AMagicHitUsesMagicDefenceAndSkipsPhysicalDefence()
	{
		NeutralLeader();
		GameObject enemy = Fighter(false, s => { s.atk = 200; s.damageType = Define.eDamageType.magic; });
		GameObject target = Fighter(false, s => { s.def = 1000; s.mdef = 300; });
		DamageController.DamageData d = DamageController.CalcDamageNum(enemy, target, 0);
		Assert.InRange(d.damageNum, 47, 53);	// 200 * 100 / 400 = 50
	}

	[Fact]
	public void ABlindEnemyMissesAndAnEvasiveCharacterDodges()
	{
		NeutralLeader();
		GameObject blind = Fighter(false, s => { s.atk = 200; s.hitDown = 100; });
		GameObject target = Fighter(false, s => { });
		Assert.Equal((int)Define.eDamageNum.miss, DamageController.CalcDamageNum(blind, target, 0).damageNum);
		GameObject enemy = Fighter(false, s => { s.atk = 200; });
		GameObject dodger = Fighter(true, s => { s.avoid = 100; });
		Assert.Equal((int)Define.eDamageNum.miss, DamageController.CalcDamageNum(enemy, dodger, 0).damageNum);
	}

	[Fact]
	public void AnElementalAbilityIsWeakOrResistedByTheTargetsAttributes()
	{
		NeutralLeader();
		GameResData.CharaAbilityData abi = new GameResData.CharaAbilityData();
		abi.data = new GameResData.CommandAbilityData();
		abi.data.attackType = Define.eAbilityAttackType.attack;
		abi.data.effectType = Define.eAbilityEffectType.damage;
		abi.data.effectValue = 100;
		abi.data.attr[(int)Define.eCharaAttr.fire] = 1;
		GameObject caster = Fighter(false, s => { s.strength = 100; });
		GameObject weak = Fighter(false, s => { s.weakAttribute = new int[8]; s.weakAttribute[(int)Define.eCharaAttr.fire] = 1; });
		GameObject resist = Fighter(false, s => { s.resistAttribute = new int[8]; s.resistAttribute[(int)Define.eCharaAttr.fire] = 50; });
		GameObject plain = Fighter(false, s => { });
		DamageController.DamageData w = DamageController.CalcAbilityValue(abi, caster, weak, 1f);
		DamageController.DamageData r = DamageController.CalcAbilityValue(abi, caster, resist, 1f);
		DamageController.DamageData n = DamageController.CalcAbilityValue(abi, caster, plain, 1f);
		Assert.Equal(DamageController.eDamageResultType.weak, w.param);
		Assert.Equal(DamageController.eDamageResultType.resist, r.param);
		Assert.Equal(DamageController.eDamageResultType.normal, n.param);
		Assert.InRange(w.damageNum, 285, 315);	// 200 * 1.5
		Assert.InRange(n.damageNum, 190, 210);
		Assert.InRange(r.damageNum, 95, 105);	// 200 * 50%
	}

	[Fact]
	public void TheActionQueueRunsInEntryOrderAndANextInsertGoesBehindItsKind()
	{
		BattleController bc = new GameObject("BattleMain").AddComponent<BattleController>();
		GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
		bc.EntryAction(a, null, BattleController.ActionType.attack, 0, null, false);
		bc.InsertAction(b, null, BattleController.ActionType.skill, 0, false);
		bc.InsertAction(c, null, BattleController.ActionType.skill, 0, true);
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
		var list = (System.Collections.IList)typeof(BattleController).GetField("mActionList", flags).GetValue(bc);
		var names = new List<string>();
		foreach (object x in list) names.Add(((GameObject)x.GetType().GetField("actor", flags).GetValue(x)).name);
		Assert.Equal(new[] { "b", "c", "a" }, names.ToArray());
		Assert.True(bc.IsAction());
		bc.ResetStack();
		Assert.False(bc.IsAction());
	}

	// jobs 5 and 6

	static string State(QuestMain main) { return Field(main, "mState").ToString(); }

	// Starts quest 1-1 from the main menu and plays turns (each puzzle solved) until the state asked for.
	static QuestMain FightUntil(Func<QuestMain, bool> done, bool start = true)
	{
		if (start)
		{
			Menu_QuestScript.SelectMapID = 1; Menu_QuestScript.SelectQuestID = 1;
			MenuItemUtility.itemPushFunc(MenuCommon.MenuType.StartingQuest, -1, null, false);
		}
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 600));
		QuestionController puzzle = GameObject.Find("Anchor/Picross").GetComponent<QuestionController>();
		QuestMain main = GameObject.Find("Anchor/Picross").GetComponent<QuestMain>();
		for (int turn = 0; turn < 40 && !done(main); turn++)
		{
			EngineLoop.RunUntil(() => State(main) == "puzzle" || done(main), 600);
			if (!done(main)) puzzle.DebugPictClear();
			EngineLoop.RunFrames(1);
		}
		Assert.True(done(main), State(main) + " hp " + HpController.GetNowHp() + " input " + Field(puzzle, "mIsInputEnable") + " tutorial " + TutorialCommon.IsActive() + "\n" + string.Join("\n", EngineLoop.Errors));
		return main;
	}

	[Fact]
	public void AClearedQuestShowsTheResultsAndGoesBackToTheMenu()
	{
		StartToMainMenu();
		GameServer.Player player = System.Linq.Enumerable.Single(server.Players.Values);
		player.Data["core"]["exp"] = 90;	// the quest's 20 take the player to rank 2
		int items = player.Data["item"].AsArray().Count;
		FightUntil(m => State(m) == "clear");
		const string Clear = "Anchor/Picross/gobjQuestClear";
		// the experience counts up, then the rank up shows; a tap closes it and the cleared mission shows
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(Clear + "/gobjRankUpWindow") != null, 600));
		Assert.Equal("2", GameObject.Find(Clear + "/gobjRankUpWindow/textRankAfter").GetComponent<UILabel>().text);
		Assert.Equal("220", GameObject.Find(Clear + "/gobjDropItemWindow/textGil").GetComponent<UILabel>().text);
		// the party's characters got the monsters' 40 experience: 60 to the next level (100) left
		Assert.Equal("60", GameObject.Find(Clear + "/gobjCharaController/gobjCharaBase/textExp").GetComponent<UILabel>().text);
		Assert.Equal(40, MenuCommon.UserUnit.PossData["c1"].Exp);
		EngineLoop.Tap(null);
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(Clear + "/gobjMissionWindow/ConfirmButton") != null, 60));
		Assert.Equal("はじまりの森 1をクリアする", GameObject.Find(Clear + "/gobjMissionWindow/gobjMissionListParent/Item0/Text_MissionData").GetComponent<UILabel>().text);
		Assert.True(EngineLoop.Tap(Clear + "/gobjMissionWindow/ConfirmButton"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(Clear + "/gobjNextBtn") != null, 60));
		Assert.True(EngineLoop.Tap(Clear + "/gobjNextBtn"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 600));
		// the server keeps the new rank, the gil of the battles, monsters and mission, the drops, the clear; the header shows them
		Assert.Equal(2, (int)player.Data["core"]["rank"]);
		Assert.Equal(1000 + 220 + 100, (int)player.Data["point"]["gil"]);
		Assert.Equal(items + QuestResData.dropData.dropItem.Count, player.Data["item"].AsArray().Count);
		Assert.Equal(1, (int)player.Data["quest_progress"][0]["clear_num"]);
		const string Header = "Header Footer Camera/Anchor_Top/Header/";
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(Header + "EXP/TextFont_RankNum")?.GetComponent<UILabel>().text == "2", 120));
		Assert.Equal("1320", GameObject.Find(Header + "Gil").GetComponent<UILabel>().text);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ABattleQuitMidwayIsResumedAtTheNextStart()
	{
		StartToMainMenu();
		// the first battle won (its two monsters' elements gained); the second battle's first puzzle is up and the battle saved
		QuestMain main = FightUntil(m => State(m) == "puzzle" && QuestResData.resumeBattle.BattleNum == 1);
		Assert.Equal(500, GameResData.enemy[0].hp);
		int partyHp = HpController.GetNowHp();
		// the program quits; a new start logs in again and goes back into the battle
		Game.Start(keepData: true);
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(QuestResData.resumeBattle.IsPlaying);
		Assert.True(EngineLoop.Tap("Title/StartButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 1200), string.Join("\n", EngineLoop.Errors));
		main = GameObject.Find("Anchor/Picross").GetComponent<QuestMain>();
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 600), State(main) + string.Join("\n", EngineLoop.Errors));
		Assert.Equal(1, GameObject.Find("BattleMain").GetComponent<BattleController>().GetNowBattleId());
		Assert.Equal(500, GameResData.enemy[0].hp);
		Assert.Equal(partyHp, HpController.GetNowHp());
		Assert.Equal(2, (int)QuestResData.dropData.element[1]);
		// and is fought on to the clear
		FightUntil(m => State(m) == "clear", false);
		Assert.True(EngineLoop.RunUntil(() => QuestClearMain.questClearAPIFinished, 600));
		Assert.Equal(new[] { 0, 2, 1, 0, 0, 0 }, Array.ConvertAll(QuestResData.dropData.element, e => (int)e));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ABattleTheServerNoLongerHoldsIsDroppedAtTheNextStart()
	{
		StartToMainMenu();
		FightUntil(m => State(m) == "puzzle");
		Assert.True(QuestResData.resumeBattle.IsPlaying);
		server.Quests.Clear();
		Game.Start(keepData: true);
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(EngineLoop.Tap("Title/StartButton"));
		// the server answers that the quest can't go on: the save is emptied and the menu opens
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 1200));
		EngineLoop.RunFrames(120);
		Assert.Equal("MainMenu", EngineLoop.ActiveSceneName);
		Assert.False(QuestResData.resumeBattle.IsPlaying);
		Assert.False(SaveLoadUtility.LoadFile<ResumeData.BattleResume>(ResumeData.QuestBattleResumeDataFileName).IsPlaying);
		Assert.Empty(EngineLoop.Errors);
	}
}
