using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the host does, on a fresh save folder.</summary>
public static class Game
{
	static string dataPath;

	/// <summary>keepData: start again on the save folder of the previous start (a player coming back).</summary>
	public static void Start(string scene = "Menu_MakerLogo", bool keepData = false)
	{
		string data = keepData && dataPath != null ? dataPath : Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		// The save file names are static fields made from the save folder on first use: point them at this one.
		foreach (Type t in new[] { GameType("UserData"), GameType("ResumeData") })
			foreach (FieldInfo f in t?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
				if (f.FieldType == typeof(string) && dataPath != null && f.GetValue(null) is string v && v.StartsWith(dataPath))
					f.SetValue(null, data + v.Substring(dataPath.Length));
		dataPath = data;
		// The sound driver's lists and its playing BGM are static, and the driver (a native library) keeps every start's
		// banks; a new process starts without them.
		Type sound = GameType("SoundDrv");
		if (sound?.GetField("seList")?.GetValue(null) != null && sound.GetField("bgmList").GetValue(null) != null)
			sound.GetMethod("ReleaseAll").Invoke(null, null);
		sound?.GetMethod("FinalizePlugin", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
		foreach (FieldInfo f in GameType("SoundDrv")?.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static) ?? new FieldInfo[0])
			if (f.Name == "bgmList" || f.Name == "seList" || f.Name == "playBgmId" || f.Name == "mPlaySoundId")
				f.SetValue(null, f.Name == "playBgmId" ? (object)string.Empty : f.Name == "mPlaySoundId" ? (object)(-1) : null);
		// The sound driver's banks and sounds (native, a fixed number of them) go with the process as well.
		GameType("SoundDrv")?.GetMethod("FinalizePlugin", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
		// So is the sound loader's download in flight (a test may end in the middle of one).
		GameType("SoundLoader")?.GetField("mIsLoading", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, false);
		// The main menu's screen change and window state, and whether the news were shown, are static too (a test may
		// end in the middle of a change).
		Type menu = GameType("MainMenuScript");
		foreach (FieldInfo f in menu?.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
			if (f.Name == "bodySceneChangeFlag" || f.Name == "bodyMenuAsyncLoadFlag" || f.Name == "isMenuWindowDisplay" || f.Name == "isFooterMaskDisplay" || f.Name == "asyncChangeAnimationFinishChecker")
				f.SetValue(null, f.Name == "asyncChangeAnimationFinishChecker");
			else if (f.Name == "bodyMenuAsyncOperation" || f.Name == "activeBodySceneObject" || f.Name == "asyncChangeAnimationObject")
				f.SetValue(null, null);
		GameType("MenuCommon")?.GetField("DispInitInformation")?.SetValue(null, false);
		// The quest map's tab (normal, special, gil) is static as well.
		FieldInfo category = GameType("MenuCommon")?.GetField("nowQuestCategorie");
		category?.SetValue(null, Enum.ToObject(category.FieldType, 0));
		// The download scene's phase (a new process starts at the login).
		GameType("Menu_DownloadingScript")?.GetField("FlowPhase")?.SetValue(null, 0);
		// The chosen guest (a friend's memoria helping in a quest) is static as well.
		GameType("Menu_GuestSelectScript")?.GetMethod("guestDataInit")?.Invoke(null, null);
		// The engine's random numbers start from the tests' own seed (a new process seeds them from the clock).
		UnityEngine.Random.InitState(0);
		// The quest being played (its data, the enemies, the chosen quest, the battle master that comes with it) is static too; a battle resumed after a new
		// start has none of it but what the save holds.
		GameType("GameResData")?.GetField("questData")?.SetValue(null, null);
		GameType("GameResData")?.GetField("enemy")?.SetValue(null, null);
		foreach (string battleMaster in new[] { "QuestBattleData", "UnitMonsterData", "UnitMonsterOperationData" })
			GameType("MasterData")?.GetField(battleMaster)?.SetValue(null, null);
		GameType("Menu_QuestScript")?.GetProperty("SelectMapID")?.SetValue(null, 0);
		GameType("Menu_QuestScript")?.GetProperty("SelectQuestID")?.SetValue(null, 0);
		// A mansion quest's fixed party is static as well (its flag stays set after the quest's menu).
		GameType("Menu_PartyScript")?.GetField("UseFixParty")?.SetValue(null, false);
		// The quest modes' flags are static too (a test that ends in an endless, Exa, dungeon or mansion quest leaves them set).
		foreach (string mode in new[] { "IsEndless", "IsExabattlia", "IsChocoboDungeon", "IsYakata" })
			GameType("Menu_PartyScript")?.GetField(mode)?.SetValue(null, false);
		GameType("Menu_PartyScript")?.GetMethod("InitFixParty")?.Invoke(null, null);
		// The collaboration rewards waiting to be shown and the event announcements' state are static as well.
		GameType("Menu_CollaboRewardScript")?.GetProperty("RewardList")?.SetValue(null, null);
		foreach (string announce in new[] { "haveAnnounce", "isAnnounce", "announceChecking" })
			GameType("EventAnnounce")?.GetField(announce)?.SetValue(null, false);
		// The party's battle bonus (the chocobo map's gysahl greens raise HP, strength… by it) and the greens it comes from.
		GameType("QuestResData")?.GetField("partyBonus")?.SetValue(null, Activator.CreateInstance(GameType("QuestResData+PartyBonusData")));
		GameType("ChocoboCommon")?.GetProperty("ItemBuffData")?.SetValue(null, Activator.CreateInstance(GameType("ChocoboCommon").GetProperty("ItemBuffData").PropertyType));
		PlayerPrefs.Reload();
		EngineLoop.Errors.Clear();
		Scenes.Install();
		EngineLoop.Start(scene);
		EngineLoop.RunFrames(1);
	}

	/// <summary>A first start as a new player: the logo, the title's start and the name "Tester" entered; the
	/// download scene goes on from there.</summary>
	public static void StartAsNewPlayer()
	{
		Start();
		TapTitleStart();
		Assert.True(EngineLoop.RunUntil(() => Menu_DownloadingScript.FlowPhase == Menu_DownloadingScript.DLMenuPhase.NameInput, 300));
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/Input"));
		Input.TypeText("Tester");
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/OkButton"));
	}

	/// <summary>A new start of the program on the saves of the previous start (a player coming back), up to the title's
	/// start button.</summary>
	public static void StartAgain()
	{
		Start(keepData: true);
		TapTitleStart();
	}

	// The logo's tap and the title's start button.
	static void TapTitleStart()
	{
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(EngineLoop.Tap("Title/StartButton"));
	}

	static Type GameType(string name) { return Type.GetType(name + ", Game"); }

	/// <summary>The path of the quest map's row (an area or a quest) that shows this place, null while none does.</summary>
	public static string QuestRow(string place)
	{
		const string Rows = "Main Menu/Menu_Quest/itemListObject";
		GameObject rows = GameObject.Find(Rows);
		if (rows == null) return null;
		foreach (Transform t in rows.transform)
		{
			Transform label = t.Find("Place");
			if (label != null && label.GetComponent<UILabel>().text == place) return Rows + "/" + t.name;
		}
		return null;
	}

	/// <summary>Starts the game server's stand-in in this process on a free port; the game's requests go to it.</summary>
	public static GameServer StartServer()
	{
		GameServer server = GameServer.StartNew();
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		return server;
	}
}
