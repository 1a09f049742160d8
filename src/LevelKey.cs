using System;

/// <summary>
/// Identifies a level: module, chapter, group and level. The scene "Level2P-1-3-7" is
/// TwoPlayers, chapter 1, group "3", level "7" (see GameRules.Names.GetLevelKey).
/// </summary>
[Serializable]
public class LevelKey {
	public GameModule module = GameModule.SinglePlayer;
	public int chapterID;
	public string groupID;
	public string levelID;

	public LevelKey() {
	}

	public LevelKey(GameModule module) {
		this.module = module;
	}

	/// <summary>
	/// groupID is 1-based, the index is 0-based: group "3" is index 2.
	/// </summary>
	public int groupIndex {
		get { return Convert.ToInt32(groupID) - 1; }
	}

	public int GetUniqueKey() {
		return GameRules.Levels.getNumericUniqueValueFor(this);
	}
}
