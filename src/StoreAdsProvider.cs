using Advertisements;
using UnityEngine;
using IAPStore = IAP.Stores.Store;
using IAP;
using IAP.Stores;

class StoreAdsProvider : IAdsProvider {

#if UNITY_ANDROID && UNITY_STORE_AMAZON
    public const IAPStoreID IAP_STOREID = IAPStoreID.Amazon;
#else
    public const IAPStoreID IAP_STOREID = IAPStoreID.GooglePlay;
#endif

	public StoreAdsProvider()
	{
#if UNITY_EDITOR
        Debug.Log("StoreAdsProvider - Editor: NOTHING HAPPENS STANDALONE (currentStoreID = " + IAPStoreID.Standalone + ")");
        return;
#endif
        IAPStore store = StoreFactory.GetCurrentInstance();
#if UNITY_ANDROID && UNITY_STORE_AMAZON
		Debug.Log("IAP.Object.Amazon.Instance()");
#else
        Debug.Log("StoreAdsProvider - new IAP.Object.GooglePlay()");
		IAP.Object.GooglePlay.Instance();
#endif
        Debug.Log("StoreAdsProvider - OnInitializeStore += OnStoreInitialized2");
		store.OnInitializeStore += OnStoreInitialized2;
        Debug.Log("StoreAdsProvider - OnPurchaseProcessSUCCEEDED += OnPurchaseProcessSUCCEEDED");
		store.OnPurchaseProcessSUCCEEDED += RelayPurchaseProcessSUCCEEDED;
        Debug.Log("StoreAdsProvider - OnPurchaseProcessFAILED += OnPurchaseProcessFAILED");
		store.OnPurchaseProcessFAILED += RelayPurchaseProcessFAILED;
        Debug.Log("StoreAdsProvider - OnRestoreProcessSUCCEEDED += OnRestoreProcessSUCCEEDED");
        store.OnRestoreProcessSUCCEEDED += RelayRestoreProcessSUCCEEDED;
        Debug.Log("StoreAdsProvider - OnRestoreProcessFAILED += OnRestoreProcessFAILED");
        store.OnRestoreProcessFAILED += RelayRestoreProcessFAILED;
        Debug.Log("StoreAdsProvider - [constructor][end]");
	}

    #region IAdsProvider implementation
    public event OnInitializeStoreDelegate OnInitializeStore;
    public event OnInitializeStoreFailedDelegate OnInitializeStoreFailed;
    public event OnPurchaseProcessDelegate OnPurchaseProcessSUCCEEDED;
    public event OnPurchaseProcessDelegate OnPurchaseProcessFAILED;
    public event OnPurchaseUIProcessDelegate OnPurchaseUIProcess;
    public event OnCurrencyReadyDelegate OnCurrencyReady;
    public event OnErrorDelegate OnError;
    public event OnRestoreProcessDelegate OnRestoreProcessSUCCEEDED;
    public event OnRestoreProcessDelegate OnRestoreProcessFAILED;

    public bool isPurchasing {
        get {
            IAPStore store = StoreFactory.GetCurrentInstance();
            return LanvilorIAP.UnityPurchasingProvider.isPurchasing || store.isProcessing;
        }
    }

    #endregion

    void RelayPurchaseProcessSUCCEEDED (IAPStore sender, PurchaseProcessEventArgs args) {
        Debug.Log("StoreAdsProvider OnPurchaseProcessSUCCEEDED - OnPurchaseProcessSUCCEEDED event is being relayed");
		OnPurchaseProcessSUCCEEDED(sender, args);
	}

	void RelayPurchaseProcessFAILED (IAPStore sender, PurchaseProcessEventArgs args) {
        Debug.Log("StoreAdsProvider OnPurchaseProcessFAILED - OnPurchaseProcessFAILED event is being relayed");
        OnPurchaseProcessFAILED(sender, args);
	}

    private void RelayRestoreProcessSUCCEEDED(IAPStore sender, PurchaseProcessEventArgs args) {
        Debug.Log("StoreAdsProvider OnPurchaseProcessFAILED - OnRestoreProcessSUCCEEDED");
        OnRestoreProcessSUCCEEDED(sender, args);
    }
    
    private void RelayRestoreProcessFAILED(IAPStore sender, PurchaseProcessEventArgs args) {
        Debug.Log("StoreAdsProvider OnPurchaseProcessFAILED - OnRestoreProcessFAILED");
        OnRestoreProcessFAILED(sender, args);
    }
    #region IAdsProvider implementation

    void OnStoreInitialized2(IAP.IAPStoreID storeID) {
        IAPStore store = StoreFactory.GetCurrentInstance();
        OnInitializeStore(store.OriginActiveStoreID);
    }

    #endregion
}
