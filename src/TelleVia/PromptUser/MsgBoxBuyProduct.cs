/*
 * Message box tied to one product. It subscribes to CommercialDepartment.OnShowOptionsToBuy and
 * shows itself only when the requested ID equals its own productID.
 */
using UnityEngine;
using TelleVia.Rules.Commercial;

namespace TelleVia.PromptUser
{
    public class MsgBoxBuyProduct : MessageBox
    {
        [Tooltip("ProductID que será comprado pelo jogador")]
        public string productID;

        protected override void SignEvents()
        {
            CommercialDepartment.OnShowOptionsToBuy += OnShowOptionsToBuy;
        }

        protected override void UnsignEvents()
        {
            CommercialDepartment.OnShowOptionsToBuy -= OnShowOptionsToBuy;
        }

        void OnShowOptionsToBuy(string pProductID)
        {
            // The match is an exact, case-sensitive string comparison, so several boxes can share
            // the event and only the matching one opens.
            if (productID == pProductID)
            {
                ShowMsgBox();
            }
        }

        void RewardThePlayer()
        {
            CommercialDepartment.InformUserDeserveThisItem(productID);
        }
    }
}
