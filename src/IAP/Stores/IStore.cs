/*
 * Contract for a purchase store: the store ID it reports, events for initialization, purchase
 * success, failure and UI steps, currency, errors and restores, a readiness check, a hook run
 * after initialization, and the two buy actions.
 */
using UnityEngine;

namespace IAP.Stores {
	public interface IStore {
		#region Events Capture
		IAPStoreID OriginActiveStoreID { get; }
        event OnInitializeStoreDelegate OnInitializeStore;
		event OnPurchaseProcessDelegate OnPurchaseProcessSUCCEEDED;
		event OnPurchaseProcessDelegate OnPurchaseProcessFAILED;
		event OnPurchaseUIProcessDelegate OnPurchaseUIProcess;
		event OnCurrencyReadyDelegate OnCurrencyReady;
		event OnErrorDelegate OnError;
        event OnRestoreProcessDelegate OnRestoreProcessSUCCEEDED;
        event OnRestoreProcessDelegate OnRestoreProcessFAILED;
		#endregion
		#region Monitoring properties	
        bool isReady();
        void AfterInitialize();
		#endregion
		#region Actions methods
		void Buy(ProductID productID);
		void BuyCredits(ProductID productID);
        #endregion
    }
}
