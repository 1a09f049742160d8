using TelleVia.Store;

namespace TelleVia.Rules.Commercial
{
    /// <summary>
    /// Asks the prompts to offer the player a commercial solution (a rewarded video or a purchase)
    /// and grants the item the player earned.
    /// </summary>
    public static class CommercialDepartment
    {
        public delegate void ShowOptionsToAccessLevelHandler(LevelKey levelKey, string itemID);
        public static event ShowOptionsToAccessLevelHandler OnShowOptionsToAccessLevel;

        public delegate void ShowOptionsToBuyHandler(string productID);
        public static event ShowOptionsToBuyHandler OnShowOptionsToBuy;

        public delegate void UserRewardedHandler(string itemID, int qty);
        public static event UserRewardedHandler OnUserRewarded;

        public static void Trigger_OnShowOptionsToAccessLevel(LevelKey levelKey, string itemID)
        {
            if (OnShowOptionsToAccessLevel != null)
            {
                OnShowOptionsToAccessLevel(levelKey, itemID);
            }
        }

        /// <summary>
        /// Gives the player one unit of the item (as LocalItems.GiveItem does) and tells the
        /// listeners.
        /// </summary>
        public static void InformUserDeserveThisItem(string itemID)
        {
            int qty = 1;
            LocalItems.GiveItem(itemID, qty);

            if (OnUserRewarded != null)
            {
                OnUserRewarded(itemID, qty);
            }
        }
    }
}
