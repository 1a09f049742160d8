/*
 * Base for message boxes that show and hide their own game object and tell the rest of the game to
 * turn menus and ads off or on. Subclasses supply SignEvents and UnsignEvents, which the base
 * calls in Awake and OnDestroy. ShowMsgBox sends the disable notices before activating the object.
 * CloseMsgBox sends the enable notices before deactivating it.
 */
using UnityEngine;

namespace TelleVia.PromptUser
{
    public abstract class MessageBox : MonoBehaviour
    {
        [Tooltip("check se deseja que todo o mecanismo da mensagem fique oculto na inicializacao")]
        public bool hideOnAwake = false;

        protected abstract void SignEvents();
        protected abstract void UnsignEvents();

        [Tooltip("Desabilita os outros menus enquanto estiver visivel")]
        public bool disableGeneralMenus = true;

        [Tooltip("Desabilita os ADs como banners que não devem\nser exibidos jundo a esta mensagem")]
        public bool disableAdMob = true;

        protected virtual void Awake()
        {
            // Subscribes before hiding, so a box hidden in Awake still receives the events that
            // show it.
            SignEvents();
            if (hideOnAwake)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // A box that starts visible goes through ShowMsgBox, so menus and ads are disabled
                // just as for a box shown later.
                if (gameObject.activeSelf)
                    ShowMsgBox();
            }
        }

        protected virtual void OnDestroy()
        {
            UnsignEvents();
        }

        protected void GlobalNotificationToDisableOtherMenus()
        {
            // The same flag gates the disable and enable notices. As long as a flag is not changed
            // while the box is shown, the box re-enables only what it disabled.
            if (disableGeneralMenus)
                PresentationEvents.Trigger_OnMenusEnable(false);
            if (disableAdMob)
                PresentationEvents.Trigger_OnAdEnable(false);
        }

        protected void GlobalNotificationToEnableOtherMenus()
        {
            if (disableGeneralMenus)
                PresentationEvents.Trigger_OnMenusEnable(true);
            if (disableAdMob)
                PresentationEvents.Trigger_OnAdEnable(true);
        }

        public virtual void ShowMsgBox()
        {
            GlobalNotificationToDisableOtherMenus();
            gameObject.SetActive(true);
        }

        public virtual void CloseMsgBox()
        {
            GlobalNotificationToEnableOtherMenus();
            gameObject.SetActive(false);
        }
    }
}
