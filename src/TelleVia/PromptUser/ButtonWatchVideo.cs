/*
 * Touch button that plays a rewarded video through Unity Ads and passes the result to its
 * commercial message box. Awake rejects a missing box. A touch shows the placement only when
 * Advertisement.IsReady reports it, and otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using TelleVia.Rules.Commercial;

namespace TelleVia.PromptUser
{
    public class ButtonWatchVideo : TouchablePhaseFiltered
    {
        [Tooltip("referencia para a classe root da mensagem comercial")]
        public MsgBoxCommercialLevelAccess rootMsgBox;

        /// <summary>
        /// Hidden from the Inspector, so this default placement is used unless code assigns
        /// another.
        /// </summary>
        [HideInInspector]
        public string placementID = "rewardedVideo";

        protected override void Awake()
        {
            base.Awake();

            if (rootMsgBox == null)
            {
                throw new UnityException("Esqueceu de setar o [" + typeof(ButtonWatchVideo).Name + "]." +
                    "[rootMsgBox] no objeto [" +
                    gameObject.name + "]");
            }
        }

        public override void TouchingFiltered(TouchInfo touch)
        {
            // HandleShowResult is the callback, so the box receives the result only after the ad
            // finishes, is skipped or fails.
            var options = new ShowOptions { resultCallback = HandleShowResult };

            if (Advertisement.IsReady(placementID))
            {
                Advertisement.Show(placementID, options);
            }
        }

        private void HandleShowResult(ShowResult result)
        {
            rootMsgBox.OnWatchVideoResult(result);
        }
    }
}
