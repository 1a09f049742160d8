// The host: plays the engine's part for the game's main flow. It registers the scenes the flow
// passes through (built in code, as the engine would build them from the scene files), loads the
// first splash scene and runs frames, printing the scene loaded at each step and the saved files.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (string.IsNullOrEmpty(dataDir))
		{
			dataDir = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		}
		Directory.CreateDirectory(dataDir);

		EngineHost.RegisterScene("Splash1Brief", () => new GameObject("Splash").AddComponent<Splash1Brief>());
		EngineHost.RegisterScene("Splash2Logo", () => new GameObject("Logo").AddComponent<SplashLogo>());
		EngineHost.RegisterScene("SplashGame", () => new GameObject("SplashLogic").AddComponent<SplashLogic>());
		EngineHost.RegisterScene(GameRules.MainMenuScene, () => new GameObject("MainMenu"));

		EngineHost.LoadScene("Splash1Brief");
		string scene = Application.loadedLevelName;
		Console.WriteLine("[host] scene loaded: " + scene);
		for (int frame = 0; frame < 60 * 10 && scene != GameRules.MainMenuScene; frame++)
		{
			EngineHost.Frame();
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				Console.WriteLine(string.Format("[host] t={0:0.00}s scene loaded: {1}", Time.realtimeSinceStartup, scene));
			}
		}

		Console.WriteLine("[host] saved files in " + dataDir + ":");
		foreach (string file in Directory.GetFiles(dataDir))
		{
			Console.WriteLine("[host]   " + Path.GetFileName(file));
		}
	}
}
