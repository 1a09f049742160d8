// Stand-in for the Unity engine (UnityEngine): Application, as on an Android device, or as in the editor's
// edit mode while the host sets EngineHost.EditMode; scenes answer from the host's registry
// (EngineHost.RegisterScene), the data folder is GAME_DATA_DIR or ./GameData.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		WebGLPlayer = 17,
		WP8Player = 21,
		TizenPlayer = 23
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return EngineHost.EditMode ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android; }
		}

		public static bool isMobilePlatform
		{
			get { return !EngineHost.EditMode; }
		}

		public static bool isEditor
		{
			get { return EngineHost.EditMode; }
		}

		public static bool isPlaying
		{
			get { return !EngineHost.EditMode; }
		}

		public static string persistentDataPath
		{
			get { return DataFolder(); }
		}

		public static string dataPath
		{
			get { return DataFolder(); }
		}

		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>A scene load is pending (it happens at the end of the frame).</summary>
		public static bool isLoadingLevel
		{
			get { return EngineHost.IsLoadingLevel; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return EngineHost.HasScene(levelName);
		}

		/// <summary>Loads the scene at the end of the frame; an unregistered name is logged and ignored.</summary>
		public static void LoadLevel(string name)
		{
			EngineHost.RequestLoad(name);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>Sets EngineHost.QuitRequested; the host decides when to stop.</summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		static string DataFolder()
		{
			string folder = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(folder))
				folder = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}
