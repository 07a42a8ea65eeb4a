/*
 * Plays the menus through EngineLoop taps, holds and key presses against an in-process GameServer:
 * footer and header, quest choice and start, party editing, leader and equipment, fusions, item
 * lists, the quick menu and a stamina recovery. StartToQuestMap opens each test at the quest map,
 * optionally after adding spare units, items and gil on the server and pulling them in with
 * Restore. Go and Pick wait for Settled before tapping and again afterwards, because the menu
 * ignores taps during a change, and Until turns any timeout into a failure that shows the errors
 * and the screen. Results are checked on both sides: the server player's JSON through Unit and
 * Item, and the client's MenuCommon state.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The main menu, quest select, party, items, the quick menu and the detail windows (part menus).</summary>
public class MenusTests : IDisposable
{
	/// <summary>
	/// One server per test instance; Dispose stops it.
	/// </summary>
	readonly GameServer server = Game.StartServer();
	/// <summary>
	/// Set by StartToQuestMap to the server's only player; Unit and Item read its JSON.
	/// </summary>
	GameServer.Player player;

	/// <summary>
	/// Scene object paths for GameObject.Find and EngineLoop.Tap; Footer takes the button's index
	/// as a suffix.
	/// </summary>
	const string Header = "Header Footer Camera/Anchor_Top/Header/";
	const string Footer = "Header Footer Camera/Anchor_Bottom/Footer/FooterButton";
	const string PartyTop = "Main Menu/Menu_Party/Anchor/PartyMenu_Top/";
	const string List = "Main Menu/Menu_ItemList/itemListObject";
	const string Yes = "Header Footer Camera/Anchor/Window_YESNO/YesButton/Button1";

	public void Dispose() { server.Stop(); }

	// From the logo to the quest map as a new player (the first information closed); extra: spare memoria (two premium
	// swordsmen among them), weapons and a material, given by the server and read back as the client restores its data;
	// again: the same player starts again on the saves of the previous start.
	void StartToQuestMap(bool extra = false, bool again = false)
	{
		if (again) Game.StartAgain();
		else Game.StartAsNewPlayer();
		// the first start of the process shows the information first
		const string Info = "Main Menu/Menu_Others/Anchor/Others_Information/OKButton";
		// Either the information window or the map's first row ends the wait; 900 frames cover a
		// whole first start.
		Until(() => Shown(Info) || Row("はじまりの森") != null, 900);
		player = server.Players.Values.Single();
		if (extra)
		{
			// Each parsed node is cloned before it is added, because a JsonNode that already has a
			// parent cannot join another array. c4 shares cid 1 with c1 and serves as its
			// material, and c6 and c7 are the two rare-4 ones used for the limit break.
			foreach (JsonNode u in JsonNode.Parse(@"[{""id"":""c3"",""uid"":0,""exp"":0,""cid"":3,""rare"":3,""lv"":1,""hp"":360,""str"":60,""agi"":70,""int"":120,""luk"":70},
				{""id"":""c4"",""uid"":0,""exp"":0,""cid"":1,""rare"":3,""lv"":1,""hp"":400,""str"":120,""agi"":80,""int"":60,""luk"":50},
				{""id"":""c6"",""uid"":0,""exp"":0,""cid"":1,""rare"":4,""lv"":1,""hp"":420,""str"":130,""agi"":85,""int"":60,""luk"":55},
				{""id"":""c7"",""uid"":0,""exp"":0,""cid"":1,""rare"":4,""lv"":1,""hp"":420,""str"":130,""agi"":85,""int"":60,""luk"":55}]").AsArray().ToList())
				player.Data["unit"].AsArray().Add(u.DeepClone());
			// i4 is worn by c3 in slot 0 and adds 30 HP; i5 and i6 are free; i7 has kind 3 and
			// shows only under the materials tab; i8 is worn by c6.
			foreach (JsonNode i in JsonNode.Parse(@"[{""id"":""i4"",""uid"":0,""exp"":0,""iid"":3,""kind"":0,""lv"":1,""owner_id"":""c3"",""equip_slot"":0,""hp"":30},
				{""id"":""i5"",""uid"":0,""exp"":0,""iid"":1,""kind"":0,""lv"":1,""owner_id"":"""",""hp"":50,""str"":40}, {""id"":""i6"",""uid"":0,""exp"":0,""iid"":2,""kind"":0,""lv"":1,""owner_id"":""""},
				{""id"":""i7"",""uid"":0,""exp"":0,""iid"":1,""kind"":3,""lv"":1,""owner_id"":""""}, {""id"":""i8"",""uid"":0,""exp"":0,""iid"":1,""kind"":0,""lv"":1,""owner_id"":""c6"",""equip_slot"":0}]").AsArray().ToList())
				player.Data["item"].AsArray().Add(i.DeepClone());
			// 5000 gil is the base that every cost in the tests is taken from.
			player.Data["point"]["gil"] = 5000;
			Restore();
		}
		// The result of the web view's close tap is not checked; the information's OK tap is.
		if (Shown(Info))
		{
			EngineLoop.Tap("Header Footer Camera/Anchor_BottomLeft/WebView Close Button");
			Assert.True(EngineLoop.Tap(Info));
		}
		Until(() => Row("はじまりの森") != null, 300);
	}

	// The client restores its data from the server, as at a start.
	static void Restore()
	{
		// The restore sets the flag when it is done, so the flag is cleared first, and Until fails
		// the test if it never becomes true.
		Menu_DownloadingScript.UserDataDLChecker[0] = false;
		new GameObject("restore").AddComponent<Save_restorelocal>().startSet(false);
		Until(() => Menu_DownloadingScript.UserDataDLChecker[0], 300);
	}

	// Runs frames until cond holds; on failure the message has the errors and the screen.
	static void Until(Func<bool> cond, int frames, string what = null)
	{
		if (!EngineLoop.RunUntil(cond, frames))
			Assert.Fail((what ?? "condition") + " not met\n" + string.Join("\n", EngineLoop.Errors) + "\n" + EngineLoop.Show());
	}

	static bool Shown(string path) { return GameObject.Find(path) != null; }
	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	// The menu takes no tap while a screen changes, a call is made or the header's characters load.
	static bool Settled()
	{
		return !MainMenuScript.BodySceneChangeFlag && MainMenuScript.AsyncChangeAnimationObject == null && !API_Access.AccessSemaphore && !CharacterLoader.IsLoading2();
	}

	static void Go(string path, string until, int frames = 300)
	{
		Go(path, () => Shown(until), frames, until);
	}

	static void Go(string path, Func<bool> until, int frames = 300, string what = null)
	{
		// Waits for the menu to settle before tapping, since a tap during a change is lost, then
		// waits for the target and a settled menu again, so the next step starts from a still
		// screen.
		Until(Settled, 300, "settled");
		if (!EngineLoop.Tap(path)) Assert.Fail(path + " not shown\n" + EngineLoop.Show());
		Until(() => until() && Settled(), frames, what);
	}

	// The quest map's row (an area or a quest) that shows this place.
	static string Row(string place) { return Game.QuestRow(place); }

	// The list entry that shows this memoria or item.
	static string Entry(string id)
	{
		// Scans the list's direct children for a CatalogItemOption whose memoria or item has this
		// id; the result is null while the list is absent or the entry is not built yet.
		GameObject list = GameObject.Find(List);
		if (list == null) return null;
		foreach (Transform t in list.transform)
		{
			CatalogItemOption o = t.GetComponent<CatalogItemOption>();
			if (o != null && ((o.CharacterStatus != null && o.CharacterStatus.Id == id) || (o.ItemData != null && o.ItemData.Id == id)))
				return List + "/" + t.name;
		}
		return null;
	}

	static void Pick(string id)
	{
		// Waits for the entry and a settled menu, then looks the path up again before tapping it.
		Until(() => Entry(id) != null && Settled(), 120, id);
		Assert.True(EngineLoop.Tap(Entry(id)));
	}

	/// <summary>
	/// Item uses First and throws on a missing id; Unit uses FirstOrDefault, so tests can assert
	/// that a consumed unit is null.
	/// </summary>
	JsonObject Item(string id) { return player.Data["item"].AsArray().OfType<JsonObject>().First(o => (string)o["id"] == id); }
	JsonObject Unit(string id) { return player.Data["unit"].AsArray().OfType<JsonObject>().FirstOrDefault(o => (string)o["id"] == id); }

	[Fact]
	public void TheFooterMovesBetweenBodyMenusTheHeaderShowsThePlayerAndTheBackKeyReturns()
	{
		StartToQuestMap();
		// A new player's header shows full stamina of 20, 1000 gil and rank 1.
		Assert.Equal("20 / 20", Text(Header + "Stamina_Num"));
		Assert.Equal("1000", Text(Header + "Gil"));
		Assert.Equal("1", Text(Header + "EXP/TextFont_RankNum"));

		Go(Footer + "2", PartyTop + "PartyButton");
		Go(PartyTop + "PartyButton", "Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_0");
		Assert.Equal("剣士アルト", Text("Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_0/Page1/Text_CharaName"));
		// The back key leaves the edit screen for the party top.
		Input.PressKey(KeyCode.Escape);
		Until(() => Shown(PartyTop + "PartyButton"), 120);
		// an event halving the stamina of the first forest, whose tutorial group the list shows under its new id
		MasterData.ExclusiveEventData.Add(new m_exclusive { GroupID = Define.NEW_TUTORIAL_GID, Stamina = 0.5m });
		Go(Footer + "1", () => Row("はじまりの森") != null);
		Assert.Contains("スタミナ消費50％！", GameObject.Find(Row("はじまりの森") + "/OptionInfomation").GetComponent<EventNewsString>().StringList);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AQuestIsChosenFromTheMapItsInformationShownAPartyChosenAndStarted()
	{
		StartToQuestMap();
		// The area opens its quest list; the back key returns to the map, and the area is then
		// opened again.
		Go(Row("はじまりの森"), () => Row("はじまりの森 1") != null);
		Input.PressKey(KeyCode.Escape);	// back from the list: the map
		Until(() => Row("はじまりの森") != null && Settled(), 120);
		Go(Row("はじまりの森"), () => Row("はじまりの森 1") != null);
		Go(Row("はじまりの森 1"), "Main Menu/Menu_Quest/QuestInfoWindow");
		Assert.Equal("はじまりの森 1", Text("Main Menu/Menu_Quest/QuestInfoWindow/QuestName/TextFont"));
		// The quest costs 3 stamina, which takes the server's 20 down to 17 once it starts.
		Assert.Equal("3", Text("Main Menu/Menu_Quest/QuestInfoWindow/QuestName/StaminaNum"));
		Go("Header Footer Camera/Anchor_BottomRight/QuestNextButton", "Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton");
		// The starting party's total HP; the party test adds to it.
		Assert.Equal("855", Text("Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/PartyParam/Text_TotalHPNum"));

		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton"));
		// The start call must reach the server before the quest scene is awaited.
		Until(() => server.Calls.Contains(GameServer.PathOf("Quest_start")), 120);
		Until(() => EngineLoop.ActiveSceneName == "QuestMain", 300);
		Assert.Equal(17, (int)player.Data["core"]["stamina"]);
		Assert.Equal(1, GameResData.questData.groupId);
		Assert.Equal(1, GameResData.questData.lv);
	}

	[Fact]
	public void PartyMembersLeaderAndWeaponAreSetAndAMemoriasStatusShown()
	{
		StartToQuestMap(true);
		Go(Footer + "2", PartyTop + "PartyButton");
		Go(PartyTop + "PartyButton", "Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_2");
		// The third plate opens the member list, where c3 is picked.
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_2"));
		Pick("c3");
		Until(() => (string)player.Data["party"][0]["chara2"] == "c3", 120);
		Until(() => Shown("Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_2/Page1/Text_CharaName"), 120);
		Assert.Equal("術士リラ", Text("Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_2/Page1/Text_CharaName"));
		Assert.True(Shown("Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_2/Page1/Slot_1/SlotIcon"));	// his weapon
		// 855 for the starting party + 360 HP of c3 + 30 from its weapon i4 = 1245.
		Assert.Equal("1245", Text("Main Menu/Menu_Party/Anchor/PartyEditMain/PartyParam/Text_TotalHPNum"));
		// a member placed in another slot changes places with its member, each with his weapon
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_0"));
		Pick("c3");
		Until(() => (string)player.Data["party"][0]["chara0"] == "c3" && (string)player.Data["party"][0]["chara2"] == "c1" && Settled(), 120);
		Assert.Equal("剣士アルト", Text("Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_2/Page1/Text_CharaName"));
		// The same members remain, so the total HP stays 1245.
		Assert.Equal("1245", Text("Main Menu/Menu_Party/Anchor/PartyEditMain/PartyParam/Text_TotalHPNum"));

		// the status of the swordsman, the leader (a long press in the member list), then a spare sword in his weapon slot:
		// the leader's mark goes to it from his old one, at once and after a new start
		Unit("c1")["mdef"] = 30;
		Restore();
		Go(Footer + "2", PartyTop + "CharacterButton");
		Go(PartyTop + "CharacterButton", List);
		Until(() => Entry("c1") != null, 120);
		Assert.True(EngineLoop.Hold(Entry("c1"), 40));
		const string Status = "Main Menu/Menu_Party/Anchor/CharacterSlotEquipEdit/";
		Until(() => Shown(Status + "Slot_0"), 120);
		Assert.Equal("鉄の大剣", Text(Status + "Slot_0/Text_ItemName"));
		Assert.Equal("ファイア", Text(Status + "Slot_1/Text_ItemName"));
		Assert.Equal("30", Text(Status + "StatusScroll/Status_Page2/Status_7/Text_Num"));	// his own magic defence
		Assert.True(EngineLoop.Tap(Status + "Slot_0"));
		// Equipping the free i6 in slot 0 takes the slot from i1, whose owner is then cleared on
		// the server.
		Pick("i6");
		Until(() => (string)Item("i6")["owner_id"] == "c1", 120);
		Assert.Equal(string.Empty, (string)Item("i1")["owner_id"]);
		Until(() => Shown(Status + "Slot_0") && Text(Status + "Slot_0/Text_ItemName") == "レザーグローブ", 120);
		Func<bool> markMoved = () => MenuCommon.UserItem.PossData["i6"].isLeaderItem() && !MenuCommon.UserItem.PossData["i1"].isLeaderItem();
		Assert.True(markMoved());
		// Restore reloads from the server, so the mark must have been stored there and not only
		// moved in memory.
		Restore();
		Assert.True(markMoved());

		Go(Footer + "2", PartyTop + "PartyButton");
		Go(PartyTop + "PartyButton", "Main Menu/Menu_Party/Anchor/PartyEditMain/Plate_2");
		// The leader is set through the preset tab's leader window; both the server and the client
		// must then report c3.
		Go("Header Footer Camera/Anchor_Top/PartyPresetTab/Leader/Button", "Header Footer Camera/Anchor/LeaderSetting/SelectButton", 60);
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor/LeaderSetting/SelectButton"));
		Pick("c3");
		Until(() => (string)player.Data["leader_memoria"] == "c3" && MenuCommon.UserUnit.LeaderID == "c3", 120);

		// the job change of the swordsman at his highest level: the recipe takes a memoria of his and a material
		Unit("c1")["lv"] = 20;
		Restore();
		Go(Footer + "2", PartyTop + "CharacterButton");
		Go(PartyTop + "CharacterButton", List);
		Pick("c1");
		EngineLoop.RunFrames(40);
		// Quick menu item 1 opens the recipe list, and its first recipe leads to the fusion
		// confirm.
		Go("Main Menu/QuickMenuObject/CharacterSet/QuickMenuItem1", "Main Menu/Menu_Party/Anchor/FusionRecipeSelect/RecipeList/RecipeItem0");
		Go("Main Menu/Menu_Party/Anchor/FusionRecipeSelect/RecipeList/RecipeItem0", "Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/FusionButton");
		Assert.Equal("魔剣士アルト", Text("Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/SlotPlusInfo/FusionAfter/Text_CharaName"));
		// The fusion button opens the yes/no window; Yes sends the fusion, then the result screen
		// is awaited.
		Go("Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/FusionButton", Yes, 30);
		Go(Yes, "Deploy on Menu/Menu_Fusion/OKButton");
		Assert.Equal("魔剣士アルト", Text("Deploy on Menu/Menu_Fusion/Name"));
		// The job change raises c1 to rare 4, consumes c4 and the material i7 and costs 500 gil,
		// from 5000 to 4500.
		Assert.Equal(4, MenuCommon.UserUnit.PossData["c1"].getGid());
		Assert.Equal(4, (int)Unit("c1")["rare"]);
		Assert.Null(Unit("c4"));
		Assert.DoesNotContain(player.Data["item"].AsArray(), o => (string)o["id"] == "i7");
		Assert.Equal(4500, (int)player.Data["point"]["gil"]);
		Go("Deploy on Menu/Menu_Fusion/OKButton", Status + "Slot_0");
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AMemoriaLevelsUpOnAMaterialAndBreaksItsLimitOnTheSameMemoriaThroughTheServer()
	{
		StartToQuestMap(true);
		// Level 2 with 160 exp: the material's 150 brings the total to 310, past level 3.
		Unit("c1")["lv"] = 2;
		Unit("c1")["exp"] = 160;	// a material of the same character gives 150 (100 x 1.5): level 3 at 300
		Restore();
		Go(Footer + "2", PartyTop + "CharacterButton");
		Go(PartyTop + "CharacterButton", List);
		Pick("c1");
		EngineLoop.RunFrames(40);
		// Quick menu item 0 opens the level-up confirm with its material slot empty.
		Go("Main Menu/QuickMenuObject/CharacterSet/QuickMenuItem0", "Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/Materials/Material0");
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/Materials/Material0"));
		Pick("c4");
		Go("Header Footer Camera/Anchor_Bottom/MatSelectWindow/OKButton", "Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/FusionButton");
		// The confirm previews the next level before the server is asked.
		Assert.Equal("Lv.3", Text("Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/PowerUpInfo/LvInfo/Text_NextLv"));
		Go("Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/FusionButton", Yes, 30);
		Go(Yes, "Deploy on Menu/Menu_Fusion/OKButton");
		Assert.Equal("2 → [00FF00]3[-]", Text("Deploy on Menu/Menu_Fusion/Lv"));
		Assert.Equal(3, (int)Unit("c1")["lv"]);
		Assert.Null(Unit("c4"));
		// The level-up cost 200 gil, from 5000 to 4800.
		Assert.Equal(4800, (int)player.Data["point"]["gil"]);
		Go("Deploy on Menu/Menu_Fusion/OKButton", PartyTop + "CharacterButton");

		// the limit break of a premium swordsman on the other one: it asks for the consent box, then costs 1000 gil
		Go(PartyTop + "CharacterButton", List);
		Pick("c6");
		EngineLoop.RunFrames(40);
		Go("Main Menu/QuickMenuObject/CharacterSet/QuickMenuItem2", "Main Menu/Menu_Party/Anchor/OverFusionMaterialWindow/MaterialMemoria");
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/OverFusionMaterialWindow/MaterialMemoria"));
		Pick("c7");
		Go("Main Menu/Menu_Party/Anchor/OverFusionMaterialWindow/OverFusionButton", Yes, 120);
		// The first Yes does not yet fuse: c7 is still on the server, and the consent box must be
		// ticked before the second Yes goes through.
		Assert.True(EngineLoop.Tap(Yes));
		EngineLoop.RunFrames(30);
		Assert.NotNull(Unit("c7"));
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor/Window_YESNO/CheckBox"));
		Go(Yes, "Deploy on Menu/Menu_Fusion/OKButton");
		Assert.Equal(1, (int)Unit("c6")["over_fusion_num"]);
		Assert.Null(Unit("c7"));
		// Another 1000 gil is taken, from 4800 to 3800, and the result screen shows the
		// limit-break count going from 0 to 1.
		Assert.Equal(3800, (int)player.Data["point"]["gil"]);
		Assert.Equal("0 → [00FF00]1[-]", Text("Deploy on Menu/Menu_Fusion/Lv"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ItemsAreFilteredShownInDetailMadeFavouriteSoldAndSortedWithTheSortKeptAcrossARestart()
	{
		StartToQuestMap(true);
		Go(Footer + "2", PartyTop + "ItemButton");
		Go(PartyTop + "ItemButton", List);
		Until(() => Entry("i5") != null, 120);
		// i7, of kind 3, is absent from the first tab; tab 3 shows it and hides i5, and tab 0
		// brings i5 back.
		Assert.Null(Entry("i7"));
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor_Top/NewFilterList2/ListTab_3/ON/ListTab"));
		Until(() => Entry("i7") != null && Entry("i5") == null, 120);
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor_Top/NewFilterList2/ListTab_0/ON/ListTab"));
		Until(() => Entry("i5") != null && Settled(), 120);

		// A 40-frame hold opens the detail window instead of the quick menu.
		Assert.True(EngineLoop.Hold(Entry("i5"), 40));
		const string Detail = "Header Footer Camera/Anchor/ItemDetailWindow/Detail/";
		Until(() => Shown(Detail + "Name"), 60);
		Assert.Equal("鉄の大剣", Text(Detail + "Name"));
		Assert.Equal("50", Text(Detail + "HpRoot/Num"));
		Assert.True(EngineLoop.Tap(Detail + "Favorite"));
		// The favourite flag must reach both the server (favorite 1) and the client's item.
		Until(() => (int?)Item("i5")["favorite"] == 1 && MenuCommon.UserItem.PossData["i5"].Favorite, 120);

		// In sell mode a tap marks i6, and the window shows its price, which is read to check the
		// gil.
		Go("Header Footer Camera/Anchor_Top/SellModeButton", "Header Footer Camera/Anchor_Bottom/SellWindow/OKButton");
		Until(() => Entry("i6") != null, 120);
		Assert.True(EngineLoop.Tap(Entry("i6")));
		int price = int.Parse(Text("Header Footer Camera/Anchor_Bottom/SellWindow/Price"));
		Assert.True(price > 0);
		Go("Header Footer Camera/Anchor_Bottom/SellWindow/OKButton", Yes, 60);
		Assert.True(EngineLoop.Tap(Yes));
		// Gil rises by that price on both sides, and i6 is gone from both.
		Until(() => (int)player.Data["point"]["gil"] == 5000 + price && MenuCommon.UserPoint.Gil == 5000 + price, 120);
		Assert.DoesNotContain(player.Data["item"].AsArray(), o => (string)o["id"] == "i6");
		Assert.False(MenuCommon.UserItem.PossData.ContainsKey("i6"));

		// the order by level and the materials' tab, then a new start of the program: the list opens as it was left
		Go(Footer + "2", PartyTop + "ItemButton");
		Go(PartyTop + "ItemButton", List);
		const string Sort = "Header Footer Camera/Anchor/CustomWindow/Sort_1";
		Go("Header Footer Camera/Anchor_Top/FilterSort/FilterSortButton", Sort, 60);
		Assert.Equal("レベル", Text(Sort + "/Label"));
		// The level sort's Select mark is off until it is chosen.
		Assert.False(Shown(Sort + "/Select"));
		Assert.True(EngineLoop.Tap(Sort));
		Until(() => !Shown(Sort) && Settled(), 60);
		Assert.True(EngineLoop.Tap("Header Footer Camera/Anchor_Top/NewFilterList2/ListTab_3/ON/ListTab"));
		Until(() => Entry("i7") != null, 120);
		MenuCommon.Sort = null;	// a new process has none
		// A restart on the previous saves; the list must come back on the materials tab with the
		// level sort selected.
		StartToQuestMap(again: true);
		Go(Footer + "2", PartyTop + "ItemButton");
		Go(PartyTop + "ItemButton", List);
		Until(() => Entry("i7") != null && Entry("i5") == null, 120);
		Go("Header Footer Camera/Anchor_Top/FilterSort/FilterSortButton", Sort, 60);
		Assert.True(Shown(Sort + "/Select"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void TheQuickMenuOffersWhatAMemoriaOrAnItemAllows()
	{
		StartToQuestMap(true);
		Go(Footer + "2", PartyTop + "CharacterButton");
		Go(PartyTop + "CharacterButton", List);
		const string Quick = "Main Menu/QuickMenuObject/";
		Pick("c1");
		Until(() => Shown(Quick + "CharacterSet/QuickMenuItem0"), 60);
		EngineLoop.RunFrames(30);	// the menu takes no choice while it turns in
		// The ordinary memoria c1 offers only items 0, 1, 4 and 7, and tapping 7 closes the menu.
		Assert.Equal(new[] { 0, 1, 4, 7 }, Enumerable.Range(0, 8).Where(i => Shown(Quick + "CharacterSet/QuickMenuItem" + i)));
		Assert.True(EngineLoop.Tap(Quick + "CharacterSet/QuickMenuItem7"));
		Until(() => !Shown(Quick + "CharacterSet"), 120);
		// a premium memoria may also break its limit and be plussed up
		Pick("c6");
		// Item 2, the limit break, is waited for, which c1's menu lacked.
		Until(() => Shown(Quick + "CharacterSet/QuickMenuItem2"), 60);
		EngineLoop.RunFrames(30);
		Assert.True(Shown(Quick + "CharacterSet/QuickMenuItem3"));
		Assert.True(EngineLoop.Tap(Quick + "CharacterSet/QuickMenuItem7"));
		Until(() => !Shown(Quick + "CharacterSet"), 120);

		Go(Footer + "2", PartyTop + "ItemButton");
		Go(PartyTop + "ItemButton", List);
		Pick("i5");
		// An item gets the ItemSet menu, not the memoria one; its item 11 asks yes or no, naming
		// the item, and No closes that window.
		Until(() => Shown(Quick + "ItemSet/QuickMenuItem11"), 60);
		EngineLoop.RunFrames(30);
		Assert.False(Shown(Quick + "CharacterSet"));
		Go(Quick + "ItemSet/QuickMenuItem11", Yes, 120);
		Assert.Contains("鉄の大剣", Text("Header Footer Camera/Anchor/Window_YESNO/TextFont"));
		Go("Header Footer Camera/Anchor/Window_YESNO/NoButton/Button2", () => !Shown(Yes), 60);

		// a long press on a member in the header shows the status of that memoria
		Assert.True(EngineLoop.Hold("HeaderCharacter1", 40));
		const string Status = "Main Menu/Menu_Party/Anchor/CharacterSlotEquipEdit/";
		Until(() => Shown(Status + "Slot_0") && Settled(), 120);
		Assert.Equal("拳士ミナ", Text(Status + "Text_CharaName"));
		Assert.Equal("鉄の大剣", Text(Status + "Slot_0/Text_ItemName"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AFusionTheServerRefusesChangesNothing()
	{
		StartToQuestMap(true);
		Go(Footer + "2", PartyTop + "CharacterButton");
		Go(PartyTop + "CharacterButton", List);
		Pick("c1");
		EngineLoop.RunFrames(40);
		Go("Main Menu/QuickMenuObject/CharacterSet/QuickMenuItem0", "Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/Materials/Material0");
		Assert.True(EngineLoop.Tap("Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/Materials/Material0"));
		Pick("c4");
		Go("Header Footer Camera/Anchor_Bottom/MatSelectWindow/OKButton", "Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/FusionButton");
		Go("Main Menu/Menu_Party/Anchor/FusionConfirm_Ex/FusionButton", Yes, 30);
		// Removing c1 from the server after the confirm is open makes the server refuse the fusion
		// that Yes sends.
		player.Data["unit"].AsArray().Remove(Unit("c1"));
		Assert.True(EngineLoop.Tap(Yes));
		Until(() => Shown("Header Footer Camera/Anchor/Window_OK"), 120);
		// Nothing is applied on the client: level, material and gil are unchanged, and no result
		// screen opens.
		Assert.Equal(MenuCommon.WindowTextDataDict[64], Text("Header Footer Camera/Anchor/Window_OK/TextFont"));
		Assert.Equal(1, MenuCommon.UserUnit.PossData["c1"].Lv);
		Assert.True(MenuCommon.UserUnit.PossData.ContainsKey("c4"));
		Assert.Equal(5000, MenuCommon.UserPoint.Gil);
		Assert.False(Shown("Deploy on Menu/Menu_Fusion"));
		// The OK leads back to the party top.
		Go("Header Footer Camera/Anchor/Window_OK/OKButton/Button1", PartyTop + "FusionButton");
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AQuestStartedWithTooLittleStaminaOffersItsRecoveryForGems()
	{
		StartToQuestMap();
		// 2 stamina is below the quest's 3, and 2 gems are below the recovery's 5; Restore pulls
		// both into the client.
		player.Data["core"]["stamina"] = 2;
		player.Data["point"]["gem"] = 2;
		Restore();
		Go(Row("はじまりの森"), () => Row("はじまりの森 1") != null);
		Go(Row("はじまりの森 1"), "Main Menu/Menu_Quest/QuestInfoWindow");
		const string Start = "Main Menu/Menu_Party/Anchor/PartyEditQuestStarting/GoButton", No = "Header Footer Camera/Anchor/Window_YESNO/NoButton/Button2";
		Go("Header Footer Camera/Anchor_BottomRight/QuestNextButton", Start);
		// Starting short of stamina opens the yes/no offer; No closes it and leaves stamina at 2
		// on both sides.
		Go(Start, No, 60);
		Go(No, () => !Shown(No), 60);
		Assert.Equal(2, (int)player.Data["core"]["stamina"]);
		Assert.Equal(2, MenuCommon.UserCore.Stamina);
		// fewer gems than the recovery costs (5): refused, nothing sent or taken
		const string Ok = "Header Footer Camera/Anchor/Window_OK";
		Go(Start, Yes, 60);
		Go(Yes, Ok, 60);
		Assert.Equal("ジェムが足りません", Text(Ok + "/TextFont"));
		Go(Ok + "/OKButton/Button1", () => !Shown(Ok), 60);
		Assert.DoesNotContain(GameServer.PathOf("Param_staminarecovery"), server.Calls);
		Assert.Equal(2, MenuCommon.UserPoint.Gem);
		Assert.Equal(2, (int)player.Data["point"]["gem"]);
		Assert.Equal(2, (int)player.Data["core"]["stamina"]);
		// With 10 gems the recovery goes through, back to 20 stamina with 5 gems left, and the
		// quest still starts only when Start is tapped again.
		player.Data["point"]["gem"] = 10;
		Restore();
		Go(Start, Yes, 60);
		Go(Yes, () => MenuCommon.UserCore.Stamina == 20, 120);
		Assert.Equal(20, (int)player.Data["core"]["stamina"]);
		Assert.Equal(5, (int)player.Data["point"]["gem"]);
		Assert.DoesNotContain(GameServer.PathOf("Quest_start"), server.Calls);
		Assert.True(EngineLoop.Tap(Start));
		Until(() => EngineLoop.ActiveSceneName == "QuestMain", 300);
		// 20 minus the quest's 3.
		Assert.Equal(17, (int)player.Data["core"]["stamina"]);
		Assert.Empty(EngineLoop.Errors);
	}
}
