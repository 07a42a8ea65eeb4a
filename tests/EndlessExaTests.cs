using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The endless tower and the Exa battle (part modes-endless-exa), from the quest map to the quest.</summary>
public class EndlessExaTests : IDisposable
{
	readonly GameServer server = Game.StartServer();

	public EndlessExaTests()
	{
		server.ExaOpen = server.EndlessOpen = true;
	}

	public void Dispose()
	{
		server.Stop();
		ResetModes();
	}

	// The flags that send the menu back into a mode are static: a new process starts without them.
	static void ResetModes()
	{
		MenuCommon.isGotoEndless = false;
		MenuCommon.isGotoExabattlia = false;
		Menu_PartyScript.IsEndless = false;
		Menu_PartyScript.IsEndlessReEntry = false;
		Menu_PartyScript.IsExabattlia = false;
	}

	GameServer.EndlessExa Play { get { return server.EndlessExaPlay[server.Players.Values.Single().Uuid]; } }

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	static void TapWhenShown(string path)
	{
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(path) != null, 600), path);
		Assert.True(EngineLoop.Tap(path));
	}

	// A new player from the logo to the quest map (the news closed); again: a new start of the program on the same data.
	void StartToQuestMap(bool again = false)
	{
		ResetModes();
		if (again) Game.StartAgain();
		else Game.StartAsNewPlayer();
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 600));
		EngineLoop.RunFrames(30);
		Assert.True(EngineLoop.RunUntil(() => AssetLoader.IsLoadEnd(), 300));	// the download scene loads the asset packs
		if (GameObject.Find("Menu_Others/Anchor/Others_Information/OKButton") != null)
		{
			EngineLoop.Tap("Menu_Others/Anchor/Others_Information/OKButton");
			EngineLoop.RunFrames(30);
		}
		Assert.Empty(EngineLoop.Errors);
		TapWhenShown("Header Footer Camera/Anchor_Bottom/Footer/FooterButton1");
	}

	// Entrance, guest, party and check point of the tower; the block starts with the growth scroll.
	void StartEndlessBlock()
	{
		StartToQuestMap();
		TapWhenShown("Menu_Quest/endlessPlate");
		TapWhenShown("Endless_Entrance(Clone)/entryBtn");
		TapWhenShown("Menu_GuestSelect/plateBox/GuestItem0");
		EngineLoop.RunFrames(120);
		TapWhenShown("Menu_Party/Anchor/PartyEditQuestStarting/GoButton");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Endless_CheckPoint(Clone)") != null && !CharacterLoader.IsLoading(), 600));
		Assert.Equal("[ffffff]100eP", Text("Endless_CheckPoint(Clone)/ulEnterEp"));
		Assert.True(EngineLoop.Tap("Endless_CheckPoint(Clone)/goItem1"));	// greyed out: a new player has nothing to skip
		Assert.Equal(-1, Menu_Endless.itemList[1].option);
		Assert.Equal("[ffffff]100eP", Text("Endless_CheckPoint(Clone)/ulEnterEp"));
		TapWhenShown("Endless_CheckPoint(Clone)/goItem2");
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]140eP", Text("Endless_CheckPoint(Clone)/ulEnterEp"));
		TapWhenShown("Endless_CheckPoint(Clone)/goEnterBtn");
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 600));
	}

	// The server holds both events by default (the other tests tap their plates); closed, the plates leave the quest map
	// and the first area takes the row after the daily plate.
	[Fact]
	public void TheQuestMapShowsNeitherEventWhileTheServerHoldsNone()
	{
		server.ExaOpen = server.EndlessOpen = false;
		StartToQuestMap();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Menu_Quest/itemListObject/MapItem1") != null, 300));
		Assert.Equal("はじまりの森", Text("Menu_Quest/itemListObject/MapItem1/Place"));
		Assert.Null(GameObject.Find("Menu_Quest/endlessPlate"));
		Assert.Null(GameObject.Find("Menu_Quest/exabattliaPlate"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void TheTowerGoesFromTheEntranceThroughTheCheckPointIntoTheQuest()
	{
		StartEndlessBlock();

		Assert.True(Play.Entry);
		Assert.Equal(160, Play.Ep);
		Assert.Equal(160, MenuCommon.UserPoint.FriendPoint);
		Assert.True(Menu_PartyScript.IsEndless);
		Assert.Equal(3, MasterData.QuestBattleEndlessData.Count);
		Assert.Contains(Menu_Endless.useitemList, i => i.id == 2 && i.opt == 0);
		QuestMain quest = null;
		Assert.True(EngineLoop.RunUntil(() => (quest = UnityEngine.Object.FindObjectOfType<QuestMain>()) != null && State(quest) == "puzzle", 900));
		Menu_EndlessNextBattle next = GameObject.Find("Endless_NextBattle(Clone)").GetComponent<Menu_EndlessNextBattle>();
		Assert.False(next.goEnterBtn.gameObject.activeInHierarchy || next.scrollFloorMap.gameObject.activeInHierarchy);	// until the battle ends

		// started again during the board: the entrance gives the run's party and guest back, and the check point resumes it
		StartToQuestMap(again: true);
		TapWhenShown("Menu_Quest/endlessPlate");
		TapWhenShown("Endless_CheckPoint(Clone)/goEnterBtn");
		Assert.True(EngineLoop.RunUntil(() => (quest = UnityEngine.Object.FindObjectOfType<QuestMain>()) != null && State(quest) == "puzzle", 900));
		Assert.True(GameResData.player.Take(4).Sum(p => p.hp) > 0);
		Assert.Equal(420, GameResData.player[4].hp);	// the guest's user's (data/social.json)
		for (int turn = 0; turn < 100 && State(quest) != "endlessWait"; turn++)
		{
			if (State(quest) == "puzzle") quest.GetComponent<QuestionController>().DebugPictClear();
			EngineLoop.RunFrames(30);
		}
		TapWhenShown("Endless_NextBattle(Clone)/goNextBattle/EntryUI/ReturnButton");	// the floor won is the highest reached
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Endless_End", 600));
		EngineLoop.RunFrames(2);
		Assert.Equal("1", Text("Endless_End/ulMaxFloor"));
		Assert.Empty(EngineLoop.Errors);
	}

	// The game's own test scene runs the results of the battles without the puzzle: a win offers the next
	// floor for its eP, a loss a retry, and going back ends the run.
	[Fact]
	public void AfterABattleTheTowerOffersTheNextFloorARetryOrTheWayBack()
	{
		StartEndlessBlock();
		SeqList.EndleseTest.EntryLoading();
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "EndleseTest", 10));
		EngineLoop.RunFrames(2);
		Assert.Empty(EngineLoop.Errors);

		Assert.True(EngineLoop.Tap("EndleseTest/NextButton"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Endless_NextBattle(Clone)/goNextBattle") != null, 60));
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]30eP", Text("Endless_NextBattle(Clone)/goNextBattle/EntryUI/epNum"));
		TapWhenShown("Endless_NextBattle(Clone)/goNextBattle/EntryUI/goEnterBtn");
		Assert.True(EngineLoop.RunUntil(() => Text("EndleseTest/ulFloor") == "1 floor", 300));
		Assert.Equal(1, Play.Floor);
		Assert.Equal(130, MenuCommon.UserPoint.FriendPoint);

		// a loss: the retry costs more, and is paid only on yes
		Assert.True(EngineLoop.Tap("EndleseTest/FaildButton"));
		Assert.True(EngineLoop.RunUntil(() => Utility.isDispErrorDialog(), 60));
		Assert.Equal("50ePでリトライしますか？", Text("UtilityWindow/Camera/Anchor/Window_YESNO/TextFont"));
		Assert.Equal(130, Play.Ep);
		TapWhenShown("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1");
		Assert.True(EngineLoop.RunUntil(() => Play.Ep == 80, 60));
		Assert.Equal(1, Play.Floor);

		// the way back: the run ends on the end screen with the floor reached
		EngineLoop.RunFrames(2);
		Assert.True(EngineLoop.Tap("EndleseTest/RetireButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Endless_End", 60));
		EngineLoop.RunFrames(2);
		Assert.Equal("2", Text("Endless_End/ulFloor"));
		Assert.False(Play.Entry);
		Assert.Empty(EngineLoop.Errors);
	}

	// The block fought in the quest: each won battle but the last offers the next floor on the floor map (the second
	// reaching the 2nd floor's mission); the last clears the block and ends on the end screen, back to the menu and the next block's check point,
	// whose event info opens its second mission list.
	[Fact]
	public void TheTowersBlockIsFoughtFloorByFloorToTheEndScreenAndBackToTheMenu()
	{
		StartEndlessBlock();
		QuestMain quest = null;
		Assert.True(EngineLoop.RunUntil(() => (quest = UnityEngine.Object.FindObjectOfType<QuestMain>()) != null, 600));
		QuestionController puzzle = quest.GetComponent<QuestionController>();
		for (int floor = 1; floor <= 3; floor++)
		{
			for (int turn = 0; turn < 100 && State(quest) != "endlessWait" && State(quest) != "end"; turn++)
			{
				if (State(quest) == "puzzle") puzzle.DebugPictClear();
				EngineLoop.RunFrames(30);
			}
			if (floor == 3) break;
			Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Endless_NextBattle(Clone)/goNextBattle") != null, 300));
			if (floor == 2) Assert.Contains(Menu_Endless.achieveList, a => a.title == "2階到達");
			EngineLoop.RunFrames(2);
			Assert.Equal("[ffffff]30eP", Text("Endless_NextBattle(Clone)/goNextBattle/EntryUI/epNum"));
			Assert.True(EngineLoop.Tap("Endless_NextBattle(Clone)/goNextBattle/EntryUI/goEnterBtn"));
			Assert.True(EngineLoop.RunUntil(() => State(quest) == "question" || State(quest) == "puzzle", 600));
			Assert.Equal(floor, Play.Floor);
		}
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Endless_End", 600));
		Assert.Equal(1, Play.Block);
		Assert.Equal(0, Play.Floor);
		Assert.Equal(1, Play.MaxBlock[0]);
		TapWhenShown("Endless_End/achieveWindow/OKButton");
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 600));
		EngineLoop.RunFrames(600);
		Assert.Equal("MainMenu", EngineLoop.ActiveSceneName);
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Endless_CheckPoint(Clone)/goEnterBtn") != null, 300));	// the next block's check point
		TapWhenShown("Endless_CheckPoint(Clone)/goEventInfoBtn");	// the event info's second mission list
		Transform row = null;
		Assert.True(EngineLoop.RunUntil(() => (row = GameObject.Find("Endless_EventInfo(Clone)/ScrollGrid")?.transform.Cast<Transform>()
			.FirstOrDefault(t => t.Find("listName").GetComponent<UILabel>().text == "撃破ミッション")) != null, 300));
		Assert.True(EngineLoop.Tap("Endless_EventInfo(Clone)/ScrollGrid/" + row.name));
		Assert.True(EngineLoop.RunUntil(() => Text("Header Footer Camera/Anchor_Top/SubCategory/Text") == "撃破ミッション", 300));
		Assert.Empty(EngineLoop.Errors);
	}

	// From the Exa top to the entry with a support item, the start of the battle and the opening that starts
	// the quest scene loaded under it.
	[Fact]
	public void TheExaBattleGoesFromTheTopThroughTheEntryAndTheOpeningIntoTheQuest()
	{
		StartToQuestMap();
		TapWhenShown("Menu_Quest/exabattliaPlate");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_Top(Clone)/timeLimit") != null, 300));
		Assert.StartsWith("モンスタ一達の勝利まで", Text("Exa_Top(Clone)/timeLimit"));
		TapWhenShown("Exa_Top(Clone)/entryButton");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_Entry(Clone)/monster_name") != null && Text("Exa_Entry(Clone)/monster_name") == "大角獣の王 Lv10", 300));
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]50eP", Text("Exa_Entry(Clone)/entryEp"));

		Assert.True(EngineLoop.Tap("Exa_Entry(Clone)/goItemBtn1"));	// EXAグラビデ: half the HP for 20eP
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]70eP", Text("Exa_Entry(Clone)/entryEp"));
		Assert.Equal("[00d2ff]1500", Text("Exa_Entry(Clone)/ul_hp"));
		Assert.True(EngineLoop.Tap("Exa_Entry(Clone)/goEntryBtn"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Exa_OP", 300));
		Assert.Equal(1, Play.MatchStat);
		Assert.Equal(230, Play.Ep);
		Assert.Equal(new[] { 1500 }, Play.Hp);

		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_OP/gobjTapStartMsg") != null, 600));
		QuestMain quest = UnityEngine.Object.FindObjectOfType<QuestMain>();
		Assert.False(quest.enabled);
		Assert.True(EngineLoop.Tap("Exa_OP/TouchPanel"));
		Assert.True(EngineLoop.RunUntil(() => quest.enabled, 300));
		Assert.Equal("1500", Text("Exa_OP/Monster/textNowHp"));
		Assert.Empty(EngineLoop.Errors);
	}

	static string State(QuestMain quest)
	{
		return quest.GetType().GetField("mState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(quest).ToString();
	}

	// Solves each puzzle of the battle until the quest waits on the Exa result (a break or the time limit).
	static void FightUntilExaWait(QuestMain quest)
	{
		QuestionController puzzle = quest.GetComponent<QuestionController>();
		for (int turn = 0; turn < 400 && State(quest) != "exaWait"; turn++)
		{
			if (State(quest) == "puzzle") puzzle.DebugPictClear();
			EngineLoop.RunFrames(30);
		}
		Assert.Equal("exaWait", State(quest));
	}

	// The continue window's buttons open after the time-up effect.
	static void TapContinueWindow(string button)
	{
		string path = "ExaContinueWindow/" + button;
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(path) != null && GameObject.Find(path).GetComponentInChildren<UIButton>().isEnabled, 300));
		Assert.True(EngineLoop.Tap(path));
	}

	// The battle fought from the quest map (on the textbook's boards): a break gives eP and the next monster's entry, whose
	// start restarts the battle with its own boards; the time limit opens the continue window (the two monsters' damage),
	// whose retry short of eP opens the shop and then the window again, whose retry costs eP and fights on (a monster fallen stays
	// down through the next retry, and the total only grows), and whose end sends the
	// result: with a break behind it, the success scene shows the plate fragments and the new medal, then the Exa top,
	// whose break reward list holds the monster broken.
	[Fact]
	public void AnExaBattleIsFoughtThroughABreakAndItsTimeLimitToTheSuccessScene()
	{
		StartToExaEntry();
		Assert.True(EngineLoop.Tap("Exa_Entry(Clone)/goItemBtn1"));	// gravide 2: a quarter of the HP
		Assert.True(EngineLoop.Tap("Exa_Entry(Clone)/goItemBtn1"));
		Assert.True(EngineLoop.Tap("Exa_Entry(Clone)/goItemBtn2"));	// the textbook's boards
		EngineLoop.RunFrames(2);
		Assert.True(EngineLoop.Tap("Exa_Entry(Clone)/goEntryBtn"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_OP/gobjTapStartMsg") != null, 900));
		QuestMain quest = UnityEngine.Object.FindObjectOfType<QuestMain>();
		Assert.True(EngineLoop.Tap("Exa_OP/TouchPanel"));
		Assert.True(EngineLoop.RunUntil(() => quest.enabled && State(quest) == "puzzle", 600));
		Assert.Equal(750, GameResData.enemy[0].hp);

		FightUntilExaWait(quest);
		Assert.Equal(0, GameResData.enemy[0].hp);
		Assert.True(EngineLoop.RunUntil(() => JalvodexUtility.getResultStat() == 102, 300));
		Assert.Equal(1, Play.BreakNum);
		TapWhenShown("Exa_Entry_Root(Clone)/Camera/Anchor/ItemGetWindow/gobjNextBtn");
		Assert.True(EngineLoop.RunUntil(() => Text("Exa_Entry(Clone)/monster_name") == "鉄の巨人 Lv12", 300));
		EngineLoop.RunFrames(2);
		Assert.True(EngineLoop.Tap("Exa_Entry(Clone)/goEntryBtn"));
		Assert.True(EngineLoop.RunUntil(() => State(quest) == "puzzle" && GameResData.enemy[0].hp == 2000, 600));
		QuestResData.memento.gaugeUp = 0;	// no break (its damage rate): the monster stands until the time runs out

		FightUntilExaWait(quest);
		int ep = Play.Ep;
		float hp = GameResData.enemy[0].hp;
		Assert.True(hp > 0 && hp < 2000);
		Assert.Equal(((int)(2000 - hp + 2500 - GameResData.enemy[1].hp)).ToString(), Text("ExaContinueWindow/textTotalDamage"));
		Play.Ep = 10;
		TapContinueWindow("gobjBtnRetry");	// short of eP: the shop, then the choice again
		Assert.True(EngineLoop.RunUntil(() => MEnu_ExaEpWindow.IsMenuOpen(), 300));
		Play.Ep = ep;
		Assert.True(EngineLoop.Tap("MEnu_ExaEpWindow/windowParent/CloseButton"));
		TapContinueWindow("gobjBtnRetry");
		Assert.True(EngineLoop.RunUntil(() => State(quest) == "puzzle", 600));
		Assert.Equal(ep - 30, Play.Ep);
		Assert.Equal(hp, GameResData.enemy[0].hp);

		// the first monster falls, the time runs out on the second; a retry keeps the fallen one down and adds to the total
		QuestionController puzzle = quest.GetComponent<QuestionController>();
		for (int turn = 0; turn < 400 && GameResData.enemy[0].hp > 0 && State(quest) != "exaWait"; turn++)
		{
			if (State(quest) == "puzzle") puzzle.DebugPictClear();
			EngineLoop.RunFrames(30);
		}
		Assert.Equal(0, GameResData.enemy[0].hp);
		Assert.True(EngineLoop.RunUntil(() => State(quest) == "exaWait", 6000));	// the time runs out on an unsolved puzzle
		TapContinueWindow("gobjBtnRetry");
		Assert.True(EngineLoop.RunUntil(() => State(quest) == "puzzle", 600));
		long total = Play.TotalDamage;
		Assert.Equal(0, GameResData.enemy[0].hp);
		puzzle.DebugPictClear();
		Assert.True(EngineLoop.RunUntil(() => State(quest) == "exaWait", 6000));
		TapContinueWindow("gobjBtnEnd");
		Assert.True(EngineLoop.RunUntil(() => Play.TotalDamage > total, 300));
		Assert.Equal(0, Play.Hp[0]);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Exa_Success", 600));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_Success/qcIw/textItemName") != null && Text("Exa_Success/qcIw/textItemName") != "", 60));
		Assert.Equal("ヒュージプレートの欠片2枚", Text("Exa_Success/qcIw/textItemName"));
		TapWhenShown("Exa_Success/qcIw/gobjNextBtn");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_Success/achieveWindow/ScrollGrid/Contents0/title") != null, 120));
		Assert.Equal("はじめての撃破", Text("Exa_Success/achieveWindow/ScrollGrid/Contents0/title"));
		TapWhenShown("Exa_Success/achieveWindow/NextButton");
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 600));

		// back on the Exa top: the break reward of the monster broken is listed and taken
		TapWhenShown("Exa_Top(Clone)/BreakRewardButton");
		const string Row = "Exa_BreakReward(Clone)/ScrollGrid/Contents0";
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(Row + "/monsterName") != null, 300));
		Assert.Equal("[ffd200]大角獣の王 No.121", Text(Row + "/monsterName"));
		Assert.True(EngineLoop.Tap(Row));
		Assert.True(EngineLoop.RunUntil(() => Play.Gem == 5, 300));
		Assert.Equal("MainMenu", EngineLoop.ActiveSceneName);
		Assert.Empty(EngineLoop.Errors);
	}

	void StartToExaEntry()
	{
		StartToQuestMap();
		TapWhenShown("Menu_Quest/exabattliaPlate");
		TapWhenShown("Exa_Top(Clone)/entryButton");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_Entry(Clone)/monster_name") != null && Text("Exa_Entry(Clone)/monster_name") == "大角獣の王 Lv10", 300));
		EngineLoop.RunFrames(2);
	}

	static bool Enabled(string button) { return GameObject.Find(button).GetComponent<Collider>().enabled; }

	// The support items: the elixir excludes the others, gravide and strong step through their levels, gravide and
	// the textbook go together; the entry's eP adds them up, and a helper costs eP only without its tokens.
	[Fact]
	public void SupportItemsExcludeEachOtherAndTheEntryAddsUpTheirEp()
	{
		StartToExaEntry();
		const string Entry = "Exa_Entry(Clone)/";

		Assert.True(EngineLoop.Tap(Entry + "goItemBtn0"));	// elixir
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]90eP", Text(Entry + "entryEp"));
		Assert.False(Enabled(Entry + "goItemBtn1"));
		Assert.False(Enabled(Entry + "goItemBtn3"));
		Assert.False(Enabled(Entry + "goAssistMonsterBtn"));
		Assert.True(EngineLoop.Tap(Entry + "goItemBtn0"));
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]50eP", Text(Entry + "entryEp"));

		Assert.True(EngineLoop.Tap(Entry + "goItemBtn1"));	// gravide
		Assert.True(EngineLoop.Tap(Entry + "goItemBtn2"));	// textbook
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]80eP", Text(Entry + "entryEp"));
		Assert.True(EngineLoop.Tap(Entry + "goItemBtn1"));	// gravide 2: a quarter of the HP for 45eP
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]105eP", Text(Entry + "entryEp"));
		Assert.Equal("[00d2ff]750", Text(Entry + "ul_hp"));
		Assert.False(Enabled(Entry + "goItemBtn3"));
		Assert.True(EngineLoop.Tap(Entry + "goItemBtn1"));
		Assert.True(EngineLoop.Tap(Entry + "goItemBtn2"));
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]50eP", Text(Entry + "entryEp"));

		Assert.True(EngineLoop.Tap(Entry + "goItemBtn3"));	// strong
		Assert.True(EngineLoop.RunUntil(() => Text(Entry + "monster_name") == "大角獣の王 Lv15", 30));
		EngineLoop.RunFrames(10);	// the monster grows back
		Assert.Equal("[ffffff]80eP", Text(Entry + "entryEp"));
		Assert.Equal("4", Text(Entry + "ulPlateNum"));
		Assert.True(EngineLoop.Tap(Entry + "goItemBtn3"));	// strong 2
		Assert.True(EngineLoop.RunUntil(() => Text(Entry + "monster_name") == "大角獣の王 Lv20", 30));
		EngineLoop.RunFrames(10);
		Assert.Equal("[ffffff]110eP", Text(Entry + "entryEp"));
		Assert.True(EngineLoop.Tap(Entry + "goItemBtn3"));
		Assert.True(EngineLoop.RunUntil(() => Text(Entry + "monster_name") == "大角獣の王 Lv10", 30));
		EngineLoop.RunFrames(10);

		// a helper without its tokens costs its eP; tapping it again lets it go
		Assert.True(EngineLoop.Tap(Entry + "goAssistMonsterBtn"));
		Assert.True(EngineLoop.Tap(Entry + "goAssistMonsterWindow/ScrollGrid/Contents1"));
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]90eP", Text(Entry + "entryEp"));
		Assert.Equal("Lv.8", Text(Entry + "ulAssistMonsterLv"));
		Assert.True(EngineLoop.Tap(Entry + "goAssistMonsterWindow/ScrollGrid/Contents1"));
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]50eP", Text(Entry + "entryEp"));
		Assert.Null(Menu_ExaBattlia.selectAssistMonster);

		// short of eP the entry cannot be pressed
		MenuCommon.UserPoint.FriendPoint = 40;
		EngineLoop.RunFrames(2);
		Assert.Equal("[ff0000]50eP", Text(Entry + "entryEp"));
		Assert.False(GameObject.Find(Entry + "goEntryBtn").GetComponent<UIButton>().isEnabled);
		Assert.Empty(EngineLoop.Errors);
	}

	// The eP shop sells eP for gems: without the gems it says so and buys nothing.
	[Fact]
	public void TheEpShopSellsEpForGemsAndRefusesWithoutThem()
	{
		StartToQuestMap();
		TapWhenShown("Menu_Quest/exabattliaPlate");
		TapWhenShown("Exa_Top(Clone)/buyEpButton");
		const string Row = "MEnu_ExaEpWindow/windowParent/ScrollGrid/Contents0";
		Assert.True(EngineLoop.RunUntil(() => MEnu_ExaEpWindow.IsMenuOpen(), 10));
		Assert.Equal("50eP", Text(Row + "/ulEP"));
		Assert.Equal("5", Text(Row + "/ulGem"));

		Assert.True(EngineLoop.Tap(Row));
		Assert.Equal("ジェムが足りません", Text("UtilityWindow/Camera/Anchor/Window_OK/TextFont"));
		Assert.False(MEnu_ExaEpWindow.IsMenuOpen());
		TapWhenShown("UtilityWindow/Camera/Anchor/Window_OK/OKButton/Button1");
		Assert.True(MEnu_ExaEpWindow.IsMenuOpen());

		server.Players.Values.Single().Data["point"]["gem"] = 12;
		MenuCommon.UserPoint.Gem = 12;
		Assert.True(EngineLoop.Tap(Row));
		Assert.Equal("ジェム5個を使って\n50ePを購入しますか？", Text("UtilityWindow/Camera/Anchor/Window_YESNO/TextFont"));
		TapWhenShown("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1");
		Assert.True(EngineLoop.RunUntil(() => MEnu_ExaEpWindow.Status == MEnu_ExaEpWindow.eStatus.buyEp, 60));
		Assert.Equal(7, MenuCommon.UserPoint.Gem);
		Assert.Equal(350, MenuCommon.UserPoint.FriendPoint);
		Assert.Equal(350, Play.Ep);
		TapWhenShown("UtilityWindow/Camera/Anchor/Window_OK/OKButton/Button1");
		Input.PressKey(KeyCode.Escape);
		EngineLoop.RunFrames(2);
		Assert.False(MEnu_ExaEpWindow.IsOpen());
		Assert.Empty(EngineLoop.Errors);
	}
}
