/*
 * Drives the game through EngineLoop against an in-process GameServer to check a first start and a
 * returning login, the local save files and their reload, each server fault's client path, sound
 * playback by name, and the master-data and level calculations. Each test gets a fresh server from
 * the field initializer, and Dispose stops it and clears the WWW_WAIT_MS variable that the timeout
 * case sets, so no short wait carries over. StartToMainMenu is the shared walk from the logo to
 * the main menu. The later checks read and set the game's static MenuCommon, MasterData,
 * QuestResData and SoundDrv state directly, which the earlier steps of a test fill.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The title and login flow, the saves, the server access and the sound (part data-start).</summary>
public class DataStartTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test runs against its own server and
	/// reads its Players, Calls and fault switches.
	/// </summary>
	readonly GameServer server = Game.StartServer();

	public void Dispose()
	{
		server.Stop();
		// Cleared here rather than in the test, so a failing timeout case still leaves the later
		// tests with the default wait.
		Environment.SetEnvironmentVariable("WWW_WAIT_MS", null);
	}

	// From the logo to the moment the download scene hands over to the main menu; a new player enters a name.
	void StartToMainMenu(bool keepData, bool newPlayer)
	{
		// The returning-player start passes true and expects the saved player back, so true must
		// leave the previous start's files in place.
		Game.Start(keepData: keepData);
		// A tap on no object passes the logo; Title must then appear within 5 frames.
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(EngineLoop.Tap("Title/StartButton"));
		if (newPlayer)
		{
			// Up to 300 frames for the download flow to reach the name window; a returning player
			// never reaches it, so this block runs only for a new one.
			Assert.True(EngineLoop.RunUntil(() => Menu_DownloadingScript.FlowPhase == Menu_DownloadingScript.DLMenuPhase.NameInput, 300));
			// a name the server refuses (more than 10 letters) is not taken: the window comes back for another
			Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/Input"));
			Input.TypeText("Abcdefghijklm");
			Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/OkButton"));
			Assert.True(EngineLoop.RunUntil(() => GameObject.Find("DownLoading/nameInputWindow") != null, 300));
			Assert.NotEqual("Abcdefghijklm", MenuCommon.UserCore.UserName);
			Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/Input"));
			Input.TypeText("Tester");
			Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/OkButton"));
		}
		// 600 frames allow for the downloads; Errors collects what the engine logged, and any
		// entry fails the walk.
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu", 600));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AFirstStartCreatesAPlayerAndAReturningPlayerLogsInWithTheSavedDataAndMaster()
	{
		StartToMainMenu(false, true);
		// The download window ends with its OK button, which closes it.
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("AssetLoader/AssetLoadWindow/gobjOkBtn") != null, 60));
		Assert.True(EngineLoop.Tap("AssetLoader/AssetLoadWindow/gobjOkBtn"));
		Assert.Null(GameObject.Find("AssetLoader/AssetLoadWindow/gobjMainWindow"));

		// Single() also proves that the first start created exactly one player on the server.
		GameServer.Player player = server.Players.Values.Single();
		Assert.Equal("Tester", player.Name);
		Assert.Equal(player.NativeUserId, MenuCommon.UserCore.NativeUserID);
		Assert.Equal(5, MasterData.UnitCharacterData.Count);
		Assert.Equal(3, MasterData.AssetData.Count);
		Assert.Equal(2, MenuCommon.UserUnit.PossData.Count);
		// The save file is read back with its crypto key; its Uuid must be the server player's,
		// which is what lets the second start log in as the same player.
		Assert.Equal(player.Uuid, SaveLoadUtility.LoadBinary<UserData.Save>(UserData.SaveDataFileName, UserData.SaveDataCryptoKey).Uuid);
		string masterCopy = UserData.MasterSaveDirectory + "master.dat";
		Assert.True(File.Exists(masterCopy));
		// The write time is taken now, so that after the second start it shows the copy was read
		// and not written again.
		DateTime kept = File.GetLastWriteTimeUtc(masterCopy);
		// Cleared so that the call checks below see only the second start's calls.
		server.Calls.Clear();

		StartToMainMenu(true, false);

		Assert.Single(server.Players);
		Assert.Equal("Tester", MenuCommon.UserCore.UserName);
		Assert.Contains(GameServer.PathOf("Login_updatecheck"), server.Calls);
		// No creation call was made: the saved Uuid led to the update check instead.
		Assert.DoesNotContain(GameServer.PathOf("Bridge_people_create"), server.Calls);
		// The master data came from the copy kept on the device (not written again): the server sent no table this time.
		Assert.Equal(5, MasterData.UnitCharacterData.Count);
		Assert.Equal(kept, File.GetLastWriteTimeUtc(masterCopy));
	}

	[Fact]
	public void SavesAreWrittenEncryptedAndReadBackAndTheServerRestoresTheUserData()
	{
		StartToMainMenu(false, true);

		// Restoring from the server replaces the user data with what the server holds. Done first: the session is dropped by
		// InitUserData below, and the main menu resumes a battle marked as playing (without its quest: back to the title).
		GameServer.Player player = server.Players.Values.Single();
		// The server's copy is edited directly, with gil changed and the second unit removed, so
		// the restore must both overwrite a value and drop a unit.
		player.Data["point"]["gil"] = 12345;
		player.Data["unit"].AsArray().RemoveAt(1);
		// The restore sets this flag when it finishes, so it is cleared first and then polled.
		Menu_DownloadingScript.UserDataDLChecker[0] = false;
		new GameObject("restore").AddComponent<Save_restorelocal>().startSet(false);
		Assert.True(EngineLoop.RunUntil(() => Menu_DownloadingScript.UserDataDLChecker[0], 300));
		Assert.Equal(12345, MenuCommon.UserPoint.Gil);
		Assert.Equal(new[] { "c1" }, MenuCommon.UserUnit.PossData.Keys.ToArray());

		// Each setting is changed and saved on its own; the quest resume state is then saved
		// through SaveAll.
		MenuCommon.Option.BgmOn = false;
		MenuCommon.SaveOption();
		MenuCommon.Tutorial2.Progress = 7;
		MenuCommon.SaveTutorial();
		MenuCommon.Sort.FilterSortSetting[0].sort = Menu_ItemListScript.SortType.Memoria_Lv;
		MenuCommon.SaveSort();
		QuestResData.resumeQuest.GuestName = "Guest";
		QuestResData.resumeBattle.IsPlaying = true;
		QuestSave.SaveAll(false);
		string uuid = MenuCommon.UserSave.Uuid;
		// Each save file's raw bytes are checked for an XML declaration, and none may hold one as
		// plain text.
		foreach (string file in new[] { UserData.SaveDataFileName, UserData.OptionDataFileName, UserData.Tutorial2DataFileName, UserData.SortDataFileName })
			Assert.DoesNotContain("<?xml", Encoding.UTF8.GetString(File.ReadAllBytes(file)));

		// InitUserData resets the user data in memory and resumeQuest is replaced, so every value
		// checked below must come back from the files.
		MenuCommon.InitUserData(false);
		QuestResData.resumeQuest = new ResumeData.QuestResume();
		MenuCommon.LoadOption();
		MenuCommon.LoadTutorial();
		MenuCommon.LoadSort();
		QuestSave.Load(false);
		Assert.False(MenuCommon.Option.BgmOn);
		Assert.Equal(7, MenuCommon.Tutorial2.Progress);
		Assert.Equal(Menu_ItemListScript.SortType.Memoria_Lv, MenuCommon.Sort.FilterSortSetting[0].sort);
		Assert.Equal("Guest", QuestResData.resumeQuest.GuestName);
		Assert.True(QuestResData.resumeBattle.IsPlaying);
		Assert.Equal(uuid, SaveLoadUtility.LoadBinary<UserData.Save>(UserData.SaveDataFileName, UserData.SaveDataCryptoKey).Uuid);

		Assert.Empty(EngineLoop.Errors);
	}

	/// <summary>
	/// Each entry becomes one run of the theory; the string chooses both the fault that is switched
	/// on and the outcome expected.
	/// </summary>
	public static IEnumerable<object[]> ServerFaults()
	{
		yield return new object[] { "hash" };
		yield return new object[] { "version" };
		yield return new object[] { "maintenance" };
		yield return new object[] { "session" };
		yield return new object[] { "master" };
		yield return new object[] { "timeout" };
	}

	[Theory]
	[MemberData(nameof(ServerFaults))]
	public void EachServerFaultTakesItsOwnPath(string fault)
	{
		Game.Start();
		EngineLoop.Tap(null);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		// The login below sends this Uuid, and the server player created just before it uses the
		// same one.
		MenuCommon.UserSave.Uuid = "fault-test";
		// Matching the server's master version lets the update check pass, unless the master case
		// raises the server's version.
		MenuCommon.UserCore.MasterDataVersion = server.MasterVersion.ToString();
		List<Dictionary<string, object>> failures = new List<Dictionary<string, object>>();
		bool success = false;
		GameObject go = new GameObject("api");
		// Each call adds a fresh API_Access to the same object; success stores the session id when
		// the reply has one, so later calls carry it, and each failure reply is collected.
		Action<string, bool> call = (url, salt) => go.AddComponent<API_Access>().StartAccess(url, new Dictionary<string, object> { { "UUID", MenuCommon.UserSave.Uuid } },
			r => { success = true; if (r.ContainsKey("session_id")) MenuCommon.UserCore.SessionID = r["session_id"].ToString(); }, r => failures.Add(r), salt);

		// A player logs in first (the handshake that gives the salt and the hash key).
		server.NewPlayer("fault-test");
		call(DefineURL.Bridge_people_login_create, true);
		Assert.True(EngineLoop.RunUntil(() => success, 300));
		// Reset so that the check after the faulted call sees only that call's outcome.
		success = false;

		switch (fault)
		{
			case "hash": server.BadHash = true; break;
			case "version": server.MinVersion = "99.0.0"; break;
			case "maintenance": server.Maintenance = true; break;
			case "session": MenuCommon.UserCore.SessionID = "expired"; break;
			case "master": server.MasterVersion++; break;
			// The server is delayed by 400 ms and WWW_WAIT_MS is set to 20; the outcome expected
			// below is a single timeout reply.
			case "timeout": server.DelayMs = 400; Environment.SetEnvironmentVariable("WWW_WAIT_MS", "20"); break;
		}
		call(DefineURL.Login_updatecheck, false);
		// The result of this wait is not asserted: it stops at the first sign of any outcome, or
		// after 2500 frames, and the checks for each fault decide.
		EngineLoop.RunUntil(() => failures.Count > 0 || EngineLoop.ActiveSceneName != "Title" || Utility.isDispErrorDialog(), 2500);
		Assert.False(success);
		switch (fault)
		{
			case "hash":
				// Single() means the bad hash is reported once, flagged by isError = 1.
				Assert.Equal(1, Convert.ToInt32(failures.Single()["isError"]));
				break;
			case "timeout":
				Assert.Equal(1, Convert.ToInt32(failures.Single()["isTimeout"]));
				break;
			case "version":
				Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Seq_VersionErr", 5));
				// On a version error, AppSiteURL must hold the store address the server gives.
				Assert.Equal(server.StoreUrl, DefineURL.AppSiteURL);
				break;
			case "maintenance":
				Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Seq_Maintenance", 5));
				break;
			case "session":
			case "master":
				// A dialog, and its OK goes back to the logo.
				Assert.True(Utility.isDispErrorDialog());
				Assert.True(EngineLoop.Tap("UtilityWindow/Camera/Anchor/Window_OK/OKButton/Button1"));
				Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Menu_MakerLogo", 5));
				break;
		}
		// Only the hash and timeout faults go through the failure callback; the others are handled
		// by a scene change or the dialog and must leave it empty.
		if (fault != "hash" && fault != "timeout") Assert.Empty(failures);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void SoundsAreRegisteredAndPlayedByName()
	{
		Game.Start();
		EngineLoop.Tap(null);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		// Two frames let the title start its BGM before the checks.
		EngineLoop.RunFrames(2);

		Assert.True(SoundDrv.ContainBgmKey("plusp_bgm001"));
		Assert.Equal("plusp_bgm001", SoundDrv.GetNowBgmId());
		Assert.True(SoundDrv.IsPlaying());
		SoundDrv.PlaySe("se1001");
		// An unknown BGM id is ignored, so the title's BGM stays current.
		SoundDrv.PlayBgm("no_such_bgm");
		Assert.Equal("plusp_bgm001", SoundDrv.GetNowBgmId());
		MenuCommon.PlayMenuBgm();
		Assert.Equal("plusp_bgm002", SoundDrv.GetNowBgmId());
		SoundDrv.StopBgm();
		Assert.Equal(string.Empty, SoundDrv.GetNowBgmId());
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void MasterTablesAreFilledByColumnNameAndKey()
	{
		// Columns are matched by name: the comma list in str_weapon becomes a list of ints, up_hp
		// a float and limit_lv an int.
		Dictionary<string, object> row = new Dictionary<string, object> { { "id", 7 }, { "cid", 70 }, { "rare", 4 }, { "name", "A" }, { "str_weapon", "2,5" }, { "limit_lv", 30 }, { "up_hp", 1.5 } };
		Dictionary<string, object> quest = new Dictionary<string, object> { { "qid", 3 }, { "gid", 9 }, { "lv", 2 }, { "q_title", "Q" } };
		// Row tables come as arrays and are keyed by their id column (id 7, qid 3); define tables
		// come as one dictionary; an unknown table name is passed over without error.
		MasterData.setMaster(new Dictionary<string, object>
		{
			{ "UnitCharacterData", new[] { row } },
			{ "QuestRData", new[] { quest } },
			{ "FusionDefineData", new Dictionary<string, object> { { "mul_gil_level", 2.5 } } },
			{ "UseGemDefineData", new Dictionary<string, object> { { "buy_ep", 5 } } },
			{ "NoSuchTable", new object[0] },
		});
		m_unit_character c = MasterData.UnitCharacterData[7];
		Assert.Equal(new List<int> { 2, 5 }, c.StrWeapon);
		Assert.Equal(1.5f, c.UpHp);
		Assert.Equal(30, c.LimitLv);
		Assert.Equal("Q", MasterData.QuestRData[3].QTitle);
		Assert.Equal(2.5f, MasterData.FusionDefineData.MulGilLevel);
		// UseGemDefineData is read by column name rather than through a property.
		Assert.Equal(5, MasterData.UseGemDefineData["buy_ep"]);
		// A character's master is found by its Cid and rarity (an evolved card has another master).
		Assert.Equal(7, new u_character { Cid = 70, Rare = 4 }.getMasterID());
	}

	[Fact]
	public void LevelsAndStatusesFollowTheCurveAndTheBonusAreas()
	{
		MasterData.UnitCharacterExpData = new Dictionary<int, m_unit_character_exp>();
		// The coefficients for levels 1 to 5 are 0, 1, 3, 6 and 10; scaled by 100 they give the
		// totals in the comment below, and LimitLv 4 is the cap.
		for (int lv = 1; lv <= 5; lv++) MasterData.UnitCharacterExpData[lv] = new m_unit_character_exp { Id = lv, TotalCoefficient = lv * (lv - 1) / 2f };
		MasterData.UnitCharacterData = new Dictionary<int, m_unit_character> { { 1, new m_unit_character { Id = 1, Cid = 1, Rare = 3, ExpId = 100, LimitLv = 4 } } };
		MasterData.UnitOverFusionData = new Dictionary<int, m_unit_over_fusion> { { 0, new m_unit_over_fusion { UpStr = 3 } }, { 1, new m_unit_over_fusion { UpStr = 5 } } };

		// Lv 2 needs 100, Lv 3 300, Lv 4 600 (the cap) in all.
		Assert.Equal(1, MenuCommon.calcLv(100, 99, 4));
		Assert.Equal(3, MenuCommon.calcLv(100, 300, 4));
		Assert.Equal(4, MenuCommon.calcLv(100, 5000, 4));
		// NeedExp(1, 2) is the gap from Lv 2 at 100 to Lv 3 at 300, which is 200; at Lv 4, the
		// cap, nothing more is needed.
		Assert.Equal(200, MenuCommon.NeedExp(1, 2));
		Assert.Equal(0, MenuCommon.NeedExp(1, 4));
		// At 150 exp, Lv 3 at 300 is 150 away; 700 is past the 600 cap, so nothing remains.
		Assert.Equal(150, MenuCommon.RestExp(1, 150));
		Assert.Equal(0, MenuCommon.RestExp(1, 700));

		// Two limit breaks add the first two over-fusion rows, 3 + 5 = 8, and PlusStr adds 4: ALL
		// gives 100 + 4 + 8 = 112, the two bonus areas 12, and plus fusion alone 4.
		u_character chara = new u_character { Cid = 1, Rare = 3, Str = 100, PlusStr = 4, OverFusionNum = 2 };
		Assert.Equal(112, chara.getStatus(u_character.Status.STR, u_character.GetArea.ALL));
		Assert.Equal(12, chara.getStatus(u_character.Status.STR, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION));
		Assert.Equal(4, chara.getStatus(u_character.Status.STR, u_character.GetArea.PLUSFUSION));
	}
}
