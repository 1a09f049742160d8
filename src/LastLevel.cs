using System;

/// <summary>
/// The last level played in each module, and the module played last.
/// </summary>
[Serializable]
public class LastLevel {
	public GameModule lastModule = GameModule.SinglePlayer;
	public LevelKey levelKey1P;
	public LevelKey levelKey2P;
	public LevelKey levelKeyExtra;

	/// <summary>
	/// The last level of the module played last (null when none was played).
	/// </summary>
	public LevelKey GetLastLevelPlayed() {
		return GetLastLevelPlayed(lastModule);
	}

	public LevelKey GetLastLevelPlayed(GameModule module) {
		switch(module) {
			case GameModule.TwoPlayers: return levelKey2P;
			case GameModule.Extra: return levelKeyExtra;
			default: return levelKey1P;
		}
	}
}
