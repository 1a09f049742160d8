/*
 * Touch button that buys one store product and can show its localized price. It subscribes to the
 * store logic's pending and failed purchase events in Awake and removes them in OnDestroy. Update
 * polls until the store reports it is initialized, then fills the optional price text. A touch
 * starts the purchase only if the store is ready. A pending purchase grants the item through
 * CommercialDepartment and then confirms it. Both the pending and failed handlers close the owning
 * message box.
 */
using static GameData;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using TelleVia.Rules.Commercial;
using TelleVia.Store;

namespace TelleVia.PromptUser
{
    public class ButtonBuy : TouchablePhaseFiltered
    {
        [Tooltip("referencia para a classe root da MsgBox")]
        public MessageBox rootMsgBox;

        [Tooltip("(Opcional)\nIndique em qual TextMesh o preço deve ser exibido")]
        public TextMesh showPriceHere;

        [Tooltip("ID do produto que será comprado")]
        public string productID = string.Empty;

        /// <summary>
        /// Starts true so the price is filled once, on the first frame the store is initialized,
        /// and is not read again.
        /// </summary>
        private bool waitingInitialized = true;

        protected override void Awake()
        {
            base.Awake();

            // Fails in Awake because both event handlers close rootMsgBox.
            if (rootMsgBox == null)
            {
                throw new UnityException("Esqueceu de setar o [" + typeof(ButtonBuy).Name + "]." +
                    "[rootMsgBox] no objeto [" +
                    gameObject.name + "]");
            }

            // Logic's events outlive this button, so OnDestroy must remove the handlers to stop a
            // destroyed button from receiving them.
            SignEvents();
        }

        protected override void OnDestroy()
        {
            UnsignEvents();
            base.OnDestroy();
        }

        private void SignEvents()
        {
            Logic.OnPendingPurchase += OnPurchasePending;
            Logic.OnPurchaseFailedEvent += OnPurchaseFailed;
        }

        private void UnsignEvents()
        {
            Logic.OnPendingPurchase -= OnPurchasePending;
            Logic.OnPurchaseFailedEvent -= OnPurchaseFailed;
        }

        private void Update()
        {
            if (waitingInitialized)
            {
                if (Logic.IsInitialized)
                {
                    AfterStoreInitialized();
                    waitingInitialized = false;
                }
            }
        }

        private void AfterStoreInitialized()
        {
            if (null != showPriceHere)
            {
                // An unknown productID gives null, and the price text is blanked instead of
                // throwing.
                Product produto = Logic.Instance.GetProduct(productID);

                if (produto != null)
                {
                    showPriceHere.text = produto.metadata.localizedPriceString;
                }
                else
                {
                    showPriceHere.text = string.Empty;
                }
            }
        }

        public override void TouchingFiltered(TouchInfo touch)
        {
            Buy();
        }

        private void Buy()
        {
            // A touch before the store is initialized is only logged; the purchase is not queued
            // for later.
            if (Logic.IsInitialized)
            {
                Tracer.Write("[BuyButton] Produto [" + productID + "] - Iniciando a compra");

                Logic.Instance.InitiatePurchase(productID, true);
            }
            else
            {
                Tracer.Write("[BuyButton] Produto [" + productID + "] - (skipped) A loja ainda não foi inicializada");
            }
        }

        /// <summary>
        /// The parameter hides the productID field, so the product granted is the one the event
        /// names, not this button's field.
        /// </summary>
        private void OnPurchasePending(string productID)
        {
            try
            {
                // The item is granted before the purchase is confirmed. If granting throws,
                // confirmation is skipped and the error is only logged.
                CommercialDepartment.InformUserDeserveThisItem(productID);
                Logic.Instance.ConfirmPendingPurchase();
            }
            catch (Exception e)
            {
                Tracer.Write("Erro em ["+typeof(ButtonBuy).Name+"][OnPurchasePending(productID = "+(string.IsNullOrEmpty(productID) ? string.Empty : productID)+"): "+e.Message);
            }
            finally
            {
                // The box closes whether the grant succeeded or threw.
                rootMsgBox.CloseMsgBox();
            }
        }

        private void OnPurchaseFailed(string productID)
        {
            Tracer.Write("OnPurchaseFailed(" + productID + ")");
            rootMsgBox.CloseMsgBox();
        }
    }
}
