using System;
using System.Collections.Generic;

/// <summary>
/// The player's results in one module, by chapter. Unknown chapters and levels are created
/// on first use, so a lookup never answers null.
/// </summary>
[Serializable]
public class PlayerScore {
	public List<ChapterInfo> chapters = new List<ChapterInfo>();

	public ChapterInfo getChapterInfo(int chapterID) {
		ChapterInfo chapter = chapters.Find(c => c.ID == chapterID);
		if(chapter == null) {
			chapter = new ChapterInfo { ID = chapterID };
			chapters.Add(chapter);
		}
		return chapter;
	}

	public LevelInfo getLevelInfo(LevelKey key) {
		return getLevelInfo(key.chapterID, key.groupID, key.levelID);
	}

	public LevelInfo getLevelInfo(int chapterID, string groupID, string levelID) {
		ChapterInfo chapter = getChapterInfo(chapterID);
		LevelInfo level = chapter.levels.Find(l => l.groupID == groupID && l.ID == levelID);
		if(level == null) {
			level = new LevelInfo(levelID);
			level.groupID = groupID;
			chapter.levels.Add(level);
		}
		return level;
	}
}
