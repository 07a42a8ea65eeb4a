using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The endless tower and the Exa battle (part modes-endless-exa), from the quest map to the quest.</summary>
public class EndlessExaTests : IDisposable
{
	readonly GameServer server = Game.StartServer();

	public void Dispose()
	{
		server.Stop();
	}

	GameServer.EndlessExa Play { get { return server.EndlessExaPlay[server.Players.Values.Single().Uuid]; } }

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	static void TapWhenShown(string path)
	{
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(path) != null, 600), path);
		Assert.True(EngineLoop.Tap(path));
	}

	// A new player from the logo to the quest map (the asset packs loaded, the news closed).
	void StartToQuestMap()
	{
		Game.Start();
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(EngineLoop.Tap("Title/StartButton"));
		Assert.True(EngineLoop.RunUntil(() => Menu_DownloadingScript.FlowPhase == Menu_DownloadingScript.DLMenuPhase.NameInput, 300));
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/Input"));
		Input.TypeText("Tester");
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/OkButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 600));
		EngineLoop.RunFrames(30);
		if (!AssetLoader.IsLoadEnd())
		{
			AssetLoader.LoadStart();
			Assert.True(EngineLoop.RunUntil(() => AssetLoader.IsLoadEnd(), 300));
		}
		if (GameObject.Find("Menu_Others/Anchor/Others_Information/OKButton") != null)
		{
			EngineLoop.Tap("Menu_Others/Anchor/Others_Information/OKButton");
			EngineLoop.RunFrames(30);
		}
		EngineLoop.Errors.Clear();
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
		TapWhenShown("Endless_CheckPoint(Clone)/goItem2");
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]140eP", Text("Endless_CheckPoint(Clone)/ulEnterEp"));
		TapWhenShown("Endless_CheckPoint(Clone)/goEnterBtn");
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 600));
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
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Endless_NextBattle(Clone)") != null, 10));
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
		EngineLoop.Errors.Clear();

		Assert.True(EngineLoop.Tap("EndleseTest/NextButton"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Endless_NextBattle(Clone)/goNextBattle") != null, 60));
		EngineLoop.RunFrames(2);
		Assert.Equal("[ffffff]30eP", Text("Endless_NextBattle(Clone)/epNum"));
		TapWhenShown("Endless_NextBattle(Clone)/goEnterBtn");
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
		Assert.Equal("2", Text("Endless_End/goResultWindow/ulFloor"));
		Assert.False(Play.Entry);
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
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Exa_Entry(Clone)/monster_name") != null && Text("Exa_Entry(Clone)/monster_name") == "キングベヒーモス Lv10", 300));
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
}
