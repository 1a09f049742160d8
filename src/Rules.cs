/*
 * Static naming and ordering rules for levels and scenes, plus small constant holders.
 * GameRules.Names builds level scene names of the form prefix-chapter-group-level and parses them
 * back into LevelKey values. Levels orders the levels inside a chapter of three groups: each group
 * has twelve normal levels, with specials S1, S2 and S3 placed after normal levels 4, 8 and 12.
 * Levels also reads completion from GameData's player score while holding GameData's lock. Parts,
 * CameraRules, Account, Groups and GameTag hold small helpers and fixed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using UnityEngine;

using AlnoRo.Screen;

using TelleVia.Rules.LevelAccess;

public static class GameRules
{
    //CenaS Importantes do Roteamento do Game
    public static string MainMenuScene = "MainMenus";
    public static string ChaptersMenuScene = "ChaptersMenu";
    public static string ChaptersMenuScene2P = "ChaptersMenu2P";
    public static string OptionsScene = "OptionsMenu";
    public static string CreditsScene = "Credits";

    public static class Names
    {
        /// <summary>
        /// Each format takes chapter, group and level in that order, so SinglePlayer, chapter 1,
        /// group "2", level "S1" becomes "Level-1-2-S1". GetLevelKey reverses this by splitting on
        /// '-' and reading only the prefix for the module.
        /// </summary>
        private const string FORMAT_LEVEL_NAME = "Level-{0}-{1}-{2}";
        private const string FORMAT_LEVEL_NAME_2P = "Level2P-{0}-{1}-{2}";
        private const string FORMAT_LEVEL_NAME_EXTRA = "LevelEx-{0}-{1}-{2}";

        /// <summary>
        /// The order of this list decides GetPreviousGroupID: the entry before a group's index is
        /// its previous group.
        /// </summary>
        private static List<string> GROUPIDs = new List<string>() 
        { 
            "1", "2", "3" 
        };

        public static string GetLevelName(LevelKey key)
        {
            return GetLevelName(key.module, key.chapterID, key.groupID, key.levelID);
        }

        public static string GetLevelName(GameModule module, int chapterID, string groupID, string levelID)
        {
        	var levelName = string.Empty;
        
            switch(module)
            {
		        case GameModule.SinglePlayer:
			        return string.Format(FORMAT_LEVEL_NAME, chapterID.ToString(), groupID, levelID);
		        case GameModule.TwoPlayers:
					return string.Format(FORMAT_LEVEL_NAME_2P, chapterID.ToString(), groupID, levelID);
                case GameModule.Extra:
                    return string.Format(FORMAT_LEVEL_NAME_EXTRA, chapterID.ToString(), groupID, levelID);
		    }
		
			// A module outside the three cases falls through the switch and yields an empty name.
			return levelName;
        }

        public static bool IsMenuFor2PlayersModule(string menuLevelName)
        {
            return menuLevelName.EndsWith("2P");
        }

        public static bool IsMenuForExtraModule(string menuLevelName)
        {
            return menuLevelName.EndsWith("Ex");
        }

        /// <summary>
        /// 2P is tested before Ex, and only the end of the name is matched. So "ChaptersMenu2P"
        /// gives TwoPlayers and "ChaptersMenu" gives SinglePlayer.
        /// </summary>
        public static GameModule GetModuleForThisMenu(string menuLevelName)
        {
            if (IsMenuFor2PlayersModule(menuLevelName))
                return GameModule.TwoPlayers;
            if (IsMenuForExtraModule(menuLevelName))
                return GameModule.Extra;

            return GameModule.SinglePlayer;
        }

        /// <summary>
        /// Example: "Level2P-3-1-7" splits into four words and gives a TwoPlayers key with chapter
        /// 3, group "1" and level "7". Any words after the fourth are ignored.
        /// </summary>
        public static LevelKey GetLevelKey(string levelName)
        {
			LevelKey levelKey = null;

            string[] words = levelName.Split('-');

            // A name with fewer than four dash-separated parts cannot hold chapter, group and
            // level, so it is rejected with a UnityException.
            if (words.Length < 4)
                throw new UnityEngine.UnityException("Falha ao obter os codigos do level a partir do nome do level: " + levelName);

            if (words[0].EndsWith("2P"))
                levelKey = new LevelKey(GameModule.TwoPlayers);
            else if (words[0].EndsWith("Ex"))
                levelKey = new LevelKey(GameModule.Extra);
            else
                levelKey = new LevelKey(GameModule.SinglePlayer);

			// Convert.ToInt32 throws FormatException if the chapter part is not an integer. Group
			// and level stay as strings.
			levelKey.chapterID = Convert.ToInt32(words[1]);
			levelKey.groupID = words[2];
			levelKey.levelID = words[3];

            return levelKey;
        }

        /// <summary>
        /// Chapter menu names carry the module as a suffix: TwoPlayers with chapter 3 gives
        /// "Chapter3-2P". A module outside the switch gives an empty string.
        /// </summary>
        public static string GetChapterSceneName(GameModule module, int chapterID)
        {
        	var chapterName = string.Empty;
        	
            switch(module)
            {
		        case GameModule.SinglePlayer:
			        chapterName = string.Format("Chapter{0}", chapterID);
		            break;
		        case GameModule.TwoPlayers:
					chapterName = string.Format("Chapter{0}-2P", chapterID);
		            break;
                case GameModule.Extra:
                    chapterName = string.Format("Chapter{0}-Ex", chapterID);
                    break;
		    }
		
			return chapterName;			
        }

        public static string GetPreSceneNameFor(string sceneName)
        {
            return sceneName + "Pre";
        }
        public static string GetBackSceneForLevel(string levelName)
        {
            // Every two-player level goes back to the chapter 1 two-player menu, whatever its own
            // chapter. All other names go to the main menu.
            if (levelName.StartsWith("Level2P"))
                return "Chapter1-2P";
            
            return GameRules.MainMenuScene;
        }

        public static string GetPreviousGroupID(string groupID)
        {
            string previousGroupID = string.Empty;
            if (GetPreviousGroupID(groupID, ref previousGroupID))
                return previousGroupID;
            
            return null;
        }

        /// <summary>
        /// groupIndex stays 0 both for the first group and for an ID not in GROUPIDs. So "3" gives
        /// "2", while "1" or "7" give false, which the public overload turns into null.
        /// </summary>
        private static bool GetPreviousGroupID(string groupID, ref string previousGroupID)
        {
            int groupIndex = 0;
            for (int i = 0; i < GROUPIDs.Count; i++)
            {
                if (GROUPIDs[i] == groupID)
                {
                    groupIndex = i;
                    break;
                }
            }

            if (groupIndex == 0)
            {
                previousGroupID = string.Empty;
                return false;
            }

            previousGroupID = GROUPIDs[groupIndex - 1];
            return true;
        }

        /// <summary>
        /// A special ID maps to the normal level before it, chosen by its second character: "S1"
        /// gives "4", "S2" gives "8", "S3" gives "12", and any other digit gives null. A numeric ID
        /// steps down by one, so "5" gives "4". A value of 0 or less gives null, and a non-numeric
        /// ID without S throws FormatException.
        /// </summary>
        public static string GetPreviousLevelID(string levelID)
        {
            string previousLevelID = null;

            if (levelID.Contains("S"))
            {
                string LevelNumber = levelID.Substring(1, 1);
                if (LevelNumber == "1")
                    previousLevelID = "4";
                if (LevelNumber == "2")
                    previousLevelID = "8";
                if (LevelNumber == "3")
                    previousLevelID = "12";
            }
            else
            {
                int level = Convert.ToInt32(levelID);
                if (level > 0)
                    previousLevelID = (level - 1).ToString();
            }

            return previousLevelID;
        }
    }

    public static class Levels
    {
        public const int normalLevelsPerGroup = 12;
        public const int specialLevelsPerGroup = 3;
        /// <summary>
        /// This must stay a const, because getLevelIDNumericValue_forSort uses it as a switch case
        /// label.
        /// </summary>
        public const string LAST_LEVELID_BYGROUP = "S3";
        public const string FIRST_OFF_ALL = "Level-1-1-1";
        
        public static bool IsFirstLevelOfChapter(string groupID, string levelID)
        {
            return (groupID.Equals("1") && levelID.Equals("1"));
        }

        public static bool IsSpecialLevel(string levelID)
        {
            return levelID.StartsWith("S");
        }

        /// <summary>
        /// Numbers levels across a chapter's groups. Normal level "5" in group "2" is 12 + 5 = 17,
        /// and special "S2" in group "2" is 3 + 2 = 5. Any parse failure, including one caused by a
        /// null key, is caught and yields 1.
        /// </summary>
        public static int GetLevelNumber(LevelKey key)
        {
            try
            {
                int group = Convert.ToInt32(key.groupID);

                if (IsSpecialLevel(key.levelID))
                {
                    //quando é lv especial, criamos o numero entre 1 e 3
                    int idlevel = Convert.ToInt32(key.levelID.Substring(1, key.levelID.Length - 1));

                    int min = (group - 1) * specialLevelsPerGroup;

                    return min + idlevel;
                }
                else
                {
                    int idlevel = Convert.ToInt32(key.levelID);

                    int min = (group - 1) * normalLevelsPerGroup;

                    return min + idlevel;
                }


            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Only 1 through 10 have a numeral; any other number returns an empty string.
        /// </summary>
        public static string NumberToRoman(int number)
        {
            switch (number)
            {
                case 1: return "I";
                case 2: return "II";
                case 3: return "III";
                case 4: return "IV";
                case 5: return "V";
                case 6: return "VI";
                case 7: return "VII";
                case 8: return "VIII";
                case 9: return "IX";
                case 10: return "X";

                default: return string.Empty;
            }
        }

        /// <summary>
        /// Packs chapter, group and sort value into one int. Chapter 1, group "2", level "7" gives
        /// 10000 + 2000 + 70 = 12070, and "S1" gives 12045. Because a sort value times ten is at
        /// most 125, it stays below the group step of 1000.
        /// </summary>
        public static int getNumericUniqueValueFor(LevelKey levelKey)
        {
            float LevelIDNumericValue = getLevelIDNumericValue_forSort(levelKey.levelID);

            int unique = (levelKey.chapterID * 10000) + (Convert.ToInt32(levelKey.groupID) * 1000) + (Convert.ToInt32(LevelIDNumericValue*10));
            
            return unique;
        }

        /// <summary>
        /// Specials get half-step values so they sort right after their normal level: S1 is 4.5,
        /// between 4 and 5. Any other ID must be an integer, or Convert throws.
        /// </summary>
        private static float getLevelIDNumericValue_forSort(string levelID)
        {
            switch (levelID)
            {
                case "S1": return 4.5f;
                case "S2": return 8.5f;
                case LAST_LEVELID_BYGROUP: return 12.5f;
            }

            return Convert.ToInt32(levelID);
        }

        public static LevelKey GetPrevious(LevelKey key)
        {
            return GetPrevious(key, true);
        }

        /// <summary>
        /// With onlyNormalLevels set, a special key gives null. Otherwise the new key keeps module
        /// and chapter and moves back one step. A special goes to the normal level before it. A
        /// level "n" after "1" goes to n-1, or to S1 and S2 for levels 5 and 9 when specials count.
        /// Level "1" of a later group goes to the last level of the previous group.
        /// </summary>
        public static LevelKey GetPrevious(LevelKey key, bool onlyNormalLevels)
        {
            if (IsSpecialLevel(key.levelID) && onlyNormalLevels)
                return null;

            LevelKey previousLevelKey = new LevelKey(key.module);
            previousLevelKey.chapterID = key.chapterID;
            previousLevelKey.groupID = key.groupID;
            if (IsSpecialLevel(key.levelID))
            {
                //caso especial, vai para o level normal imediatamente anterior
                int level = Convert.ToInt32(key.levelID.Substring(1, 1));
                // The digit after S times four is the normal level that the special follows, so S2
                // becomes 8.
                previousLevelKey.levelID = (level * 4).ToString();
            }
            else if (key.levelID.CompareTo("1") > 0)
            {
                if (onlyNormalLevels)
                {
                    previousLevelKey.levelID = (Convert.ToInt32(key.levelID) - 1).ToString();
                }
                else
                {
                    if (key.levelID == "5")
                        previousLevelKey.levelID = "S1";
                    else if (key.levelID == "9")
                        previousLevelKey.levelID = "S2";
                    else
                        previousLevelKey.levelID = (Convert.ToInt32(key.levelID) - 1).ToString();
                }
                previousLevelKey.groupID = key.groupID;
            }
            else if (key.groupID.CompareTo("1") > 0)
            {
                // Normal-only walks end a group at "12"; walks that include specials end it at
                // "S3".
                if (onlyNormalLevels)
                    previousLevelKey.levelID = "12";
                else
                    previousLevelKey.levelID = "S3";

                previousLevelKey.groupID = (Convert.ToInt32(key.groupID) - 1).ToString();
            }
            // For level "1" of group "1", no branch runs. The returned key keeps its chapter and
            // group, and its levelID is whatever LevelKey's constructor leaves.
            return previousLevelKey;
        }

        
        public static bool IsCompleted(LevelKey key)
        {
            bool complete = false;
            GameData.Lock();
            try
            {
                // playerScoreFor and getLevelInfo are read under GameData's lock, which the
                // finally releases even if they throw. A level with no info counts as not
                // completed.
                LevelInfo li = GameData.playerScoreFor(key.module).getLevelInfo(key);
                if (li != null)
                {
                    int completedAmount = li.getObjectivesCompletedCount();
                    if (completedAmount > 0)
                        complete = true;
                }
            }
            finally
            {
                GameData.Unlock();
            }

            return complete;
        }

        /// <summary>
        /// Full completion needs at least three completed objectives, against one for IsCompleted.
        /// KeepPlaying uses this stricter test to skip levels.
        /// </summary>
        public static bool IsCompletedFull(LevelKey key)
        {
            bool complete = false;
            GameData.Lock();
            try
            {
                LevelInfo li = GameData.playerScoreFor(key.module).getLevelInfo(key);
                if (li != null)
                {
                    int completedAmount = li.getObjectivesCompletedCount();
                    if (completedAmount >= 3)
                        complete = true;
                }
            }
            finally
            {
                GameData.Unlock();
            }

            return complete;
        }

        /// <summary>
        /// A level is enabled when the level before it is completed. GetPrevious runs in
        /// normal-only mode, so a special level always returns false here.
        /// </summary>
        public static bool IsEnabled(LevelKey key)
        {
            bool enabled = false;
            LevelKey previous = GetPrevious(key);
            if (previous != null)
            {
                enabled = IsCompleted(previous);
            }
            return enabled;
        }

        public static LevelKey GetNext(LevelKey key)
        {
            return GetNext(key, LevelTypeFiltering.OnlyNormal);
        }

        /// <summary>
        /// The walk stays within one chapter of three groups. With OnlyNormal, "12" in group "2"
        /// goes to "1" in group "3", and level 12 of group 3 gives null. With All, "4" goes to
        /// "S1", "S1" to "5", "12" to "S3", and "S3" to the next group, or to null after group 3.
        /// </summary>
        public static LevelKey GetNext(LevelKey key, LevelTypeFiltering levelTypeFilter)
        {
            if (IsSpecialLevel(key.levelID) && levelTypeFilter == LevelTypeFiltering.OnlyNormal)
                return null;

            LevelKey nextLevelKey = new LevelKey(key.module);
            int groupID = Convert.ToInt32(key.groupID);
            // Special IDs are read as 0 here; the All branch then recognises them by their string
            // instead.
            int levelID = (IsSpecialLevel(key.levelID) ? 0 : Convert.ToInt32(key.levelID));  

            nextLevelKey.chapterID = key.chapterID;
            
            if(levelTypeFilter == LevelTypeFiltering.OnlyNormal)
            {
                if (levelID < normalLevelsPerGroup)
                {
                    nextLevelKey.levelID = (levelID + 1).ToString();
                    nextLevelKey.groupID = key.groupID;
                }
                else if (groupID < 3)
                {
                    nextLevelKey.levelID = "1";
                    nextLevelKey.groupID = (groupID + 1).ToString();
                }
                else
                    nextLevelKey = null;
            }
            else if (levelTypeFilter == LevelTypeFiltering.All)
            {
                if (key.levelID != LAST_LEVELID_BYGROUP)
                {
                    if (levelID == 4)
                        nextLevelKey.levelID = "S1";
                    else if (levelID == 8)
                        nextLevelKey.levelID = "S2";
                    else if (levelID == normalLevelsPerGroup)
                        nextLevelKey.levelID = LAST_LEVELID_BYGROUP;
                    else if (key.levelID == "S1")
                        nextLevelKey.levelID = "5";
                    else if (key.levelID == "S2")
                        nextLevelKey.levelID = "9";
                    else
                        nextLevelKey.levelID = (levelID + 1).ToString();

                    nextLevelKey.groupID = key.groupID;
                }
                else if (groupID < 3)
                {
                    nextLevelKey.levelID = "1";
                    nextLevelKey.groupID = (groupID + 1).ToString();
                }
                else
                    nextLevelKey = null;
            }
            else if (levelTypeFilter == LevelTypeFiltering.OnlySpecial)
            {
            
            }

            return nextLevelKey;
        }

        /// <summary>
        /// Returns a sign-style result based on the sort values, so Compare("4", "S1") is -1 and
        /// Compare("S1", "5") is also -1.
        /// </summary>
        public static int Compare(string LevelID_A, string LevelID_B)
        {
            float LevelIDNumericValue_A = getLevelIDNumericValue_forSort(LevelID_A);
            float LevelIDNumericValue_B = getLevelIDNumericValue_forSort(LevelID_B);

            return (LevelIDNumericValue_A > LevelIDNumericValue_B) ? 1 : (LevelIDNumericValue_A < LevelIDNumericValue_B) ? -1 : 0;
        }
    }

    public static class Parts
    {
		public const string FirstVersion = "1";

        /// <summary>
        /// The prefab name is the model enum name, the part enum name and the version joined with
        /// no separator, so FirstVersion adds "1" as the last character.
        /// </summary>
        public static string getPrefabNameFor(VehicleModelID modelID, PartType partType, string partVersion)
        {
			StringBuilder builder = new StringBuilder(50);
			builder.Append(modelID.ToString());
			builder.Append(partType.ToString());
			builder.Append(partVersion);
			
            return builder.ToString();
        }

		/// <summary>
		/// Returns true when a prefab name starts with the model and part enum names in the same
		/// order that getPrefabNameFor writes them.
		/// </summary>
		private static bool validatePrefabNamePrefixFor(string prefabName, VehicleModelID modelID, PartType partType)
		{
			string prefix = modelID.ToString() + partType.ToString();
			return prefabName.StartsWith(prefix);		
		}
    }

	public static class CameraRules
	{
		public static int DefaultFieldOfView = 45;
		public static float PosizionZ_Max = -5f;
	}

	public static class Account
	{
        public static bool IsDirectorAccount()
        {
            return false;
        }
	}

    public static class Groups
    {
        public const string LAST_GROUPID_BYCHAPTER = "3";
    }
}

/// <summary>
/// The const members are compile-time constants that can be used in switch labels and attributes.
/// The static strings are fields that can be reassigned at runtime.
/// </summary>
public class GameTag
{
    public const string PilotMember = "PilotMember";
    public const string Vehicle = "Vehicle";

    public static string GROUND = "Ground";
    public static string DELIVERY = "Delivery";
    public static string FRUIT1 = "Fruit1";
    public static string FRUIT2 = "Fruit2";
    public static string FRUIT3 = "Fruit3";
    public static string LENHA1 = "Lenha1";
    public static string LENHA2 = "Lenha2";
    public static string LENHA3 = "Lenha3";
    public static string SELFILLUMIN = "SelfIllumin";
}
