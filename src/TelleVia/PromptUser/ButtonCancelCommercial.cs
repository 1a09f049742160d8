/*
 * Touch button whose only action is calling CloseMsgBox on its rootMsgBox. Unlike the other
 * buttons, it has no Awake check, so the field must be set in the Inspector.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using TelleVia.Rules.Commercial;

namespace TelleVia.PromptUser
{
    public class ButtonCancelCommercial : TouchablePhaseFiltered
    {
        public MessageBox rootMsgBox;

        public override void TouchingFiltered(TouchInfo touch)
        {
            Cancel();
        }

        private void Cancel()
        {
            rootMsgBox.CloseMsgBox();
        }
    }
}
