using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using MultiPlayMenu;
using Xunit;

/// <summary>The chocobo map, multi-play, the mansion and gil quests (part modes-chocobo-multi).</summary>
public class ChocoboMultiTests : IDisposable
{
	readonly GameServer server = Game.StartServer();

	// The statics these jobs set stay in the test process (a new process starts without them): the next test starts fresh.
	public void Dispose()
	{
		server.Stop();
		MenuCommon.nowQuestCategorie = MenuCommon.QuestType.Normal;
		Menu_PartyScript.IsChocoboDungeon = false;
		Menu_PartyScript.IsYakata = false;
		Quest_clear.isYakata = false;
		Menu_QuestScript.IsMultiSelect = false;
		PhotonNetwork.Disconnect();
	}

	const string Grid = "ChocoboMap(Clone)/MapRoot/goGrid/";

	// The map test scene with a player whose save is on the device: it logs in and loads the first floor.
	ChocoboMap StartMapTest(out GameServer.Player player)
	{
		player = StartMapTestScene();
		ChocoboMap map = null;
		Assert.True(EngineLoop.RunUntil(() => (map = UnityEngine.Object.FindObjectOfType<ChocoboMap>()) != null && map.choFade.GetStat == ChocoboFade.FadeStat.in_end, 600));
		EngineLoop.RunFrames(2);
		return map;
	}

	GameServer.Player StartMapTestScene()
	{
		Game.Start("ChocoboMapTest");		// no save on the device yet: the scene waits
		GameServer.Player player = server.NewPlayer("chocobo-tester");
		MenuCommon.InitUserData(true);
		MenuCommon.UserSave.Uuid = player.Uuid;
		SaveLoadUtility.SaveBinary<UserData.Save>(UserData.SaveDataFileName, MenuCommon.UserSave, UserData.SaveDataCryptoKey);
		Game.Start("ChocoboMapTest", keepData: true);
		return player;
	}

	// The floor's bundles fail to download (the server out of reach): a window offers a retry, which loads the map.
	[Fact]
	public void AMapWhoseBundlesFailToDownloadIsLoadedByTheRetryWindow()
	{
		StartMapTestScene();
		Until(() => server.Calls.Any(c => c.EndsWith("maptest")), 600, "the map's call");
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
		Until(() => Shown("UtilityWindow/Camera/Anchor/Window_OK"), 300, "the retry window");
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_OK/OKButton/Button1"));
		ChocoboMap map = UnityEngine.Object.FindObjectOfType<ChocoboMap>();
		Until(() => map.choFade.GetStat == ChocoboFade.FadeStat.in_end, 600, "the map");
		Assert.Equal("1", map.miniMap.ulFloorNum.text);
		Assert.Empty(EngineLoop.Errors);
	}

	static bool Arrived(ChocoboMap map, int x, int y)
	{
		return map.NowChipX == x && map.NowChipY == y && !map.isChocoboMove;
	}

	[Fact]
	public void TheMapWalksToATappedChipAndTheItemPickedUpOnTheWayGoesToTheServer()
	{
		GameServer.Player player;
		ChocoboMap map = StartMapTest(out player);
		Assert.Equal(1, map.NowChipX);
		Assert.Equal(1, map.NowChipY);
		Assert.Equal("1", map.miniMap.ulFloorNum.text);
		Assert.NotNull(GameObject.Find(Grid + "MapObj_3_1"));

		// The map shows the chips two around the chocobo (the screen of the stand-in): it walks there.
		Assert.True(EngineLoop.Tap(Grid + "Chip3_1"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 3, 1), 300));
		Assert.True(EngineLoop.RunUntil(() => server.Chocobo[player.Uuid].Bag.Count == 1, 120));

		// The potion at (3,1) was picked up: gone from the map, in the bag on the server.
		Assert.Null(GameObject.Find(Grid + "MapObj_3_1"));
		Assert.Equal(2, (int)server.Chocobo[player.Uuid].Bag[0]["iid"]);
		Assert.Contains("3_1", server.Chocobo[player.Uuid].Taken);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AWallIsNotWalkedToAndAnExitAsksFirstThenLeadsToTheNextFloor()
	{
		GameServer.Player player;
		ChocoboMap map = StartMapTest(out player);

		// A wall: no walk, no destination marker.
		Assert.True(EngineLoop.Tap(Grid + "Chip2_2"));
		EngineLoop.RunFrames(30);
		Assert.True(Arrived(map, 1, 1));
		Assert.False(map.goSelect.activeSelf);

		// The exit at (3,5), down the left corridor: the walk stops beside it and asks.
		Assert.True(EngineLoop.Tap(Grid + "Chip1_3"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 1, 3), 300));
		Assert.True(EngineLoop.Tap(Grid + "Chip1_4"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 1, 4), 300));
		Assert.True(EngineLoop.Tap(Grid + "Chip2_5"));
		Assert.True(EngineLoop.RunUntil(() => Arrived(map, 2, 5), 300));
		Assert.True(EngineLoop.Tap(Grid + "Chip3_5"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("UtilityWindow/Camera/Anchor/Window_YESNO") != null, 600));
		Assert.Equal(1, Math.Abs(map.NowChipX - 3) + Math.Abs(map.NowChipY - 5));
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1"));

		// On it: the teleport, the fade, and the test scene loads the next floor.
		Assert.True(EngineLoop.RunUntil(() => map.miniMap.ulFloorNum.text == "2", 900));
		Assert.True(EngineLoop.RunUntil(() => map.choFade.GetStat == ChocoboFade.FadeStat.in_end, 600));
		Assert.Equal(2, server.Chocobo[player.Uuid].Floor);
		Assert.Empty(EngineLoop.Errors);
	}

	// ---- from the start: the logo, a new player, the quest map (as tests/MenusTests.cs does it) ----

	GameServer.Player StartToQuestMap()
	{
		Game.StartAsNewPlayer();
		CloseInformation();
		Until(() => Game.QuestRow("はじまりの森") != null, 300);
		return server.Players.Values.Single();
	}

	// The first start of a process shows the information first.
	void CloseInformation()
	{
		const string Info = "Main Menu/Menu_Others/Anchor/Others_Information/OKButton";
		Until(() => Shown(Info) || Game.QuestRow("はじまりの森") != null, 900);
		if (Shown(Info))
		{
			EngineLoop.Tap("Header Footer Camera/Anchor_BottomLeft/WebView Close Button");
			Assert.True(EngineLoop.Tap(Info));
		}
	}

	static void Until(Func<bool> cond, int frames, string what = null)
	{
		if (!EngineLoop.RunUntil(cond, frames))
			Assert.Fail((what ?? "condition") + " not met\n" + string.Join("\n", EngineLoop.Errors) + "\n" + EngineLoop.Show());
	}

	static bool Shown(string path) { return GameObject.Find(path) != null; }

	// The menu takes a tap once no screen change, call or character load is under way.
	static bool Settled()
	{
		return !MainMenuScript.BodySceneChangeFlag && MainMenuScript.AsyncChangeAnimationObject == null && !API_Access.AccessSemaphore && !CharacterLoader.IsLoading2();
	}

	static void Go(string path, string until)
	{
		Until(Settled, 300, "settled");
		if (!EngineLoop.Tap(path)) Assert.Fail(path + " not shown\n" + EngineLoop.Show());
		Until(() => Shown(until) && Settled(), 600, until);
	}

	static string State(QuestMain main)
	{
		return typeof(QuestMain).GetField("mState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(main).ToString();
	}

	// The special quests, the dungeon's plate, its entrance, a memoria for the first slot beside the chocobo, and off.
	ChocoboMap EnterDungeon(out QuestMain main)
	{
		const string Entrance = "Main Menu/Menu_ChocoboEntrance/", Party = "Main Menu/Menu_ChocoboParty/";
		Go("Header Footer Camera/Anchor_Top/QuestTab/Special", "Main Menu/Menu_Quest/chocoboPlate");
		Go("Main Menu/Menu_Quest/chocoboPlate", Entrance + "StartButton");
		Assert.Equal("到達 0F / 2F", GameObject.Find(Entrance + "floorLabel").GetComponent<UILabel>().text);
		Go(Entrance + "StartButton", Party + "chocoboParty/memberItem0");
		Assert.Equal("チョコボ", GameObject.Find(Party + "chocoboParty/memberItem4/MemoriaName").GetComponent<UILabel>().text);
		Go(Party + "chocoboParty/memberItem0", "Main Menu/Menu_ItemList/itemListObject/CatalogItem0");
		Go("Main Menu/Menu_ItemList/itemListObject/CatalogItem0", Party + "chocoboPartyEditObj/StartButton");
		Assert.Equal("剣士アルト", GameObject.Find(Party + "chocoboParty/memberItem0/MemoriaName").GetComponent<UILabel>().text);
		Go(Party + "chocoboPartyEditObj/StartButton", "Header Footer Camera/Anchor/Window_YESNO/YesButton/Button1");
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor/Window_YESNO/YesButton/Button1"));
		Until(() => EngineLoop.ActiveSceneName == "QuestMain", 600, "QuestMain");
		QuestMain m = null;
		ChocoboMap map = null;
		Until(() => (m = GameObject.Find("Anchor/Picross")?.GetComponent<QuestMain>()) != null && State(m) == "chocoboMap"
			&& (map = UnityEngine.Object.FindObjectOfType<ChocoboMap>()) != null && map.choFade.GetStat == ChocoboFade.FadeStat.in_end, 900, "the map");
		EngineLoop.RunFrames(2);
		main = m;
		return map;
	}

	// Taps each chip in turn (each within the two chips the map shows around the chocobo) and waits for the walk to end.
	static void Walk(ChocoboMap map, params int[] xy)
	{
		for (int i = 0; i < xy.Length; i += 2)
		{
			int x = xy[i], y = xy[i + 1];
			Assert.True(EngineLoop.Tap(Grid + "Chip" + x + "_" + y), "chip " + x + "_" + y);
			if (!EngineLoop.RunUntil(() => Arrived(map, x, y), 600))
				Assert.Fail("not at " + x + "_" + y + " but " + map.NowChipX + "_" + map.NowChipY + "\n" + string.Join("\n", EngineLoop.Errors) + "\n" + EngineLoop.Show());
			EngineLoop.RunFrames(60);		// what is found there (an item picked up, the chocobo's joy) before the next tap
		}
	}

	[Fact]
	public void TheDungeonIsEnteredFromTheQuestListWalkedAndLeftByItsExitToTheResultAndTheMenu()
	{
		GameServer.Player player = StartToQuestMap();
		QuestMain main;
		ChocoboMap map = EnterDungeon(out main);
		GameServer.ChocoboRun run = server.Chocobo[player.Uuid];
		Assert.True(run.Playing);
		Assert.Equal(1, run.Floor);
		Assert.Contains(run.Party[0], player.Data["unit"].AsArray().Select(u => (string)u["id"]));	// the memoria chosen for slot 0
		Assert.True(string.IsNullOrEmpty(run.Party[1]) && !string.IsNullOrEmpty(run.Party[4]));
		Assert.Equal("1", map.miniMap.ulFloorNum.text);

		// down the left corridor to the exit (3,5): the walk stops beside it and asks
		Walk(map, 1, 3, 1, 5);
		Assert.True(EngineLoop.Tap(Grid + "Chip3_5"));
		Until(() => Shown("UtilityWindow/Camera/Anchor/Window_YESNO"), 600, "the exit's question");
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1"));

		// the teleport, the result (the floor reached, the party), a tap back to the menu
		Until(() => EngineLoop.ActiveSceneName == "ChocoboResult" && UnityEngine.Object.FindObjectOfType<ChocoboResult>() != null, 900, "the result");
		Until(() => server.Calls.Any(c => c.EndsWith("chocobo/dungeon/clear")) && !API_Access.AccessSemaphore, 300, "the clear call");
		Assert.False(run.Playing);
		EngineLoop.RunFrames(30);
		Assert.True(EngineLoop.Tap("ChocoboResult"));
		Until(() => EngineLoop.ActiveSceneName == "MainMenu", 900, "the menu");

		// a second run in the session: the map's pickups reach the server (the map's calls went through the first
		// run's floor-start object, whose call never ended) and it walks on
		const string Entrance = "Main Menu/Menu_ChocoboEntrance/", Party = "Main Menu/Menu_ChocoboParty/";
		Go("Main Menu/Menu_Quest/chocoboPlate", Entrance + "StartButton");
		Go(Entrance + "StartButton", Party + "chocoboPartyEditObj/StartButton");
		Go(Party + "chocoboPartyEditObj/StartButton", "Header Footer Camera/Anchor/Window_YESNO/YesButton/Button1");
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor/Window_YESNO/YesButton/Button1"));
		Until(() => (map = UnityEngine.Object.FindObjectOfType<ChocoboMap>()) != null && map.choFade.GetStat == ChocoboFade.FadeStat.in_end && run.Playing, 900, "the second run's map");
		EngineLoop.RunFrames(2);
		Walk(map, 1, 3, 4, 3, 4, 5, 8, 5);
		Until(() => run.Bag.Count == 1 && !API_Access.AccessSemaphore, 300, "the map in the bag");
		Assert.Equal(3, (int)run.Bag[0]["iid"]);
		Walk(map, 8, 3);
		Assert.Empty(EngineLoop.Errors);
	}

	const string UI = "ChocoboMap(Clone)/UI/";

	[Fact]
	public void AMonsterBesideTheChocoboIsFoughtThePartyLevelsUpUsesAnItemTakesASwordAndFloorOnePassedIsAMissionOnTheResult()
	{
		GameServer.Player player = StartToQuestMap();
		QuestMain main;
		ChocoboMap map = EnterDungeon(out main);

		// round the walls, not over the trap at (6,4); a walk ends on the greens (4,3) and the map (8,5)
		Walk(map, 1, 3, 3, 3, 4, 3, 4, 5, 6, 5, 8, 5);
		GameServer.ChocoboRun run = server.Chocobo[player.Uuid];
		Until(() => run.Bag.Count == 1 && run.Buff.Count == 1, 300, "the map in the bag, the greens in the buffs");
		Assert.Equal(3, (int)run.Bag[0]["iid"]);
		Assert.Equal(new[] { "4_3", "8_5" }, run.Taken.OrderBy(t => t).ToArray());

		// the dungeon's map used from the box opens the floor's hidden cells on the mini map
		byte[] open = (byte[])typeof(ChocoboMiniMap).GetField("pixOpen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(map.miniMap);
		Assert.Contains((byte)0, open);
		Assert.True(EngineLoop.Tap(UI + "itemBoxButton"));
		Assert.True(EngineLoop.Tap(UI + "itemBox/listParent/itemTemplate(Clone)"));
		Assert.Equal("ダンジョンの地図", Label(UI + "itemDetail/Name"));
		Assert.True(EngineLoop.Tap(UI + "itemDetail/NoButton"));		// use
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1"));
		Until(() => run.Bag.Count == 0 && !Shown(UI + "itemBox") && !API_Access.AccessSemaphore, 300, "the map used");
		Until(() => open.All(b => b == 1), 300, "the whole floor on the mini map");
		EngineLoop.RunFrames(150);

		// on to the monster at (10,1)
		Walk(map, 8, 3, 8, 1, 9, 1);
		const string Pop = Grid + "monPop_10_1";
		Until(() => Shown(Pop), 120, "the monster's balloon");
		Assert.True(Shown(Pop + "/goExclamation") && !Shown(Pop + "/goBattle"));
		Assert.True(EngineLoop.Tap(Pop));		// chosen
		Assert.True(Shown(Pop + "/goBattle"));
		Assert.Equal("chocoboMap", State(main));
		Assert.True(EngineLoop.Tap(Pop));		// fought
		Until(() => server.Calls.Any(c => c.EndsWith("chocobo/dungeon/battlestart")), 300, "the battle's start");
		Assert.Equal(1, GameResData.chocoboData.bid);

		// the map gives way to QuestMain's battle: one puzzle solved defeats the monster (200 HP)
		Until(() => State(main) == "puzzle", 900, "the puzzle");
		Assert.False(Shown("ChocoboMap(Clone)/MapRoot"));
		Assert.True(Shown("BattleMain/ChocoboEscapeButton"));
		main.GetComponent<QuestionController>().DebugPictClear();
		bool lvUp = false;
		Until(() => { lvUp |= State(main) == "chocoboLvUp"; return State(main) == "chocoboMap" && !Shown(Grid + "MapObj_10_1"); }, 1200, "the map without the monster");
		Assert.True(lvUp);
		EngineLoop.Tap(Pop);						// the balloon of the defeated monster is hidden and takes no tap
		EngineLoop.Tap(Pop);
		EngineLoop.RunFrames(30);
		Assert.Single(server.Calls, c => c.EndsWith("chocobo/dungeon/battlestart"));
		Assert.Contains("10_1", run.Taken);
		Assert.Equal(3, (int)run.Memoria[run.Party[0]]["lv"]);		// 40 experience: level 3

		// the item box: the party (the levels of the battle)
		EngineLoop.RunFrames(30);
		Assert.True(EngineLoop.Tap(UI + "itemBoxButton"));
		Assert.Equal("3", Label(UI + "party/memberItem0/MemoriaLv"));
		Assert.Equal("3", Label(UI + "party/memberItem4/MemoriaLv"));
		Assert.True(EngineLoop.Tap(UI + "party/memberItem0"));		// the status: 40 experience, 20 to level 4 (60)
		Assert.Equal("20", Label(UI + "memoriaStatus/restExpLabel"));
		Assert.True(EngineLoop.Tap(UI + "closeButton"));
		Assert.True(EngineLoop.Tap(UI + "backButton"));
		Walk(map, 8, 1);							// the walk takes the balloons away
		Assert.False(Shown(Pop));

		// down the stairway (10,5), where the monster stood, to floor 2, and out by its exit (1,3)
		Walk(map, 10, 1, 10, 3);
		Assert.True(EngineLoop.Tap(Grid + "Chip10_5"));
		Until(() => Shown("UtilityWindow/Camera/Anchor/Window_YESNO"), 600, "the stairway's question");
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1"));
		Until(() => run.Floor == 2 && map.miniMap.ulFloorNum.text == "2" && map.choFade.GetStat == ChocoboFade.FadeStat.in_end && State(main) == "chocoboMap", 1200, "floor 2");
		EngineLoop.RunFrames(2);

		// the treasure beside the start holds a sword: the first member takes it in its weapon slot (the status's slot,
		// then the sword the box marks)
		Assert.True(EngineLoop.Tap(Grid + "Chip3_1"));
		Until(() => run.Bag.Any(b => (int)b["type"] == (int)Define.eItemType.weapon) && !API_Access.AccessSemaphore && !map.isChocoboMove, 600, "the sword in the bag");
		EngineLoop.RunFrames(60);
		Assert.True(EngineLoop.Tap(UI + "itemBoxButton"));
		Assert.True(EngineLoop.Tap(UI + "party/memberItem0"));
		Assert.True(EngineLoop.Tap(UI + "memoriaStatus/slotSetting0"));
		Assert.True(EngineLoop.Tap(UI + "itemBox/listParentPickup/itemTemplate(Clone)(Clone)"));
		Until(() => EngineLoop.Show(UI + "memoriaStatus/slotSetting0").Contains("itemName @0,0 \"鉄の大剣\""), 300, "the sword in the slot");
		Assert.Equal(run.Bag.Single(b => (int)b["type"] == (int)Define.eItemType.weapon)["id"].ToString(), run.Equip[0, 0]);
		Assert.True(EngineLoop.Tap(UI + "closeButton"));
		Assert.True(EngineLoop.Tap(UI + "backButton"));
		EngineLoop.RunFrames(30);
		Assert.True(EngineLoop.Tap(Grid + "Chip1_3"));
		Until(() => Shown("UtilityWindow/Camera/Anchor/Window_YESNO"), 600, "the exit's question");
		Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_YESNO/YesButton/Button1"));

		// the result: the floor, the levels, then the mission cleared (floor 1 passed), and the menu opens (not the
		// interrupted quest's title)
		Until(() => EngineLoop.ActiveSceneName == "ChocoboResult" && server.Calls.Any(c => c.EndsWith("chocobo/dungeon/clear")) && !API_Access.AccessSemaphore, 900, "the result");
		Assert.Equal("2F 到達", Label("ChocoboResult/floorLabel"));
		Assert.Equal("LV 3", Label("ChocoboResult/memberStatus/ListParent/memberTemplate(Clone)/lvLabel"));
		EngineLoop.RunFrames(30);
		Assert.True(EngineLoop.Tap("ChocoboResult"));
		Assert.Equal("1層を突破する", Label("ChocoboResult/missionWindow/listParent/itemTemplate(Clone)/titleLabel"));
		Assert.Equal(new[] { 1 }, run.ClearMission);
		Assert.True(EngineLoop.Tap("ChocoboResult"));
		Until(() => EngineLoop.ActiveSceneName == "MainMenu" && Shown("Main Menu/Menu_Quest/chocoboPlate"), 900, "the menu, back on the special quests");
		Assert.Empty(EngineLoop.Errors);
	}

	static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	const string Yakata = "Main Menu/Menu_Yakata/listParent/", YakataQuest = "Main Menu/Menu_YakataQuest/";

	[Fact]
	public void AMansionQuestIsChosenStartedWithItsPartyAndOnItsClearTheMenuReturnsToTheMansionWithItCleared()
	{
		GameServer.Player player = StartToQuestMap();
		Go("Main Menu/Menu_Quest/yakataPlate", Yakata + "YakataItem1");
		Assert.Equal("秘伝の書 その一", Label(Yakata + "YakataItem0/Title"));
		Assert.True(Shown(Yakata + "YakataItem0/Clear") && !Shown(Yakata + "YakataItem1/Clear"));
		Go(Yakata + "YakataItem1", YakataQuest + "buttonMessageObject");
		Assert.Equal("アビリティを使って戦おう", Label(YakataQuest + "txtMissionInfoObject"));
		Assert.Equal("2000ギル", Label(YakataQuest + "yakataQuestMainWindow/RewardFrame/RewardPanel/RewardItem/DropItem0/Name"));
		Assert.Equal("出発", Label(YakataQuest + "buttonLabelObject"));
		Go(YakataQuest + "buttonMessageObject", "Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton");
		Assert.True(Menu_PartyScript.IsYakata);

		// the start: the mansion's battles as the quest's route, its title, then the quest scene
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton"));
		Until(() => EngineLoop.ActiveSceneName == "QuestMain", 600, "QuestMain");
		Assert.Equal(new[] { "101", "102" }, GameResData.questData.rootId);
		Assert.Equal("秘伝の書 その二", GameResData.questData.questTitle);
		Assert.Equal(2, server.YakataPlaying[player.Uuid]);

		// the clear as the quest's end sends it (part battle): the mansion's short result, then the menu opens the mansion
		QuestClearMain.questClearAPIFinished = false;
		new GameObject("quest_clear_apiobj").AddComponent<Quest_clear>().startSet();
		Until(() => QuestClearMain.questClearAPIFinished, 300, "the clear");
		Assert.True(Quest_clear.isYakata);
		Assert.Equal((int)m_yakata.Status.Clear, server.YakataState[player.Uuid][2]);
		QuestSave.Reset();					// as the result's "next" does (QuestClearMain.OnNextBtn)
		SeqList.MainMenu.EntryLoading();
		Until(() => Shown(Yakata + "YakataItem1/Clear") && Settled(), 900, "the mansion, quest 2 cleared");

		// back to the quest map: a quest from the list starts with the player's own party, as a quest
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor_Bottom/Footer/FooterButton1"));
		Until(() => Game.QuestRow("はじまりの森") != null && Settled(), 300, "the quest map");
		Go(Game.QuestRow("はじまりの森"), "Main Menu/Menu_Quest/itemListObject/QuestItem0");
		Go("Main Menu/Menu_Quest/itemListObject/QuestItem0", "Header Footer Camera/Anchor_BottomRight/QuestNextButton");
		Go("Header Footer Camera/Anchor_BottomRight/QuestNextButton", "Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton");
		Assert.Equal("855", Label("Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/PartyParam/Text_TotalHPNum"));
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton"));
		Until(() => EngineLoop.ActiveSceneName == "QuestMain", 600, "QuestMain");
		Assert.Contains(GameServer.PathOf("Quest_start"), server.Calls);
		Assert.Single(server.Calls, c => c.EndsWith("yakata/start"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AClearedMansionQuestsRewardIsTakenOnceIntoThePlayersGilGemsAndElementsAndASecondIsRefused()
	{
		GameServer.Player player = StartToQuestMap();
		Go("Main Menu/Menu_Quest/yakataPlate", Yakata + "YakataItem0");
		Go(Yakata + "YakataItem0", YakataQuest + "buttonMessageObject");
		Assert.Equal("受け取り", Label(YakataQuest + "buttonLabelObject"));
		Go(YakataQuest + "buttonMessageObject", "Header Footer Camera/Anchor/Window_OK/OKButton/Button1");
		Assert.Equal(2000, (int)player.Data["point"]["gil"]);
		Assert.Equal(5, (int)player.Data["point"]["gem"]);
		Assert.Equal(3, (int)player.Data["point"]["element0"]);
		Assert.Equal("2000", Label("Header Footer Camera/Anchor_Top/Header/Gil"));
		Assert.Equal((int)m_yakata.Status.GotReward, server.YakataState[player.Uuid][1]);
		Go("Header Footer Camera/Anchor/Window_OK/OKButton/Button1", Yakata + "YakataItem0");

		// taken: the quest offers only to be played again, and the server refuses a second reward (the retry window)
		Go(Yakata + "YakataItem0", YakataQuest + "buttonMessageObject");
		Assert.Equal("出発", Label(YakataQuest + "buttonLabelObject"));
		new GameObject("yakata_getreward_apiobj").AddComponent<Yakata_getreward>().startGet(1, GameObject.Find("Main Menu/Menu_YakataQuest").GetComponent<Menu_YakataQuest>());
		Until(() => Shown("UtilityWindow/Camera/Anchor/Window_OK"), 300, "the retry window");
		Assert.Equal(MenuCommon.WindowTextDataDict[65], Label("UtilityWindow/Camera/Anchor/Window_OK/TextFont"));
		Assert.Equal(2000, (int)player.Data["point"]["gil"]);
		Assert.Empty(EngineLoop.Errors);
	}

	// The player comes back (the server's data changed meanwhile): the logo, the title, the quest map again.
	void ComeBackToQuestMap()
	{
		Game.StartAgain();
		CloseInformation();
		Until(() => Game.QuestRow("はじまりの森") != null && Settled(), 900, "the quest map");
	}

	const string GilWindow = "Main Menu/GilQuestBuyWindow/";

	[Fact]
	public void AGilQuestIsOpenedForItsGilFromRankThirtyAndThenStartedLikeAQuest()
	{
		server.NewRank = 30;
		server.NewGil = 5000;
		GameServer.Player player = StartToQuestMap();
		ComeBackToQuestMap();		// the returning player's login shows the gil tab
		Go("Header Footer Camera/Anchor_Top/QuestTab/Gil", "Main Menu/Menu_Quest/itemListObject/MapItem0/GilSet");
		Assert.Equal("黄金の洞窟", Label("Main Menu/Menu_Quest/itemListObject/MapItem0/Place"));
		Assert.Equal("3000", Label("Main Menu/Menu_Quest/itemListObject/MapItem0/GilSet/GilNum"));
		Assert.Equal("1時間", Label("Main Menu/Menu_Quest/itemListObject/MapItem0/GilSet/Time"));
		Go("Main Menu/Menu_Quest/itemListObject/MapItem0", GilWindow + "BuyButton");
		Assert.Equal("5000ギル", Label(GilWindow + "haveGilLabel"));

		// bought: the gil paid, the group open for an hour, its quests listed
		Go(GilWindow + "BuyButton", "Main Menu/Menu_Quest/itemListObject/QuestItem0");
		Assert.Equal(2000, (int)player.Data["point"]["gil"]);
		Assert.InRange((server.GilQuestOpen[player.Uuid][50] - DateTime.Now).TotalMinutes, 59, 60);
		Assert.Equal("2000", Label("Header Footer Camera/Anchor_Top/Header/Gil"));
		Assert.Equal("黄金の洞窟 1", Label("Main Menu/Menu_Quest/itemListObject/QuestItem0/Place"));
		Go("Main Menu/Menu_Quest/itemListObject/QuestItem0", "Header Footer Camera/Anchor_BottomRight/QuestNextButton");
		Go("Header Footer Camera/Anchor_BottomRight/QuestNextButton", "Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton");
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton"));
		Until(() => EngineLoop.ActiveSceneName == "QuestMain", 600, "QuestMain");
		Assert.False(Shown("BattleMain/ChocoboEscapeButton"));		// no escape outside the dungeon
		Assert.Equal(50, server.Quests[player.Uuid].Group);
		Assert.Equal(new[] { 101, 102 }, server.Quests[player.Uuid].Battles);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void WithoutTheGilTheGilQuestCannotBeBoughtAndBelowRankThirtyItsTabDoesNothing()
	{
		GameServer.Player player = StartToQuestMap();
		player.Data["point"]["gil"] = 2999;
		ComeBackToQuestMap();
		// rank 1: the tab stays on the normal quests
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor_Top/QuestTab/Gil"));
		Assert.Equal(MenuCommon.QuestType.Normal, MenuCommon.nowQuestCategorie);

		player.Data["core"]["rank"] = 30;
		ComeBackToQuestMap();
		Go("Header Footer Camera/Anchor_Top/QuestTab/Gil", "Main Menu/Menu_Quest/itemListObject/MapItem0/GilSet");
		Go("Main Menu/Menu_Quest/itemListObject/MapItem0", GilWindow + "BuyButton");
		Assert.False(GameObject.Find(GilWindow + "BuyButton").GetComponent<BoxCollider>().enabled);
		Assert.True(EngineLoop.Tap(GilWindow + "BuyButton"));
		EngineLoop.RunFrames(30);
		Assert.DoesNotContain(server.Calls, c => c.EndsWith("buy-gil-quest"));
		Assert.Equal(2999, (int)player.Data["point"]["gil"]);
		Go(GilWindow + "CloseButton", "Main Menu/Menu_Quest/itemListObject/MapItem0");
		Assert.False(Shown(GilWindow + "BuyButton"));
		Assert.Empty(EngineLoop.Errors);
	}

	const string Ready = "Header Footer Camera/Anchor_BottomRight/MultiQuestReadyButton/Button", Members = "Main Menu/Menu_Multi/menuRoot/Multi_Matching(Clone)/PTListGridObj/";

	// The multi-play quest of the special quests, its party, and the room the matching gives: this client waits in it alone.
	MultiPlayMenu.Menu_MultiMatching OpenMultiRoom(out string room)
	{
		Go("Header Footer Camera/Anchor_Top/QuestTab/Special", "Main Menu/Menu_Quest/multiplayPlate");
		Assert.Equal("共闘の塔", Label("Main Menu/Menu_Quest/multiplayPlate/Place"));
		Go("Main Menu/Menu_Quest/multiplayPlate", "Main Menu/Menu_Quest/itemListObject/QuestItem0");
		Go("Main Menu/Menu_Quest/itemListObject/QuestItem0", "Header Footer Camera/Anchor_BottomRight/QuestNextButton");
		Go("Header Footer Camera/Anchor_BottomRight/QuestNextButton", "Header Footer Camera/Anchor_BottomRight/MultiQuestNextButton");
		Assert.False(Shown("Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton"));		// a multi quest starts from the room
		Go("Header Footer Camera/Anchor_BottomRight/MultiQuestNextButton", Members + "Contents1");
		MultiPlayMenu.Menu_MultiMatching matching = UnityEngine.Object.FindObjectOfType<MultiPlayMenu.Menu_MultiMatching>();
		room = (string)typeof(MultiPlayMenu.Menu_MultiMatching).GetField("roomID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(matching);
		Assert.True(PhotonNetwork.inRoom && PhotonNetwork.isMasterClient);
		Assert.Equal("Tester", Label(Members + "Contents0/ulUserName"));
		Assert.True(Shown(Members + "Contents1/usEntryMessage"));			// the second place waits for a player
		Assert.False(Shown(Ready));
		return matching;
	}

	// The party data another client sends: its own name and id, the memoria of this player's party.
	static string OtherParty(int playerId)
	{
		MultiPlayMenu.PartyData p = new MultiPlayMenu.PartyData { playerID = playerId, userID = "900", userName = "Guest", memoriaSet = new List<MenuCommon.MemoriaSet>() };
		u_user_party party = MenuCommon.UserUnit.getCurrentParty();
		for (int i = 0; i < 4; i++)
		{
			if (string.IsNullOrEmpty(party.chara[i])) { p.memoriaSet.Add(null); continue; }
			MenuCommon.MemoriaSet set = new MenuCommon.MemoriaSet { Memoria = MenuCommon.UserUnit.PossData[party.chara[i]], Item = new List<u_item>() };
			for (int j = 0; j < 5; j++) set.Item.Add(string.IsNullOrEmpty(party.equip[i][j]) ? null : MenuCommon.UserItem.PossData[party.equip[i][j]]);
			p.memoriaSet.Add(set);
		}
		return JsonFx.Json.JsonWriter.Serialize(p);
	}

	// The other client of the room as its program plays over the Photon stand-in: it ends each phase when it reaches it;
	// in the players' actions it waits for its turn, sends the enemies' HP after its action and gives the turn back.
	sealed class OtherClient
	{
		readonly PhotonPlayer player;
		readonly PffMultiPlay.PffmpManager mp;
		PffMultiPlay.ePffmpPhase seen;
		bool sent;
		public Func<string> Action;		// the enemies' HP after its action (null: no action)
		public bool Left;

		public OtherClient(PhotonPlayer player, PffMultiPlay.PffmpManager mp) { this.player = player; this.mp = mp; }

		public void Step()
		{
			PffMultiPlay.PffmpPhaseManager.PffmpPlayer me = mp.phaseManager.GetPlayer(1);
			if (me.phase != seen) { seen = me.phase; sent = false; }
			if (Left || sent || me.isPhaseEnd || me.phase < PffMultiPlay.ePffmpPhase.MementSelect || me.phase == PffMultiPlay.ePffmpPhase.Disconnect) return;
			if (me.phase == PffMultiPlay.ePffmpPhase.ActionPlayer)
			{
				if (mp.ActiveClient != 1) return;
				if (Action != null) PhotonCloud.RemoteRPC(player, 1, "RPC_SetActionResult", PhotonTargets.All, 1, 1000, Action());
				Action = null;
			}
			if (mp.ActiveClient == 1) PhotonCloud.RemoteRPC(player, 1, "RPC_ClearActiveClient", PhotonTargets.All);
			PhotonCloud.RemoteRPC(player, 1, "RPC_SetPhaseEnd", PhotonTargets.All, 1);
			sent = true;
		}
	}

	[Fact]
	public void AMultiPlayRoomIsMadeAnotherPlayerJoinsAndBothBattlesAreKeptInStepUntilTheOtherLeavesAndTheQuestClears()
	{
		GameServer.Player player = StartToQuestMap();
		string room;
		MultiPlayMenu.Menu_MultiMatching matching = OpenMultiRoom(out room);
		int view = matching.GetComponent<PhotonView>().viewID;

		// another client joins: the master numbers it, then it sends its party
		PhotonPlayer other = PhotonCloud.JoinRemote(room);
		Until(() => PffMultiPlay.PffmpDefine.PlayerIDs.Count == 2, 60, "the players' numbers");
		Assert.Equal(1, PffMultiPlay.PffmpDefine.PlayerIDs[other.ID.ToString()]);
		PhotonCloud.RemoteRPC(other, view, "RPC_AddPartyData", PhotonTargets.AllViaServer, OtherParty(1));
		Until(() => Shown(Members + "Contents1/ulUserName") && Label(Members + "Contents1/ulUserName") == "Guest" && Shown(Ready), 60, "the other party");
		Assert.Equal(Label(Members + "Contents0/ulPartyHP"), Label(Members + "Contents1/ulPartyHP"));

		// both ready: the quest starts as a multi-play quest, and the multi-play manager enters the battle
		Assert.True(EngineLoop.Tap(Ready));
		Assert.False(Shown(Ready));
		Assert.NotEqual("QuestMain", EngineLoop.ActiveSceneName);
		PhotonCloud.RemoteRPC(other, view, "RPC_ClickOK", PhotonTargets.AllViaServer, 1);
		Until(() => EngineLoop.ActiveSceneName == "QuestMain", 600, "QuestMain");
		Assert.True(GameResData.questData.isMulti);
		Assert.Equal(60, server.Quests[player.Uuid].Group);
		PffMultiPlay.PffmpManager mp = null;
		Until(() => (mp = PffMultiPlay.PffmpManager.GetPffmpManager()) != null && mp.MyPhase == PffMultiPlay.ePffmpPhase.Init, 60, "the manager");
		Assert.Equal(1, PffMultiPlay.PffmpHateManager.level);

		// the other enters the battle too: the master moves both on, and waits for the other in each phase
		QuestMain main = GameObject.Find("Anchor/Picross").GetComponent<QuestMain>();
		PhotonCloud.RemoteRPC(other, 1, "RPC_InitBattleStart", PhotonTargets.AllBuffered, 1);
		Until(() => mp.MyPhase == PffMultiPlay.ePffmpPhase.MementSelect, 60, "the memento's choice");
		EngineLoop.RunFrames(60);
		Assert.Equal(PffMultiPlay.ePffmpPhase.MementSelect, mp.MyPhase);
		Assert.Equal("load", State(main));
		OtherClient o = new OtherClient(other, mp);
		BattleController battle = UnityEngine.Object.FindObjectOfType<BattleController>();
		Func<bool> myPuzzle = () => { o.Step(); return State(main) == "puzzle" && mp.MyPhase == PffMultiPlay.ePffmpPhase.ActionPlayer && mp.ActiveClient == 0; };

		// two battles of two goblins: in each, this client's turn first: its puzzle defeats the first goblin; then the
		// other's turn: its action leaves the second one at 100 HP on this client's screen (the swordsman hits softly:
		// when his hit alone took the first goblin, the next member's went to the second)
		foreach (GameResData.CharaStatus s in new[] { GameResData.player[0], BattleCommon.GetPlayerObject(0).GetComponent<BattleCharaCommon>().GetStatus() })
			s.strength = s.baseStr = s.intelligence = s.baseInt = 1;
		for (int b = 0; b < 2; b++)
		{
			Until(myPuzzle, 1800, "the puzzle of battle " + b);
			Assert.Equal(b, battle.GetNowBattleId());
			Assert.Equal(PffMultiPlay.ePffmpPhase.ActionPlayer, mp.GetPhase(1));
			Assert.Equal(300, (int)GameResData.enemy[1].hp);
			main.GetComponent<QuestionController>().DebugPictClear();
			o.Action = () => "[0,100,0,0,0,0]";
			Until(() => { o.Step(); return o.Action == null; }, 1800, "the other's turn");
			Assert.Equal(0, (int)GameResData.enemy[0].hp);
			Until(() => GameResData.enemy[1].hp == 100, 10, "the other's damage");
			Until(() => { o.Step(); return mp.MyPhase == PffMultiPlay.ePffmpPhase.JsEffectBeforeAction; }, 900, "the next turn");
			if (b == 1)
			{
				// in the second battle the other leaves: its place is marked so, and this client plays on alone
				PhotonCloud.LeaveRemote(other);
				o.Left = true;
				Until(() => mp.GetPhase(1) == PffMultiPlay.ePffmpPhase.Disconnect, 60, "the other gone");
			}
			// this client's next puzzle defeats the second goblin from the HP the other left it
			Until(myPuzzle, 900, "the next puzzle");
			main.GetComponent<QuestionController>().DebugPictClear();
			Until(() => GameResData.enemy[1].hp == 0, 900, "the second goblin");
		}
		Until(() => State(main) == "clear" && QuestClearMain.questClearAPIFinished, 1800, "the clear");
		Assert.Equal(0, (int)GameResData.enemy[1].hp);

		// back to the menu the client has left the room: multi-play again finds or makes one
		EngineLoop.RunFrames(60);
		Assert.True(EngineLoop.Tap("Anchor/Picross/gobjQuestClear/gobjNextBtn"));
		Until(() => EngineLoop.ActiveSceneName == "MainMenu" && Settled(), 900, "the menu");
		OpenMultiRoom(out room);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void WhenTheOtherPlayerLeavesItsPlaceEmptiesAndTheBackButtonLeavesTheRoomAndReturns()
	{
		GameServer.Player player = StartToQuestMap();
		string room;
		MultiPlayMenu.Menu_MultiMatching matching = OpenMultiRoom(out room);
		int view = matching.GetComponent<PhotonView>().viewID;
		PhotonPlayer other = PhotonCloud.JoinRemote(room);
		Until(() => PffMultiPlay.PffmpDefine.PlayerIDs.Count == 2, 60, "the players' numbers");
		PhotonCloud.RemoteRPC(other, view, "RPC_AddPartyData", PhotonTargets.AllViaServer, OtherParty(1));
		Until(() => Shown(Ready), 60, "the ready button");

		// it leaves before the start: out of the numbers and the list, no start offered
		PhotonCloud.LeaveRemote(other);
		Until(() => PffMultiPlay.PffmpDefine.PlayerIDs.Count == 1 && Shown(Members + "Contents1/usEntryMessage"), 120, "the place empty");
		Assert.False(Shown(Ready));

		// back: this client leaves the room, the server drops it, and the menu returns to the party
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor_BottomLeft/MultiBackButton/Button"));
		Until(() => server.Calls.Any(c => c.EndsWith("multiplay/index/disconnect")) && Settled() && !Shown("Main Menu/Menu_Multi/menuRoot/Multi_Matching(Clone)"), 600, "out of the room");
		Assert.False(PhotonNetwork.inRoom);
		Assert.Empty(EngineLoop.Errors);
	}

	// Two players in a Photon room: this client (player 0) and one played over the stand-in (player 1).
	static PffMultiPlay.PffmpManager JoinRoomWithAnotherPlayer(out PhotonPlayer other)
	{
		Game.Start("Multi");
		PhotonNetwork.autoJoinLobby = false;
		Assert.True(PhotonNetwork.ConnectToMaster("photon-master.example", 5055, "app", Define.APP_VERSION));
		Assert.True(EngineLoop.RunUntil(() => PhotonNetwork.connected, 10));
		Assert.True(PhotonNetwork.JoinOrCreateRoom("room1", new RoomOptions { MaxPlayers = 2 }, TypedLobby.Default));
		Assert.True(EngineLoop.RunUntil(() => PhotonNetwork.inRoom, 10));
		other = PhotonCloud.JoinRemote("room1");
		PffMultiPlay.PffmpDefine.PlayerIDs = new Dictionary<string, int> { { PhotonNetwork.player.ID.ToString(), 0 }, { other.ID.ToString(), 1 } };
		PffMultiPlay.PffmpManager.GetInstance();
		EngineLoop.RunFrames(2);
		return PffMultiPlay.PffmpManager.GetPffmpManager();
	}

	[Fact]
	public void TheMultiPlayManagerKeepsBothPlayersActionsPhasesAndHateInStep()
	{
		PhotonPlayer other;
		PffMultiPlay.PffmpManager mp = JoinRoomWithAnotherPlayer(out other);
		Assert.Equal(0, mp.myPlayerID);
		Assert.True(mp.isMasterClient);

		// Both enter the battle: each one's "init" reaches every client.
		Menu_Multi.dicHate = null;
		mp.InitBattleStart();
		PhotonCloud.RemoteRPC(other, 1, "RPC_InitBattleStart", PhotonTargets.AllBuffered, 1);
		EngineLoop.RunFrames(2);
		Assert.Equal(PffMultiPlay.ePffmpPhase.Init, mp.GetPhase(0));
		Assert.Equal(PffMultiPlay.ePffmpPhase.Init, mp.GetPhase(1));

		// Actions through the server arrive in the same order on every client.
		int mine = mp.AddQueuePlayerA(2, PffMultiPlay.ePffmpAction.Normal);
		PhotonCloud.RemoteRPC(other, 1, "RPC_AddQueuePlayerA", PhotonTargets.AllViaServer, 11, 1, 3, (int)PffMultiPlay.ePffmpAction.Ability);
		Assert.Equal(0, mp.CountLocalQueuePlayerA);
		EngineLoop.RunFrames(2);
		Assert.Equal(2, mp.CountLocalQueuePlayerA);
		Assert.Equal(mine, mp.FetchQueuePlayerA().Id);
		Assert.Equal(11, mp.SearchQueuePlayerA(1, 3));
		mp.DeleteOwnerQueuePlayerA(0);
		Assert.Equal(1, mp.FetchQueuePlayerA().Owner);
		// two actions sent before either arrives have their own IDs: deleting the second keeps the first
		int first = mp.AddQueuePlayerA(2, PffMultiPlay.ePffmpAction.Normal), second = mp.AddQueuePlayerA(4, PffMultiPlay.ePffmpAction.Ability);
		EngineLoop.RunFrames(2);
		mp.DeleteQueuePlayerA(second);
		Assert.Equal(first, mp.SearchQueuePlayerA(0, 2));
		Assert.Equal(-1, mp.SearchQueuePlayerA(0, 4));

		// The phases move on together; the hate decides the enemies' target.
		mp.SetPhaseNextAll();
		Assert.Equal(PffMultiPlay.ePffmpPhase.MementSelect, mp.GetPhase(0));
		Assert.Equal(PffMultiPlay.ePffmpPhase.MementSelect, mp.GetPhase(1));
		mp.AddHateDamage(0, new[] { 5000 });								// 30 + 2 x 2
		PhotonCloud.RemoteRPC(other, 1, "RPC_AddHatePS", PhotonTargets.AllViaServer, 1);		// 50
		EngineLoop.RunFrames(2);
		Assert.Equal(34, mp.hateManager.GetHate(0));
		Assert.Equal(0, mp.hateManager.GetHateRank(1));
		Assert.Equal(1, mp.hateManager.GetHateRank(0));

		// The other player leaves: it is out of the battle.
		PhotonCloud.LeaveRemote(other);
		EngineLoop.RunFrames(3);
		Assert.Equal(PffMultiPlay.ePffmpPhase.Disconnect, mp.GetPhase(1));
		Assert.Empty(EngineLoop.Errors);
	}
}
