// Stand-in for the Unity engine (UnityEngine): Resources and TextAsset. Load answers the assets the host
// registered (EngineHost.RegisterPrefab), else a text file under Resources/ beside the program.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] extensions = { ".xml", ".txt", ".bytes", ".json", "" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>Null when nothing of that type is there.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = EngineHost.FindPrefab(path);
			if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
				return asset;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string extension in extensions)
			{
				string file = Path.Combine(folder, path + extension);
				if (File.Exists(file))
				{
					TextAsset text = new TextAsset(File.ReadAllText(file));
					text.name = Path.GetFileNameWithoutExtension(path);
					return text;
				}
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}

		public override string ToString()
		{
			return content;
		}
	}
}
