// The scene table: each scene the game loads, with the root objects it holds and their scripts
// ("object path=Script,Script"). Scenes are not written as files; a script that is not in the build yet
// leaves its object empty.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
	{
		{ "Menu_MakerLogo", new[] { "MakerLogo=MakerLogoScript", "SoundDrv=SoundDrv,SoundLoader", "AssetLoader=AssetLoader", "AssetLoader/AssetLoadWindow=AssetLoadWindow" } },
		{ "Title", new[] { "Title=TitleScript" } },
		{ "Menu_DownLoading", new[] { "DownLoading=Menu_DownloadingScript" } },
		{ "MainMenu", new[] { "Main Menu=MainMenuScript" } },
		{ "Opening", new[] { "Opening=TitleOPScript" } },
		{ "QuestMain", new[] { "QuestMain=QuestMain" } },
		{ "Exa_OP", new[] { "Exa_OP=MenuExaOpeningScript" } },
		{ "Exa_Success", new[] { "Exa_Success=Menu_ExaSuccess" } },
		{ "Endless_End", new[] { "Endless_End=Menu_EndlessEnd" } },
		{ "ChocoboResult", new[] { "ChocoboResult=ChocoboResult" } },
		{ "ChocoboMapTest", new[] { "ChocoboMapTest=ChocoboMapTest,WebApiTest" } },
		{ "Menu_ChocoboEntrance", new[] { "Menu_ChocoboEntrance=ChocoboEntrance", "Menu_ChocoboEntrance/StartButton>pushStart",
			"Menu_ChocoboEntrance/MissionButton>pushMission", "Menu_ChocoboEntrance/cancelButton>pushCancel", "Menu_ChocoboEntrance/openingWindow>closeOpening" } },
		{ "Menu_ChocoboParty", new[] { "Menu_ChocoboParty=Menu_ChocoboParty", "Menu_ChocoboParty/chocoboPartyEditObj/StartButton>selectChocoboPartyStart",
			"Menu_ChocoboParty/chocoboParty=ChocoboParty", "Menu_ChocoboParty/chocoboParty/memberItem0=ChocoboPartyEditItem", "Menu_ChocoboParty/chocoboParty/memberItem0>selectItem" } },
		{ "Menu_Yakata", new[] { "Menu_Yakata=Menu_Yakata", "Menu_Yakata/itemTemplate=MenuItemUtility", "Menu_Yakata/itemTemplate>selectMenuItem" } },
		{ "Menu_YakataQuest", new[] { "Menu_YakataQuest=Menu_YakataQuest" } },
		{ "Menu_Multi", new[] { "Menu_Multi=MultiPlayMenu.Menu_Multi", "Menu_Multi/menuRoot=Menu_Root" } },
		{ "EndleseTest", new[] { "EndleseTest=Endless_Test" } },
		{ "Seq_Maintenance", new[] { "Maintenance" } },
		{ "Seq_VersionErr", new[] { "VersionErr" } },
	};

	/// <summary>What the prefabs that scripts load by resource path hold ("path=Script", "path>Function"; paths from the root).</summary>
	public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
		{ "Prefab/ChocoboMap", new[] { "MapRoot=ChocoboMap",
			"UI=ChocoboUI", "UI/itemBoxButton=ItemBoxButton", "UI/itemBoxButton>pushBoxButton", "UI/optionButton>pushOptionButton",
			"UI/backButton>pushBackButton", "UI/closeButton>pushCloseButton", "UI/removeButton>pushRemoveButton",
			"UI/cancelButton>pushCancelButton", "UI/overlayBackMask>selectOverlayBackMask",
			"UI/itemDetail/YesButton>itemDetailYes", "UI/itemDetail/NoButton>itemDetailNo",
			"UI/itemBox=ItemBoxTop", "UI/itemBox/itemTemplate=ItemBoxItemTemplate", "UI/itemBox/itemTemplate>selectItem",
			"UI/itemShortcut=ChocoboItemShortcut", "UI/itemShortcut/itemTemplate=ShortcutItemTemplate", "UI/itemShortcut/itemTemplate>selectItem",
			"UI/party=ChocoboParty", "UI/party/memberItem0=ChocoboPartyItem", "UI/party/memberItem0>selectItem",
			"UI/memoriaStatus=ChocoboMemoriaStatus", "UI/memoriaStatus/slotSetting0=SlotSet", "UI/memoriaStatus/slotSetting0>selectSlot",
			"UI/option=ChocoboOption", "UI/option/BgmButton>selectBGM", "UI/option/SeButton>selectSE", "UI/option/SuspendButton>selectSuspend" } },
		{ "Prefab/Multi_Matching", new[] { "=MultiPlayMenu.Menu_MultiMatching,PhotonView" } },
		{ "Prefab/PffmpManager", new[] { "=PffMultiPlay.PffmpManager,PhotonView" } },
	};

	/// <summary>The buttons a scene's UIButtonMessage components hold: scene, button path, target path, method.</summary>
	public static readonly string[][] Buttons =
	{
		new[] { "Title", "Title/StartButton", "Title", "pushGameStartButton" },
		new[] { "Title", "Title/RecoveryButton", "Title", "OnRecovery" },
		new[] { "Title", "Title/gobjRecoveryWindow/SystemDataButton", "Title", "OnSystemDataBtn" },
		new[] { "Title", "Title/gobjRecoveryWindow/AssetBundleButton", "Title", "OnAssetBundleBtn" },
		new[] { "Title", "Title/gobjRecoveryWindow/CloseButton", "Title", "OnRecoveryClose" },
		new[] { "Menu_DownLoading", "DownLoading/nameInputWindow/OkButton", "DownLoading", "OnNameDecide" },
		new[] { "Menu_DownLoading", "DownLoading/continueLoginWindow/YesButton", "DownLoading", "OnContinueLoginYes" },
		new[] { "Menu_DownLoading", "DownLoading/continueLoginWindow/NoButton", "DownLoading", "OnContinueLoginNo" },
		new[] { "Menu_MakerLogo", "AssetLoader/AssetLoadWindow/gobjOkBtn", "AssetLoader/AssetLoadWindow", "OnLoadOk" },
	};

	static void WireButtons(string scene)
	{
		foreach (string[] b in Buttons)
		{
			if (b[0] != scene) continue;
			Transform button = Node(b[1]), target = Node(b[2]);
			if (button == null || target == null) continue;
			UIButtonMessage m = button.gameObject.AddComponent<UIButtonMessage>();
			m.target = target.gameObject;
			m.functionName = b[3];
		}
	}

	// A scene object by path (its missing children are made, as on a scene placeholder).
	static Transform Node(string path)
	{
		int slash = path.IndexOf('/');
		GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
		if (root == null) return null;
		return slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
	}

	/// <summary>Gives the engine stand-in the table and the project's resources folder (src/Resources).</summary>
	public static void Install()
	{
		EngineLoop.Scenes = Table;
		EngineLoop.Prefabs = Prefabs;
		EngineLoop.SceneLoaded -= WireButtons;
		EngineLoop.SceneLoaded += WireButtons;
		if (string.IsNullOrEmpty(Resources.Root))
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) { Resources.Root = Path.Combine(d.FullName, "src", "Resources"); break; }
		}
	}
}
