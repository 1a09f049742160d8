/*
 * Level access checks and small LevelInfo and LevelKey helpers. CanOpenThisLevel returns
 * AccessLibered for every key.
 */
using System;
namespace TelleVia.Rules.LevelAccess
{
    public static class LevelAccessRules
    {
		public enum Response
		{
			AccessLibered,
			Denied_RequestCommercialSolution
		}

        public static Response CanOpenThisLevel(string levelName)
        {
            // GetLevelKey throws UnityException for a name with fewer than four dash-separated
            // parts.
            LevelKey levelKey = GameRules.Names.GetLevelKey(levelName);
            return CanOpenThisLevel(levelKey);
        }

		public static Response CanOpenThisLevel(LevelKey levelKey)
        {
            Response access = Response.AccessLibered;

			return access;
        }
    }

    public static class LevelInfoExtensions
    {
        public static bool IsFinished(this LevelInfo li)
        {
            return li.getObjectivesCompletedCount() > 0;
        }
        public static bool IsSpecialLevel(this LevelInfo li)
        {
            return li.ID.StartsWith("S");
        }
        public static bool IsSpecialLevel(this LevelKey k)
        {
            return k.levelID.StartsWith("S");
        }
    }
}
