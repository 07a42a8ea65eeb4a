using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the host does, on a fresh save folder.</summary>
public static class Game
{
	public static void Start(string scene = "Menu_MakerLogo")
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		PlayerPrefs.Reload();
		EngineLoop.Errors.Clear();
		Scenes.Install();
		EngineLoop.Start(scene);
		EngineLoop.RunFrames(1);
	}
}
