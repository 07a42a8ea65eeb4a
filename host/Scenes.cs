// The scene table: each scene the game loads, with the root objects it holds and their scripts
// ("object path=Script,Script", "path#Tag" for a tagged object). Scenes are not written as files; a script that is not in the build yet
// leaves its object empty.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
	{
		{ "Menu_MakerLogo", new[] { "MakerLogo=MakerLogoScript", "SoundDrv#SoundDrv=SoundDrv,SoundLoader", "AssetLoader=AssetLoader", "AssetLoader/AssetLoadWindow=AssetLoadWindow", "AssetLoader/RookieIllustLoader=RookieIllustLoader", "AssetLoader/LoginBonusBgLoader=LoginBonusBgLoader" } },
		{ "Title", new[] { "Title=TitleScript" } },
		{ "Menu_DownLoading", new[] { "DownLoading=Menu_DownloadingScript" } },
		{ "MainMenu", new[] { "Main Menu=MainMenuScript" } },
		{ "Opening", new[] { "Opening=TitleOPScript" } },
		{ "QuestMain", new[] { "QuestMain=QuestMain" } },
		{ "Exa_OP", new[] { "Exa_OP=MenuExaOpeningScript" } },
		{ "Exa_Success", new[] { "Exa_Success=Menu_ExaSuccess" } },
		{ "Endless_End", new[] { "Endless_End=Menu_EndlessEnd" } },
		{ "ChocoboResult", new[] { "ChocoboResult=ChocoboResult" } },
		{ "EndleseTest", new[] { "EndleseTest=Endless_Test" } },
		{ "Seq_Maintenance", new[] { "Maintenance=" } },
		{ "Seq_VersionErr", new[] { "VersionErr=" } },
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
		EngineLoop.SceneLoaded -= WireButtons;
		EngineLoop.SceneLoaded += WireButtons;
		if (string.IsNullOrEmpty(Resources.Root))
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) { Resources.Root = Path.Combine(d.FullName, "src", "Resources"); break; }
		}
	}
}
