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
}
