using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Friends, guests, the shop, plates, the others menu and the bonuses (part menus-social).</summary>
public class MenusSocialTests : IDisposable
{
	readonly GameServer server = Game.StartServer();

	public void Dispose()
	{
		server.Stop();
		StoreBilling.ResetForTest();
	}

	const string Yes = "Window_YESNO/YesButton/Button1";
	const string Ok = "Window_OK/OKButton/Button1";

	// A new player from the logo to the main menu, then to a body menu as its footer button does.
	GameServer.Player ToBodyMenu(MenuCommon.MenuType footer)
	{
		ToMainMenu();
		EngineLoop.RunFrames(60);
		EngineLoop.Errors.Clear();
		FooterMenuScript.footerFunc(footer);
		Settle();
		return server.Players.Values.Single();
	}

	static void ToMainMenu()
	{
		Game.StartAsNewPlayer();
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu" && !API_Access.AccessSemaphore, 900));
	}

	// Frames until no request is under way and the body menu stands still.
	static void Settle(int frames = 30)
	{
		for (int i = 0; i < 60; i++)
		{
			EngineLoop.RunFrames(10);
			if (!API_Access.AccessSemaphore && !MainMenuScript.BodySceneChangeFlag && MainMenuScript.AsyncChangeAnimationObject == null) break;
		}
		EngineLoop.RunFrames(frames);
	}

	static void Type(string text)
	{
		Input.TypeText(text);
		EngineLoop.RunFrames(2);
	}

	static void Tap(string path)
	{
		Assert.True(EngineLoop.Tap(path), "no " + path);
		Settle();
	}

	static string Text(string path)
	{
		return GameObject.Find(path.Split('/')[0]) == null ? null : EngineLoop.Show().Split('\n').Select(l => l.Trim())
			.FirstOrDefault(l => l.StartsWith(path.Split('/').Last() + " \""));
	}

	// ---------------------------------------------------------------- jobs

	[Fact]
	public void FriendsListAFriendAndSendHimMail()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Friend);
		Tap("Friend_Top(Clone)/FriendListButton");
		Assert.Equal("Aoi", Friend_Main.friendList.Single().name);
		Assert.Contains("userName \"Aoi\"", EngineLoop.Show());

		Tap("FriendItem0/MailButton");
		Tap("TitleInput");
		Type("Hello");
		Tap("BodyInput");
		Type("See you");
		Tap("SendButton");
		Tap(Yes);

		Assert.Equal(new[] { "20001:Hello" }, server.SocialOf(player).SentMails);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AShopPurchaseAsksTheAgeOnceAndStaysUnpaidWithoutTheStore()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Shop);
		Tap("Shop_Top(Clone)/GemShopButton");
		Tap("ShopItem0");
		// first purchase: the age is asked
		Assert.True(Shop_AgeWindow.isOpenWindow());
		Tap("Age15");
		Tap("Shop_AgeWindow/okButton");

		Assert.Equal(15, server.SocialOf(player).Age);
		Assert.False(Shop_AgeWindow.isOpenWindow());
		Assert.Contains("購入を完了できませんでした", EngineLoop.Show());
		Assert.Equal(0, (int)player.Data["point"]["gem"]);
		Assert.Empty(server.SocialOf(player).Transactions);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AScripTradePaysItsMaterialAndIsThenUsedUp()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Shop);
		player.Data["stock"][0]["num"] = 20;
		MenuCommon.UserItem.Stock["s1"].Num = 20;
		Tap("ScripCategory0");
		Assert.Contains("Cost \"スクリップ x10\"", EngineLoop.Show());
		Tap("Trade0");
		Tap(Yes);

		Assert.Contains("交換しました", EngineLoop.Show());
		Assert.Equal(1, (int)player.Data["point"]["gem"]);
		Assert.Equal(1, MenuCommon.UserPoint.Gem);
		Assert.Equal(10, (int)player.Data["stock"][0]["num"]);
		Assert.Equal(10u, MenuCommon.UserItem.Stock["s1"].Num);
		// its one trade is done: the row is shut, though the material would pay another
		Assert.Contains("Limit \"あと0回\"", EngineLoop.Show());
		Tap(Ok);
		Tap("Trade0");
		Assert.DoesNotContain("と交換しますか", EngineLoop.Show());
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void APlateFromTheMoogleCostsGemsAndGivesACharacter()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Plate);
		player.Data["point"]["gem"] = 7;
		MenuCommon.UserPoint.Gem = 7;
		int before = MenuCommon.UserUnit.PossData.Count;

		Tap("Plate Menu/SearchOnMoogle");
		Assert.Equal(5, Menu_PlateScript.needGem);
		Tap(Yes);

		Assert.Equal(2, (int)player.Data["point"]["gem"]);
		Assert.Equal(2, MenuCommon.UserPoint.Gem);
		Assert.Equal(before + 1, MenuCommon.UserUnit.PossData.Count);
		Assert.Same(Plate_get.getCharData, MenuCommon.UserUnit.PossData[Plate_get.getCharData.Id]);
		Assert.Empty(EngineLoop.Errors);
	}

	// A chain of ten: its effect plays each plate and then gives the plate menu back with the new plates counted;
	// a plate is new only when no plate of that memoria was had before it (an earlier one of the chain counts).
	[Fact]
	public void AMoogleChainGivesTenMemoriasAndMarksOnlyTheFirstOfEachNew()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Plate);
		player.Data["point"]["gem"] = 60;
		MenuCommon.UserPoint.Gem = 60;
		int before = MenuCommon.UserUnit.PossData.Count;
		int[] had = MenuCommon.PlateDataDict.Values.Select(p => p.PictId).ToArray();

		Tap("Plate Menu/SearchOnMoogleChain");
		Assert.True(EngineLoop.Tap(Yes));
		// the effect shows each memoria in turn, then gives the plate menu back
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Deploy on Menu/Enshutu_PlateChain") != null, 300));
		Assert.Contains("textName \"" + Plate_chain.chainData[0].getChatData.getName(), EngineLoop.Show());
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Enshutu_PlateChain") == null, 3000));
		Settle();

		Assert.Equal(10, (int)player.Data["point"]["gem"]);
		Assert.Equal(before + 10, MenuCommon.UserUnit.PossData.Count);
		Plate_chain.ChainData[] chain = Plate_chain.chainData;
		for (int i = 0; i < 10; i++)
			Assert.Equal(!had.Contains(chain[i].id) && !chain.Take(i).Any(c => c.id == chain[i].id), chain[i].isNew);
		Assert.NotNull(GameObject.Find("Plate Menu"));
		Assert.Contains("textPlateNum \"" + MenuCommon.PlateDataDict.Count + "\"", EngineLoop.Show());
		Assert.Empty(EngineLoop.Errors);

		// a new start (a new process has no plates) registers them again at the login
		int[] plates = MenuCommon.PlateDataDict.Keys.OrderBy(k => k).ToArray();
		MenuCommon.PlateDataDict.Clear();
		Game.StartAgain();
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu" && !API_Access.AccessSemaphore, 900));
		Assert.Equal(plates, MenuCommon.PlateDataDict.Keys.OrderBy(k => k).ToArray());
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AFriendRequestIsAgreedAndAMailsGiftsAreTaken()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Friend);
		Tap("Friend_Top(Clone)/RequestListButton");
		Tap("RequestItem0");
		Tap("Friend_Agree(Clone)/AgreeButton");
		Tap(Yes);
		Assert.Contains(20002, server.SocialOf(player).Friends);
		Tap(Ok);

		MainMenuScript.changeBodyMenu("Menu_Friend", Friend_Main.GobjMyself, "setTopList");
		Settle();
		Tap("Friend_Top(Clone)/MailListButton");
		Tap("MailItem0");
		Assert.Equal("ジェムをお送りします", Friend_Main.selectMailDat.body);
		Tap("Friend_MailWindow(Clone)/dlBtn");
		Tap("Friend_MailItemListWindow(Clone)/getButton");
		Tap(Ok);

		Assert.Equal(5, (int)player.Data["point"]["gem"]);
		Assert.Equal(5, MenuCommon.UserPoint.Gem);
		Assert.Contains(MenuCommon.UserItem.PossData.Values, i => i.Iid == 1 && i.Id.StartsWith("g"));
		Assert.Equal(0, Friend_Main.selectMailDat.gift_num);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AGuestIsChosenForAQuestFriendsFirst()
	{
		ToBodyMenu(MenuCommon.MenuType.Quest);
		MainMenuScript.changeBodyMenu("Menu_GuestSelect", Menu_GuestSelectScript.MenuGuestSelectScriptObject, "dispGuestSelect", null, false, true);
		Settle();
		Assert.Contains("Aoi", EngineLoop.Show());
		Tap("GuestItem0");

		Assert.Equal("Aoi", Menu_GuestSelectScript.GuestName);
		Assert.Equal(20001u, Menu_GuestSelectScript.GuestUserID);
		Assert.Equal(1, Menu_GuestSelectScript.GuestCharacterData.Cid);
		Assert.True(Menu_GuestSelectScript.IsGuestFriend);
		Assert.Empty(EngineLoop.Errors);
	}

	// The others menu: the name is changed (a long one is refused); a serial code gives its prizes once, then is refused.
	[Fact]
	public void TheNameIsChangedAndASerialCodeIsTakenOnce()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Other);
		MainMenuScript.changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setNameChange", null, false, true);
		Settle();
		Tap("Others_NameChange/NameInputWindow");
		Type("Wakka");
		Tap("Others_NameChange/OKButton");
		Assert.Equal("Wakka", player.Name);
		Assert.Equal("Wakka", MenuCommon.UserCore.UserName);

		MainMenuScript.changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setNameChange", null, false, true);
		Settle();
		Tap("Others_NameChange/NameInputWindow");
		Type("AVeryLongName");
		Tap("Others_NameChange/OKButton");
		Assert.Equal("Wakka", player.Name);
		Assert.NotNull(GameObject.Find("NGWarning"));

		int items = player.Data["item"].AsArray().Count;
		for (int round = 0; round < 2; round++)
		{
			FooterMenuScript.footerFunc(MenuCommon.MenuType.Other);
			Settle();
			Tap("Menu_Others/Anchor/Others_Top/defaultItemList/SerialCodeButton");
			Tap("Others_InputSerialCode/Window/CodeInputWindow");
			Type("ABCD1234");
			Tap("Others_InputSerialCode/Window/Button1");
			if (round == 1) break;
			Assert.Contains("GetItemString1 \"5ジェム\"", EngineLoop.Show());
			Tap("Others_GetItem/OKButton");
			Assert.Contains("GetItemString1 \"鉄の大剣\"", EngineLoop.Show());
			Tap("Others_GetItem/OKButton");
			Assert.NotNull(GameObject.Find("Others_Top"));
		}
		Assert.Contains("TextFont \"シリアルコードが正しくありません\"", EngineLoop.Show());
		Assert.Null(GameObject.Find("Others_GetItem"));
		Assert.Equal(5, (int)player.Data["point"]["gem"]);
		Assert.Equal(5, MenuCommon.UserPoint.Gem);
		Assert.Equal(items + 1, player.Data["item"].AsArray().Count);
		Assert.True(MenuCommon.UserItem.PossData.ContainsKey((string)player.Data["item"][items]["id"]));
		Assert.Empty(EngineLoop.Errors);
	}

	// The day's bonuses at the first login of the day: the login bonus's card and prize, then (during the festa) the
	// festa bonus's gems on the screen and in the header, then the news; at the next login the same day neither shows
	// (the festa's call answers an errorCode and its screen ends at once).
	[Fact]
	public void TheLoginAndFestaBonusesShowOnceADay()
	{
		server.LoginBonus = true;
		server.Festa = true;
		ToMainMenu();
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.Show().Contains("「1000ギル」プレゼント!!"), 600));
		Assert.Contains("totalDay \"1\"", EngineLoop.Show());
		Assert.Contains("次回は「ジェム5個」プレゼント!!", EngineLoop.Show());
		GameServer.Player player = server.Players.Values.Single();
		Assert.Equal(2000, MenuCommon.UserPoint.Gil);
		Assert.True(EngineLoop.Tap("Menu_DailyBonus/overlayWindow/windowPanel/OKButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.Show().Contains("label \"フェスタボーナス ジェム5個\""), 600));
		Assert.False(MenuCommon.DispDailyBonus);
		Assert.Equal(5, MenuCommon.UserPoint.Gem);
		Assert.Equal(5, (int)player.Data["point"]["gem"]);
		Assert.True(EngineLoop.Tap("Main Menu/Menu_FestaBonus/panel/OKButton"));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Others_Information") != null, 600));
		Assert.False(MenuCommon.DispFestaBonus);

		MenuCommon.DispInitInformation = false;
		Game.StartAgain();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Others_Information") != null, 900));
		Assert.False(MenuCommon.DispDailyBonus);
		Assert.False(MenuCommon.DispFestaBonus);
		Assert.Equal(2, server.Calls.Count(c => c.EndsWith("get-festa-bonus")));
		Assert.Equal(2000, (int)player.Data["point"]["gil"]);
		Assert.Equal(5, (int)player.Data["point"]["gem"]);
		Assert.Empty(EngineLoop.Errors);
	}

	// The collaboration's banner on the special quests, its missions, its reward page; the reward comes with the next
	// footer tap (once).
	[Fact]
	public void ACollaborationRewardShowsItsMissionsAndHandsTheRewardPage()
	{
		server.Collaboration = true;
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Quest);
		Tap("Header Footer Camera/Anchor_Top/QuestTab/Special");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Main Menu/Menu_Quest/itemListObject/collabo1") != null, 300));
		Tap("Main Menu/Menu_Quest/itemListObject/collabo1");
		Assert.Contains("コラボイベント", EngineLoop.Show());
		Assert.Contains("ランク5に到達", EngineLoop.Show());
		Tap("Menu_EventRewardWindow/AcceptButton");
		Assert.Contains("報酬を受け取ってください", EngineLoop.Show());
		Tap(Yes);
		Tap("Window_YESNO/NoButton/Button2");

		int gem = (int)player.Data["point"]["gem"];
		Tap("FooterButton1");
		Assert.Contains("Label2 \"「ジェム5個」を獲得!!\"", EngineLoop.Show());
		Tap("Menu_CollaboReward/overlayWindow/windowPanel/OKButton");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Main Menu/Menu_Quest") != null, 300));
		Assert.Equal(gem + 5, (int)player.Data["point"]["gem"]);
		Assert.Equal(gem + 5, MenuCommon.UserPoint.Gem);
		// given once
		Tap("FooterButton1");
		Assert.Null(GameObject.Find("Main Menu/Menu_CollaboReward"));
		Assert.Equal(gem + 5, (int)player.Data["point"]["gem"]);
		Assert.Empty(EngineLoop.Errors);
	}

	// An event announcement plays over the menu until tapped, and once: a seen one is not played at the next start.
	[Fact]
	public void AnEventAnnouncementPlaysOnceUntilTapped()
	{
		const string Clone = "Main Menu/announceObject/parent/announce_1(Clone)";
		server.Announce = true;
		ToMainMenu();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(Clone) != null, 300));
		Assert.True(GameObject.Find("Main Menu/announceObject/mask").activeInHierarchy);
		EngineLoop.RunFrames(30);
		Assert.NotNull(GameObject.Find(Clone));
		Tap("Main Menu/announceObject/mask");
		Assert.Null(GameObject.Find(Clone));
		Assert.Null(GameObject.Find("Main Menu/announceObject/mask"));

		Game.StartAgain();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Others_Information") != null, 900));
		Settle();
		Assert.False(EventAnnounce.announceChecking);
		Assert.Null(GameObject.Find(Clone));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ADailyMissionGivesItsRewardOnceCleared()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Quest);
		player.Data["daily_mission"] = System.Text.Json.Nodes.JsonNode.Parse(
			"[{\"difficulty\":1,\"state\":3,\"gid\":1,\"lv\":2,\"text1\":\"ボスを倒す\",\"reward\":{\"gil\":1000,\"ep\":0,\"ele0\":0,\"ele1\":0,\"ele2\":0,\"ele3\":0,\"ele4\":0,\"ele5\":0}}]");
		int gil = (int)player.Data["point"]["gil"];
		// the quest map gets the mission, its plate lists the missions and the mission's banner opens it
		Tap("Header Footer Camera/Anchor_Bottom/Footer/FooterButton1");
		Tap("Menu_Quest/dailyQuestPlate");
		Tap("dailyMissionList/dailyMissionBanners1");
		Assert.Contains("stateText \"報酬受取可能\"", EngineLoop.Show());
		Tap("Menu_DailyQuest/rewardButton");

		Assert.Equal(gil + 1000, (int)player.Data["point"]["gil"]);
		Assert.Equal(gil + 1000, MenuCommon.UserPoint.Gil);
		Assert.Equal(u_daily_mission.Status.Done, MenuCommon.DailyMissionData[1].State);
		// a done mission gives nothing more
		Assert.False(GameObject.Find("Menu_DailyQuest").transform.Find("rewardButton").GetComponent<UIButton>().isEnabled);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void TheTitleListShowsEveryTitleAndTheTitleHeldIsTakenOff()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Other);
		MainMenuScript.changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setTitleList", null, false, true);
		Settle();
		Assert.Contains("見習い", EngineLoop.Show());
		Assert.Contains("冒険者", EngineLoop.Show());

		// the name screen's title choice: the one title held, chosen again, is taken off
		MainMenuScript.changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setNameChange", null, false);
		Settle();
		Tap("Menu_Others/Anchor/Others_NameChange/titleSelect/TitleButton");
		Tap("titleItemTemplate(Clone)");
		Tap("Menu_Others/Anchor/Others_NameChange/OKButton");
		Assert.Equal(0, MenuCommon.UserCore.NowTitle);
		Assert.Equal(0, (int)player.Data["now_title"]);
		Assert.Empty(EngineLoop.Errors);
	}

	// The rookie bonus: a player with no memoria chooses a series at the first tutorial step and gets its memoria.
	[Fact]
	public void APlayerWithoutMemoriasChoosesASeriesAndGetsItsMemoria()
	{
		server.NewPlayerFile = "rookie_player.json";
		// the series' art cannot be downloaded: the server goes out of reach as it answers the bonuses (held half a second)
		var outOfReach = System.Threading.Tasks.Task.Run(() => {
			while (!server.Calls.Any(c => c.EndsWith("exabattlia/check-open"))) System.Threading.Thread.Sleep(1);
			server.DelayMs = 500;
			while (!server.Calls.Any(c => c.EndsWith("rookie-bonus/fetch"))) System.Threading.Thread.Sleep(1);
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
			server.DelayMs = 0;
		});
		ToMainMenu();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("TitleDesignation") != null && TitleDesignation.TitleDesignationObject.transform.Find("seriesSet").gameObject.activeSelf, 600));
		Settle();
		Assert.True(outOfReach.IsCompleted);
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		Assert.DoesNotContain(server.Calls, c => c.Contains("CharaIllustPack"));
		Assert.Equal("ファイナルファンタジー", TitleDesignation.TitleDesignationObject.GetComponent<TitleDesignation>().title.text);
		Tap("TitleDesignation/seriesSet/OkButton");
		Assert.Contains("「剣士アルト」を", EngineLoop.Show());
		Tap("Main Menu/RookieBonusConfirmWindow/YesButton");

		GameServer.Player player = server.Players.Values.Single();
		Assert.Equal(1, (int)player.Data["unit"].AsArray().Single()["cid"]);
		Assert.StartsWith("r", MenuCommon.UserUnit.PossData.Keys.Single());
		// the first start's opening follows the series choice; its end (a tap once its texts are shown) takes the
		// tutorial on to the quest map
		Assert.Equal("Opening", EngineLoop.ActiveSceneName);
		Assert.Equal((int)TutorialCommon.eTutorial.charaSelect, MenuCommon.Tutorial2.Progress);
		EngineLoop.RunFrames(300);
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("MapItem0") != null, 600));
		Settle();
		Assert.Equal((int)TutorialCommon.eTutorial.quest1, MenuCommon.Tutorial2.Progress);

		// the memoria leads the party (with its weapon), and the tutorial's first quest starts with it
		string memoria = MenuCommon.UserUnit.PossData.Keys.Single();
		Assert.Equal(memoria, MenuCommon.UserUnit.getCurrentParty().chara[0]);
		Assert.Equal(memoria, (string)player.Data["party"][0]["chara0"]);
		Tap("MapItem0");
		Tap("QuestItem1");
		Tap("QuestNextButton");
		Assert.Contains("Text_CharaName \"剣士アルト\"", EngineLoop.Show());
		Assert.True(EngineLoop.Tap("Menu_Party/Anchor/PartyEditQuestStarting/GoButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain", 600));
		Assert.Equal(memoria, GameResData.player[0].id);
		Assert.Equal(1, GameResData.player.Count(c => c != null && c.enable));
		Assert.Empty(EngineLoop.Errors);
	}

	// A mystic weapon's tree: an effect opens only after the one before it, and takes its rosetta stones.
	[Fact]
	public void AMysticWeaponLearnsAnEffectForARosettaAfterTheOneBeforeIt()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Party);
		player.Data["item"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"id\":\"m9\",\"uid\":0,\"iid\":1152,\"kind\":3,\"exp\":0,\"lv\":1}"));
		MenuCommon.getItemForLocal(new System.Collections.Generic.Dictionary<string, object> { { "id", "m9" }, { "uid", 0 }, { "iid", 1152 }, { "kind", 3 }, { "exp", 0 }, { "lv", 1 } });
		Menu_Mystic.SelectMysticWeapon = MenuCommon.UserItem.PossData["i1"];
		MainMenuScript.changeBodyMenu("Menu_Mystic", Menu_Mystic.MenuMysticScriptObject, "dispAdditionalTree", null, false, true);
		Settle();
		Assert.Contains("Name \"リミットブレイカー\"", EngineLoop.Show());

		// the second effect waits for the first
		Tap("AdditionalNo2");
		Assert.DoesNotContain("素材を消費して能力を解放しますか？", EngineLoop.Show());
		Tap("MysticOpenWindow/Button_Ok/Button");

		Tap("AdditionalNo1");
		Assert.Contains("素材を消費して能力を解放しますか？", EngineLoop.Show());
		Tap("MysticOpenWindow/Button_Yes/Button");
		// the stone is a rare item: its use is agreed to first
		Tap("Window_YESNO/CheckBox");
		Tap(Yes);

		Assert.Equal("1", (string)player.Data["item"].AsArray().First(i => (string)i["id"] == "i1")["learning_additional"]);
		Assert.DoesNotContain(player.Data["item"].AsArray(), i => (string)i["id"] == "m9");
		Assert.False(MenuCommon.UserItem.PossData.ContainsKey("m9"));
		Assert.True(MenuCommon.UserItem.PossData["i1"].isLearningAdditional(1));
		Assert.Equal("Mystic_Frame_1", GameObject.Find("AdditionalNo1").GetComponent<AdditionalItem>().Window.spriteName);
		Assert.Empty(EngineLoop.Errors);
	}

	// Making a mystic weapon: the rosetta stone's seal is undone with the recipe's material, not without it.
	[Fact]
	public void AMysticWeaponIsMadeFromTheRosettaStoneOnlyWithItsMaterial()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Party);
		void Give(string item)
		{
			System.Text.Json.Nodes.JsonObject o = System.Text.Json.Nodes.JsonNode.Parse(item).AsObject();
			MenuCommon.getItemForLocal(o.ToDictionary(p => p.Key, p => (object)p.Value.ToString()));
			player.Data["item"].AsArray().Add(o);
		}
		void ChooseWeapon()
		{
			MainMenuScript.changeBodyMenu("Menu_Mystic", Menu_Mystic.MenuMysticScriptObject, "dispCreateMenu", null, false, true);
			Settle();
			Tap("Menu_Mystic/createMenu/weaponObjectList0");
		}
		Give("{\"id\":\"m9\",\"uid\":0,\"iid\":1152,\"kind\":3,\"exp\":0,\"lv\":1}");
		ChooseWeapon();
		Assert.Contains("ErrorText \"素材が不足しています\"", EngineLoop.Show());
		Assert.False(GameObject.Find("Menu_Party").transform.Find("Anchor/Alchemy/FusionButton").GetComponent<UIButton>().isEnabled);

		Give("{\"id\":\"m8\",\"uid\":0,\"iid\":1,\"kind\":3,\"exp\":0,\"lv\":1}");
		ChooseWeapon();
		Tap("Menu_Party/Anchor/Alchemy/FusionButton");
		Tap(Yes);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.Show().Contains("TextFont \"封印がとけました\""), 600));

		Assert.DoesNotContain(player.Data["item"].AsArray(), i => (string)i["id"] == "m9" || (string)i["id"] == "m8");
		string made = (string)player.Data["item"].AsArray().Single(i => (int)i["iid"] == 4 && (int)i["kind"] == 0)["id"];
		Assert.True(MenuCommon.UserItem.PossData.ContainsKey(made));
		Assert.False(MenuCommon.UserItem.PossData.ContainsKey("m9"));
		Assert.True(GameObject.Find("Menu_Mystic").transform.Find("noRosetta").gameObject.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}

	// Weapon mastery: a weapon given to the memoria of all weapons raises its learning of that weapon's kind; once learned,
	// the next one trains its mastery up to the maximum, where the row shows its master mark.
	[Fact]
	public void AWeaponGivenToTheMemoriaOfAllWeaponsRaisesItsLearningThenItsMastery()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Party);
		// the player has that memoria (its sword learned up to 950 of 1000) and a spare sword (100: learning stops at 1000)
		player.Data["unit"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse(
			"{\"id\":\"g1\",\"uid\":0,\"cid\":294,\"rare\":5,\"exp\":0,\"lv\":1,\"hp\":100,\"str\":10,\"agi\":10,\"int\":10,\"luk\":10}"));
		player.Data["gilgamesh"] = System.Text.Json.Nodes.JsonNode.Parse("[{\"id\":\"g1\",\"weapon\":0,\"lerning\":950,\"skill\":0,\"exp\":0}]");
		player.Data["item"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"id\":\"w9\",\"uid\":0,\"iid\":1,\"kind\":0,\"exp\":0,\"lv\":1}"));
		player.Data["item"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"id\":\"w8\",\"uid\":0,\"iid\":1,\"kind\":0,\"exp\":0,\"lv\":1}"));
		Relogin();
		MasterData.UnitCharacterData[294] = new m_unit_character { Id = 294, Cid = 294, Name = "ギルガメッシュ", StrWeapon = new System.Collections.Generic.List<int> { 0 } };
		MasterData.UnitWeaponData[1].GilgameshExp = 100;

		// the material menu's OK gives the chosen weapon; the result window's OK closes it
		void GiveMaterial()
		{
			Tap("weaponMasteryMaterial/okButton");
			Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Menu_Gilgamesh") != null, 300));
			Settle();
			Tap("Menu_Gilgamesh/okButton");
			Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Menu_Gilgamesh") == null, 300));
		}

		Menu_PartyScript.FusionTarget = MenuCommon.UserUnit.PossData["g1"];
		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setWeaponMasteryTopMenu");
		Settle();
		Assert.Contains("Title \"【剣】カテゴリの習得\"", EngineLoop.Show());
		Tap("LerningTemplate(Clone)");
		Tap("weaponMasteryMaterial/grid/w9");
		Assert.Contains("pointLabel \"100\"", EngineLoop.Show());
		GiveMaterial();

		Assert.Equal(1000, (int)player.Data["gilgamesh"][0]["lerning"]);
		Assert.Equal(1000, MenuCommon.UserUnit.PossData["g1"].getWeaponMastery(0).Lerning);
		Assert.DoesNotContain(player.Data["item"].AsArray(), i => (string)i["id"] == "w9");
		Assert.False(MenuCommon.UserItem.PossData.ContainsKey("w9"));

		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setWeaponMasteryTopMenu");
		Settle();
		Assert.Contains("Title \"【剣】カテゴリの鍛錬\"", EngineLoop.Show());
		Tap("SkillTemplate(Clone)");
		Tap("weaponMasteryMaterial/grid/w8");
		GiveMaterial();
		Assert.Equal(10, (int)player.Data["gilgamesh"][0]["skill"]);
		Assert.Equal(10, MenuCommon.UserUnit.PossData["g1"].getWeaponMastery(0).Skill);
		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setWeaponMasteryTopMenu");
		Settle();
		Assert.NotNull(GameObject.Find("SkillTemplate(Clone)/SkillMaster"));
		Assert.Empty(EngineLoop.Errors);
	}

	// The same player starts again and logs in from the save.
	static void Relogin()
	{
		Game.StartAgain();
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu" && !API_Access.AccessSemaphore, 900));
		Settle();
		EngineLoop.Errors.Clear();
	}

	[Fact]
	public void AMemoriaIsMadeAFavouriteAndBackOnTheServer()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Party);
		u_character chara = MenuCommon.UserUnit.PossData["c1"];
		Menu_PartyScript.SelectStatusDetail = chara;
		GameObject setting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<FavoriteSetting_Character>("Prefab/FavoriteSetting_Character").gameObject);
		setting.SendMessage("setFavorite");
		Settle();
		Assert.True(chara.Favorite);
		Assert.Equal(1, (int)player.Data["unit"].AsArray().First(u => (string)u["id"] == "c1")["favorite"]);
		Assert.True(setting.GetComponent<FavoriteSetting_Character>().onIcon.activeSelf);

		setting.SendMessage("setFavorite");
		Settle();
		Assert.False(chara.Favorite);
		Assert.Equal(0, (int)player.Data["unit"].AsArray().First(u => (string)u["id"] == "c1")["favorite"]);
		Assert.Empty(EngineLoop.Errors);
	}

	// ---------------------------------------------------------------- rules and error paths

	[Fact]
	public void APaidPurchaseCountsItsGemsAndTheMonthsLimitRefusesTheNext()
	{
		GameServer.Player player = ToBodyMenu(MenuCommon.MenuType.Shop);
		server.SocialOf(player).Age = 15;
		Tap("Shop_Top(Clone)/GemShopButton");
		StoreBilling.SetPaidForTest("gem_50");
		Tap("ShopItem1");
		Assert.Contains("ジェム50個を購入しました", EngineLoop.Show());
		Assert.Equal(50, (int)player.Data["point"]["gem"]);
		Assert.Equal(50, MenuCommon.UserPoint.Gem);
		Assert.Equal(1000, server.SocialOf(player).MonthSpent);
		Tap(Ok);

		// 1,000 yen spent of a 5,000 yen month: a 9,800 yen pack is refused before any transaction
		StoreBilling.SetPaidForTest("gem_500");
		Tap("ShopItem2");
		Assert.Contains("今月の購入上限(5000円)を超えるため", EngineLoop.Show());
		Assert.Equal(50, (int)player.Data["point"]["gem"]);
		Assert.Empty(server.SocialOf(player).Transactions);
		Assert.Empty(EngineLoop.Errors);
	}
}
