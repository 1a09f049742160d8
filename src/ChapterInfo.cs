using System;
using System.Collections.Generic;

/// <summary>
/// The player's results in the levels of one chapter.
/// </summary>
[Serializable]
public class ChapterInfo {
	public int ID;
	public List<LevelInfo> levels = new List<LevelInfo>();

	/// <summary>
	/// The chapter's stars: completed objectives of all its levels.
	/// </summary>
	public int getObjectivesCompletedCount() {
		int count = 0;
		foreach(LevelInfo level in levels) {
			count += level.getObjectivesCompletedCount();
		}
		return count;
	}

	public void ClearPoints() {
		levels.Clear();
	}
}
