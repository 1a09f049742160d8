/*
 * Handles a level-access offer that is granted by watching an ad. The SignEvents and UnsignEvents
 * overrides attach and detach OnShowCommercialOptions from
 * CommercialDepartment.OnShowOptionsToAccessLevel; when raised, it stores the item ID and shows
 * the box. OnWatchVideoResult takes the ad's ShowResult, asks CommercialDepartment to grant the
 * stored item only for a finished video, logs each outcome and closes the box.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using TelleVia.Rules.Commercial;

namespace TelleVia.PromptUser
{
    public class MsgBoxCommercialLevelAccess : MessageBox
    {
        /// <summary>
        /// Only the latest item is kept: a second offer before the video result replaces it, and
        /// the reward goes to that newer item.
        /// </summary>
        private string _rewardedItemID;

        public MsgBoxCommercialLevelAccess()
            : base()
        {
        }

        private void KeepItemIDForReward(string itemID)
        {
            _rewardedItemID = itemID;
        }

        protected override void SignEvents()
        {
            CommercialDepartment.OnShowOptionsToAccessLevel += OnShowCommercialOptions;
        }

        protected override void UnsignEvents()
        {
            CommercialDepartment.OnShowOptionsToAccessLevel -= OnShowCommercialOptions;
        }

        private void OnShowCommercialOptions(LevelKey levelKey, string itemID)
        {
            KeepItemIDForReward(itemID);
            ShowMsgBox();
        }

        public void OnWatchVideoResult(ShowResult result)
        {
            try
            {
                switch (result)
                {
                    case ShowResult.Finished:
                        {
                            // Reward the player
                            RewardThePlayer();

                            GameData.Tracer.Write("[UnityADs] Video completed.");
                            break;
                        }

                    case ShowResult.Skipped:
                        {
                            GameData.Tracer.Write("[UnityADs] Video was skipped.");
                            break;
                        }

                    case ShowResult.Failed:
                        {
                            GameData.Tracer.Write("[UnityADs] Video failed to show.");
                            break;
                        }
                }
            }
            finally
            {
                // Closing sits in finally so the box closes even when the reward call throws; the
                // exception still propagates.
                CloseMsgBox();
            }
        }

        private void RewardThePlayer()
        {
            CommercialDepartment.InformUserDeserveThisItem(_rewardedItemID);
        }
    }
}
