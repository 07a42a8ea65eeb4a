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
		Game.Start();
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Assert.True(EngineLoop.Tap("Title/StartButton"));
		Assert.True(EngineLoop.RunUntil(() => Menu_DownloadingScript.FlowPhase == Menu_DownloadingScript.DLMenuPhase.NameInput, 300));
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/Input"));
		Input.TypeText("Tester");
		Assert.True(EngineLoop.Tap("DownLoading/nameInputWindow/OkButton"));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu" && !API_Access.AccessSemaphore, 900));
		EngineLoop.RunFrames(60);
		EngineLoop.Errors.Clear();
		FooterMenuScript.footerFunc(footer);
		Settle();
		return server.Players.Values.Single();
	}

	// Frames until no request is under way and the body menu stands still.
	static void Settle(int frames = 30)
	{
		EngineLoop.RunUntil(() => !API_Access.AccessSemaphore && MainMenuScript.AsyncChangeAnimationObject == null, 600);
		EngineLoop.RunFrames(frames);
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
		Assert.Equal("Cid", Friend_Main.friendList.Single().name);
		Assert.Contains("userName \"Cid\"", EngineLoop.Show());

		Tap("FriendItem0/MailButton");
		Tap("TitleInput");
		Input.TypeText("Hello");
		Tap("BodyInput");
		Input.TypeText("See you");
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
	public void OptionsAreSavedAndReadBack()
	{
		ToBodyMenu(MenuCommon.MenuType.Other);
		MainMenuScript.changeBodyMenu("Menu_Others", Menu_OthersScript.MenuOtherScriptObject, "setOption", null, false, true);
		Settle();
		Tap("Others_Option/gobjSeOffBtn");
		Tap("Others_Option/gobjPushOnBtn");

		MenuCommon.Option.SeOn = true;
		MenuCommon.Option.PushNotification = false;
		MenuCommon.LoadOption();
		Assert.False(MenuCommon.Option.SeOn);
		Assert.True(MenuCommon.Option.PushNotification);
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
}
