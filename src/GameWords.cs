using System;

/// <summary>
/// The game's words, read from Resources/Text/&lt;GetPrefabFileName()&gt;.xml. The game looks up
/// no word by code yet, so it holds none; one language file only.
/// </summary>
[Serializable]
public class GameWords {
	private const string DEFAULT_FILE_NAME = "words_en";

	public static string GetPrefabFileName() {
		return GetDefaultPrefabFileName();
	}

	public static string GetDefaultPrefabFileName() {
		return DEFAULT_FILE_NAME;
	}

	public void AfterLoad() {
	}
}
