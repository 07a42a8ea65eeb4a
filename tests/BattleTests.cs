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
		Game.StartAsNewPlayer();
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
		QuestResData.memento.gaugeUp = 25;	// four hits fill the break gauge in this short quest
		bool hit = false, broke = false;
		// the next board (the first after the tutorial's) is a fever board at the master's rate: full at 100
		m_battle_pictlogica row = MasterData.BattlePictlogicaData[main.GetComponent<QuestionCreater>().GetDifficulty()];
		int rate = row.FeverRate;
		row.FeverRate = 100;
		for (int turn = 0; turn < 30 && Field(main, "mState").ToString() != "clear"; turn++)
		{
			EngineLoop.RunUntil(() => { broke |= BreakGauge.IsBreakActive(); return Field(main, "mState").ToString() == "puzzle" || Field(main, "mState").ToString() == "clear"; }, 600);
			if (turn == 1)
			{
				for (int i = 0; i < 25; i++) Assert.True(((PrsEditor.Prs_Play)Field(main, "mPrs")).GetIsNuri(i % 5, i / 5));
				row.FeverRate = rate;
			}
			if (Field(main, "mState").ToString() == "puzzle") puzzle.DebugPictClear();
			if (turn == 0)	// each member's row sends it out; the empty slots' rows send no one
				for (int i = 0; i < Define.PartyMax; i++)
					Assert.Equal(GameResData.player[i].enable, BattleCommon.GetPlayerObject(i).GetComponent<PlayerChara>().GetSortieNum() > 0);
			EngineLoop.RunFrames(30);
			if (GameResData.enemy[0].hp < first) hit = true;
		}
		Assert.True(hit);
		Assert.True(broke);	// the party's hits fill the break gauge, and a full gauge breaks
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

	// Starts quest 1-quest from the main menu and plays turns (each puzzle solved) until the state asked for.
	static QuestMain FightUntil(Func<QuestMain, bool> done, bool start = true, int quest = 1)
	{
		if (start)
		{
			Menu_QuestScript.SelectMapID = 1; Menu_QuestScript.SelectQuestID = quest;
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
		// quest 2: two battles won (their monsters' elements gained); the boss battle's first puzzle is up and the battle saved,
		// with the premium gauge, the ability charges, the break gauge and the job skill's gains the party has
		QuestMain main = FightUntil(m => State(m) == "puzzle" && QuestResData.resumeBattle.BattleNum == 2, true, 2);
		Assert.Equal(1500, GameResData.enemy[0].hp);
		// a member poisoned (as the boss's hits do) plays a turn: its end saves the poison with the turns it has left
		PlayerChara first = BattleCommon.GetPlayerObject(0).GetComponent<PlayerChara>();
		first.SetDebuffState(Define.eStateEffectId.poison, 3, 10);
		PlayTurn(main);
		PlayerCharaDebuffController.DebuffData poison = first.GetDebuffDataOne(Define.eStateEffectId.poison);
		Assert.Equal(2, poison.turn);
		int bossHp = (int)GameResData.enemy[0].hp, partyHp = HpController.GetNowHp(), premium = GameResData.player[0].premiumData.point, strUp = GameResData.player[0].skillBonus.strUp;
		int[] charges = (int[])GameResData.player[1].abilityCnt.Clone();
		float gauge = BreakGauge.GetBreakRate();
		Assert.True(premium > 0 && charges[0] > 0 && gauge > 0 && strUp > 0);
		// the program quits; a new start logs in again and goes back into the battle
		Game.Start(keepData: true);
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(QuestResData.resumeBattle.IsPlaying);
		Assert.True(EngineLoop.Tap("Title/StartButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 1200), string.Join("\n", EngineLoop.Errors));
		main = GameObject.Find("Anchor/Picross").GetComponent<QuestMain>();
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 600), State(main) + string.Join("\n", EngineLoop.Errors));
		Assert.Equal(2, GameObject.Find("BattleMain").GetComponent<BattleController>().GetNowBattleId());
		Assert.Equal(bossHp, GameResData.enemy[0].hp);
		Assert.Equal(partyHp, HpController.GetNowHp());
		Assert.Equal(poison, BattleCommon.GetPlayerObject(0).GetComponent<PlayerChara>().GetDebuffDataOne(Define.eStateEffectId.poison));
		Assert.Equal(premium, GameResData.player[0].premiumData.point);
		Assert.Equal(charges, GameResData.player[1].abilityCnt);
		Assert.Equal(gauge, BreakGauge.GetBreakRate());
		Assert.Equal(strUp, GameResData.player[0].skillBonus.strUp);	// the job skill's gains (熱血)
		Assert.Equal(3, (int)QuestResData.dropData.element[1]);
		// and is fought on to the clear
		FightUntil(m => State(m) == "clear", false);
		Assert.True(EngineLoop.RunUntil(() => QuestClearMain.questClearAPIFinished, 600));
		Assert.Equal(new[] { 0, 3, 1, 1, 0, 0 }, Array.ConvertAll(QuestResData.dropData.element, e => (int)e));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ABattleTheServerNoLongerHoldsIsDroppedAtTheNextStart()
	{
		StartToMainMenu();
		FightUntil(m => State(m) == "puzzle");
		Assert.True(QuestResData.resumeBattle.IsPlaying);
		server.Quests.Clear();
		Game.StartAgain();
		// the server answers that the quest can't go on: the save is emptied and the menu opens
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 1200));
		EngineLoop.RunFrames(120);
		Assert.Equal("MainMenu", EngineLoop.ActiveSceneName);
		Assert.False(QuestResData.resumeBattle.IsPlaying);
		Assert.False(SaveLoadUtility.LoadFile<ResumeData.BattleResume>(ResumeData.QuestBattleResumeDataFileName).IsPlaying);
		Assert.Empty(EngineLoop.Errors);
	}
	// jobs 3 and 4

	static QuestMain StartQuest(int quest)
	{
		StartToMainMenu();
		Menu_QuestScript.SelectMapID = 1; Menu_QuestScript.SelectQuestID = quest;
		MenuItemUtility.itemPushFunc(MenuCommon.MenuType.StartingQuest, -1, null, false);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 600));
		QuestMain main = GameObject.Find("Anchor/Picross").GetComponent<QuestMain>();
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 600));
		return main;
	}


	// the board solved: the party's and the enemies' turn, until the next board or the continue window
	static void PlayTurn(QuestMain main)
	{
		main.GetComponent<QuestionController>().DebugPictClear();
		Assert.True(EngineLoop.RunUntil(() => State(main) != "puzzle", 60));
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle" || State(main) == "continueWait", 1500), State(main));
	}

	static float EnemyHp()
	{
		float hp = 0;
		for (int i = 0; i < 6; i++) if (GameResData.enemy[i] != null) hp += GameResData.enemy[i].hp;
		return hp;
	}

	[Fact]
	public void AnAbilityChargedByThePuzzleIsUsedByTappingItsPortraitAndHits()
	{
		QuestMain main = StartQuest(1);
		const string Portrait = "GameObj/AttributeChara/gobjChara0/gobjChara";
		GameResData.CharaAbilityData fire = GameResData.player[0].abilityData[0];
		// the first member's equipped ability needs two painted cells; a tap before that does nothing
		Assert.Equal(2, fire.invocSet);
		Assert.False(fire.isReady);
		Assert.True(EngineLoop.Tap(Portrait));
		Assert.False(fire.isReady);
		PlayTurn(main);
		Assert.True(fire.isReady);
		float before = EnemyHp();
		Assert.True(EngineLoop.Tap(Portrait));
		Assert.True(EngineLoop.RunUntil(() => EnemyHp() < before, 600));
		Assert.Contains("\"ファイア\"", EngineLoop.Show());	// the ability's name in the message window
		// the gauge starts again and the puzzle goes on
		Assert.False(fire.isReady);
		Assert.Equal(0, GameResData.player[0].abilityCnt[0]);
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 900));
		Assert.Empty(EngineLoop.Errors);
	}

	// quest 1's second battle: its monster (master operation 2) counters a normal attack once
	[Fact]
	public void AMonsterCountersItsAttackerRightAfterTheHit()
	{
		QuestMain main = StartQuest(1);
		BattleController bc = GameObject.Find("BattleMain").GetComponent<BattleController>();
		while (bc.GetNowBattleId() == 0) PlayTurn(main);
		HitSoftly();
		// the swordsman's hits with his job skill (熱血) are a job skill's, which this counter does not answer
		GameResData.player[0].skillData.id = Define.eSkill.none;
		GameResData.CharaOperation counter = GameResData.enemy[0].operationData.Find(op => op.outId == Define.eCharaOpOut.counter);
		Assert.Equal(1, counter.validNum);
		int hp = HpController.GetNowHp();
		// the actions as they start: the party's first attack, then the monster's counter at that character, the party's next
		var started = new List<(GameObject actor, BattleController.ActionArg arg, int hp)>();
		object last = null;
		bool said = false;
		int at = -1;
		main.GetComponent<QuestionController>().DebugPictClear();
		EngineLoop.RunUntil(() =>
		{
			said |= GameObject.Find("MsgWindow/gobjMessage")?.GetComponent<UILabel>().text == "反撃！";	// the operation's battle message
			object now = Field(bc, "mNowAction");
			if (now != null && now != last) started.Add(((GameObject)Field(now, "actor"), (BattleController.ActionArg)Field(now, "arg"), HpController.GetNowHp()));
			last = now;
			at = started.FindIndex(action => !action.actor.GetComponent<BattleCharaCommon>().IsPlayer());
			return at >= 0 && started.Count == at + 2;
		}, 900);
		Assert.True(at > 0 && started.Count == at + 2);
		Assert.True(started[at - 1].actor.GetComponent<BattleCharaCommon>().IsPlayer());
		Assert.Equal(0, started[at].actor.GetComponent<Enemy>().GetId());
		Assert.Equal(Define.eCharaOpOut.counter, GameResData.enemy[0].operationData[started[at].arg.operationIndex].outId);
		Assert.Same(started[at - 1].actor, started[at].arg.targetObject);
		Assert.True(started[at + 1].actor.GetComponent<BattleCharaCommon>().IsPlayer());
		Assert.True(started[at + 1].hp < hp);
		Assert.True(said);
		Assert.Equal(0, counter.validNum);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void TheLeaderSkillJobSkillAbilitiesAndPremiumSkillRunInTheBattle()
	{
		QuestMain main = StartQuest(2);
		// the leader's skill (力の号令, level 1: +10%) raises the party's strength from the battle's start
		Assert.True(GameResData.player[0].leaderSkillData.isActive);
		Assert.Equal(1.1f, LeaderSkill.GetRate(Define.eLeaderSkillOut.lo002_StrUp), 3);
		// the swordsman's job skill (熱血, the master character's skill) adds 10% of his attack with each attack he makes in a turn
		Assert.Equal(Define.eSkill.s001_OverPower, GameResData.player[0].skillData.id);
		main.GetComponent<QuestionController>().DebugPictClear();
		Assert.True(EngineLoop.RunUntil(() => GameResData.player[0].skillBonus.strUp > 0, 600));
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 1500));
		// the second member's heal ability, charged by the puzzle, gives back the party's HP
		HpController.SetHp(HpController.GetMaxHp() / 2);
		int hp = HpController.GetNowHp();
		Assert.True(EngineLoop.Tap("GameObj/AttributeChara/gobjChara1/gobjChara"));
		Assert.True(EngineLoop.RunUntil(() => HpController.GetNowHp() > hp, 600), string.Join("\n", EngineLoop.Errors));
		// a buff ability (ブレイブ: strength +30 for 3 turns) puts its state on the party
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 900));
		int stacks = GameResData.player[0].skillBonus.skillQuest;	// 熱血's count, which his own buff and debuff leave as they are
		BattleCommon.GetPlayerController().GetComponent<PlayerCharaController>().SetCommandAbilityPoint(0, true, 3);
		Assert.True(EngineLoop.Tap("GameObj/AttributeChara/gobjChara0/gobjChara"));
		Assert.True(EngineLoop.RunUntil(() => AbilityStateController.GetStateValue(true, Define.eAbilityEffectType.atk) == 30f, 600));
		// a debuff ability (スロウ: the enemies' action gauge fills 0.3 a turn slower, for 3 turns) puts its state on the enemies
		// by the swordsman again in the same turn: already on the field, he does not come in again
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle" && !GameObject.Find("BattleMain").GetComponent<BattleController>().IsAction(), 900));
		BattleCommon.GetPlayerController().GetComponent<PlayerCharaController>().SetCommandAbilityPoint(0, true, 4);
		Assert.True(EngineLoop.Tap("GameObj/AttributeChara/gobjChara0/gobjChara"));
		Assert.True(EngineLoop.RunUntil(() => AbilityStateController.GetStateValue(false, Define.eAbilityEffectType.slow) == 3f, 600));
		Assert.True(EngineLoop.RunUntil(() => !GameObject.Find("BattleMain").GetComponent<BattleController>().IsAction(), 600));
		Assert.True(stacks > 0);
		Assert.Equal(stacks, GameResData.player[0].skillBonus.skillQuest);
		// both sides' states count down a turn at each turn's end (their icons' numbers) and end at 0
		HitSoftly();
		int slow = Array.FindIndex(GameResData.enemyPartyEffect, e => e.enable && e.effectType == Define.eAbilityEffectType.slow);
		PlayTurn(main);
		Assert.Equal(2, AbilityStateController.GetActiveAbilityTurn(true, Define.eAbilityEffectType.atk));
		Assert.Equal(2, AbilityStateController.GetActiveAbilityTurn(false, slow));
		for (int turn = 0; turn < 3 && AbilityStateController.GetStateValue(true, Define.eAbilityEffectType.atk) > 0; turn++) PlayTurn(main);	// a turn that wins its battle has no turn end
		Assert.Equal(0f, AbilityStateController.GetStateValue(true, Define.eAbilityEffectType.atk));
		// the swordsman's premium skill (剣聖の一撃): each solved puzzle fills its gauge; full, the skill button and a tap on
		// his portrait's filter use it (its animation comes in a bundle that is not shipped; its damage lands)
		for (int turn = 0; turn < 3 && !GameResData.player[0].premiumData.isPlay; turn++) PlayTurn(main);
		Assert.Equal(100, GameResData.player[0].premiumData.point);
		HitSoftly();	// its enemy stands the skill
		float before = EnemyHp();
		Assert.True(EngineLoop.Tap("GameObj/AttributeChara/gobjPremiumSkillBtn"));
		Assert.True(EngineLoop.Tap("GameObj/AttributeChara/gobjChara0/gobjPremiumSkillFilter"));
		Assert.True(EngineLoop.RunUntil(() => EnemyHp() < before, 600));
		// the cut-in came first (it counts the skills used, kept in the resume save); the skill's hit shows its number
		Assert.Equal(1, QuestResData.resumeBattle.premiumSkillCnt);
		Assert.NotNull(GameObject.Find("BattleMain/gobjDamageNum(Clone)"));
		Assert.Equal(0, GameResData.player[0].premiumData.point);
		Assert.Null(GameObject.Find("GameObj/AttributeChara/gobjChara0/gobjPremiumSkillFilter"));
		// after the skill the puzzle takes input again and the turn goes on
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Input") != null, 600));
		PlayTurn(main);
		Assert.Empty(EngineLoop.Errors);
	}

	// quest 2's last monster (大角獣) poisons the member it hits (its master atk_addition 1: poison, 10 damage, rate 100);
	// the poison hurts the party at the turn's end
	[Fact]
	public void AMonstersHitPoisonsAndThePoisonHurtsAtTheTurnsEnd()
	{
		QuestMain main = StartQuest(2);
		BattleController bc = GameObject.Find("BattleMain").GetComponent<BattleController>();
		for (int turn = 0; turn < 20 && bc.GetNowBattleId() < 2; turn++) PlayTurn(main);
		Assert.Equal(2, bc.GetNowBattleId());
		HitSoftly();
		int Poisoned() => Array.FindAll(BattleCommon.GetPlayerObjects(0, false, 0, false), p => p.GetComponent<PlayerChara>().GetDebuffDataOne(Define.eStateEffectId.poison).isActive).Length;
		Assert.Equal(0, Poisoned());
		// the monster's turn comes at its gauge; a turn's HP losses, frame by frame: its hits, then the poison at the turn's end
		var drops = new List<int>();
		int poisoned = 0;
		for (int turn = 0; turn < 4 && poisoned == 0; turn++)
		{
			drops.Clear();
			int last = HpController.GetNowHp();
			main.GetComponent<QuestionController>().DebugPictClear();
			Assert.True(EngineLoop.RunUntil(() => State(main) != "puzzle", 60));
			Assert.True(EngineLoop.RunUntil(() =>
			{
				int hp = HpController.GetNowHp();
				if (hp < last) drops.Add(last - hp);
				last = hp;
				poisoned = Math.Max(poisoned, Poisoned());
				return State(main) == "puzzle";
			}, 1500), State(main));
		}
		Assert.True(poisoned > 0);
		Assert.True(drops.Count > poisoned, string.Join(",", drops));
		Assert.Equal(10 * poisoned, drops[drops.Count - 1]);
		Assert.True(Poisoned() > 0);	// at the next turn's puzzle the poison is still on: it lasts its turns (3)
		Assert.Empty(EngineLoop.Errors);
	}

	// quest 2's boss turns its body at half HP (master operation 3); a translation there is its event too, which ends and
	// lets the turn go on to the next board
	[Fact]
	public void AMonstersTranslationEventEndsAndTheTurnGoesOn()
	{
		StartToMainMenu();
		QuestMain main = FightUntil(m => State(m) == "puzzle" && QuestResData.resumeBattle.BattleNum == 2, true, 2);
		HitSoftly();
		GameResData.CharaOperation op = GameResData.enemy[0].operationData.Find(o => o.outId == Define.eCharaOpOut.turnBody);
		op.outId = Define.eCharaOpOut.translation;
		BattleCommon.GetEnemyObjects()[0].GetComponent<Enemy>().SetDamage(900, DamageController.eDamageResultType.normal, false, true);	// 600 of 1500 left
		PlayTurn(main);
		Assert.Equal(0, op.validNum);
		Assert.Equal("puzzle", State(main));
		Assert.Empty(EngineLoop.Errors);
	}

	// quest 2 (three battles) from the main menu; its party does not dodge and hits softly, so that each enemy turn lands
	// and the party does not end the quest first
	static QuestMain StartQuestTwoFromTheMenu()
	{
		Menu_QuestScript.SelectMapID = 1; Menu_QuestScript.SelectQuestID = 2;
		MenuItemUtility.itemPushFunc(MenuCommon.MenuType.StartingQuest, -1, null, false);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 600));
		QuestMain main = GameObject.Find("Anchor/Picross").GetComponent<QuestMain>();
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 600));
		HitSoftly();
		return main;
	}

	// the party hits at strength 1, so that the enemies stand through the turns a test needs
	static void HitSoftly()
	{
		for (int i = 0; i < 5; i++)
		{
			foreach (GameResData.CharaStatus status in new[] { GameResData.player[i], BattleCommon.GetPlayerObject(i)?.GetComponent<BattleCharaCommon>().GetStatus() })
			{
				if (status == null) continue;
				status.isNotavoid = true;
				status.strength = status.baseStr = status.intelligence = status.baseInt = 1;
				status.critical = 0;
			}
		}
	}

	// turns at 1 HP until an enemy's turn brings the party down
	static void FallInBattle(QuestMain main)
	{
		for (int turn = 0; turn < 5 && State(main) == "puzzle"; turn++)
		{
			HpController.SetHp(1);
			PlayTurn(main);
		}
		Assert.Equal("continueWait", State(main));
		Assert.Equal(0, HpController.GetNowHp());
		Assert.True(GameObject.Find("Anchor/Picross/gobjContinueWindow").activeInHierarchy);
	}

	[Fact]
	public void EnemiesStrikeOnTheirTurnAndAFallenPartyContinuesForGemsOrGivesUp()
	{
		StartToMainMenu();
		QuestMain main = StartQuestTwoFromTheMenu();
		GameServer.Player player = null;
		foreach (GameServer.Player p in server.Players.Values) player = p;
		// the enemies' turn after the party's
		int full = HpController.GetNowHp();
		for (int turn = 0; turn < 4 && HpController.GetNowHp() == full; turn++) PlayTurn(main);
		Assert.True(HpController.GetNowHp() < full);
		// the party at 0: without gems the server refuses the continue; the player may retry or cancel
		FallInBattle(main);
		Assert.True(EngineLoop.Tap("Anchor/Picross/gobjContinueWindow/Yes"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("UtilityWindow/Camera/Anchor/Window_YESNO/NoButton/Button2") != null, 120));
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_YESNO/NoButton/Button2"));
		EngineLoop.RunFrames(10);
		Assert.Equal("continueWait", State(main));
		Assert.Equal(0, (int)player.Data["point"]["gem"]);
		// the player gives up: back to the main menu, the quest dropped on the server
		Assert.True(EngineLoop.Tap("Anchor/Picross/gobjContinueWindow/No"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 600));
		Assert.False(server.Quests.ContainsKey(player.Uuid));
		// with gems (the test's own setting: billing stays unpaid) a continue costs quest_retry's 5 and heals the party
		EngineLoop.RunFrames(120);
		// the next quest starts each member with no ability charges and no job skill gains (the first one left them)
		Assert.True(GameResData.player[0].abilityCnt[0] > 0 && GameResData.player[0].skillBonus.skillQuest > 0);
		main = StartQuestTwoFromTheMenu();
		for (int i = 0; i < 2; i++) Assert.Equal(new int[4], GameResData.player[i].abilityCnt);
		Assert.Equal(0, GameResData.player[0].skillBonus.skillQuest);
		FallInBattle(main);
		player.Data["point"]["gem"] = 12;
		MenuCommon.UserPoint.Gem = 12;
		Assert.True(EngineLoop.Tap("Anchor/Picross/gobjContinueWindow/Yes"));
		Assert.True(EngineLoop.RunUntil(() => State(main) == "puzzle", 600));
		Assert.Equal(HpController.GetMaxHp(), HpController.GetNowHp());
		Assert.Equal(7, (int)player.Data["point"]["gem"]);
		Assert.Equal(7, (int)MenuCommon.UserPoint.Gem);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ABoardWithAnEmptyColumnIsCompleted()
	{
		QuestMain main = StartQuest(1);
		QuestionController puzzle = main.GetComponent<QuestionController>();
		// the board generator leaves a column empty now and then; it is crossed out from the start
		for (int tries = 0; tries < 300; tries++)
		{
			PrsEditor.Prs_Play prs = puzzle.LoadQuestion(string.Empty);
			bool empty = false;
			for (int x = 0; x < 5; x++)
			{
				bool any = false;
				for (int y = 0; y < 5; y++) any |= prs.GetIsNuri(x, y);
				empty |= !any;
			}
			if (!empty) continue;
			puzzle.FieldReset();
			puzzle.DebugPictClear();
			Assert.True(puzzle.IsComplate());
			return;
		}
		Assert.Fail("no board with an empty column");
	}
}
