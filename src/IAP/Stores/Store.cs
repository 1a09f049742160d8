/*
 * Base store: Buy and BuyCredits queue the request in Interactions and, when the store is ready,
 * raise OnPurchaseUIProcess with InitPurchase and start a worker thread; when it is not ready they
 * call Initialize and only queue.
 */
using System.Threading;
using UnityEngine;

namespace IAP.Stores {
	public enum Interaction {
		Buy,
		BuyCredits,
        Restore
	}

	public partial class Store : IStore {
		protected delegate bool InitMethodDelegate();
		protected Thread threadRun = null;
		//Events declaration
		public IAPStoreID OriginActiveStoreID { get; protected set; }
        public event OnInitializeStoreDelegate OnInitializeStore;
		public event OnPurchaseProcessDelegate OnPurchaseProcessSUCCEEDED;
		public event OnPurchaseProcessDelegate OnPurchaseProcessFAILED;
		public event OnPurchaseUIProcessDelegate OnPurchaseUIProcess;
		public event OnCurrencyReadyDelegate OnCurrencyReady;
		public event OnErrorDelegate OnError;
        public event OnRestoreProcessDelegate OnRestoreProcessSUCCEEDED;
        public event OnRestoreProcessDelegate OnRestoreProcessFAILED;
		
		#region Firing Events Actions
		protected bool isStoreReady;
        protected bool hasCalledInitialize = false;
		
        public bool isReady() {
            return isStoreReady;
        }

        /// <summary>
        /// hasCalledInitialize makes repeated calls raise OnInitializeStore only once; the event is
        /// invoked without a null check, so a subscriber must be attached beforehand or this throws
        /// NullReferenceException.
        /// </summary>
        public void AfterInitialize() {
            if(!this.hasCalledInitialize) {
                this.hasCalledInitialize = true;
                OnInitializeStore(this.OriginActiveStoreID);
            }
        }
		#endregion
		#region Actions methods
		public void Buy(ProductID productID) {
			// A new thread object is created on each call, but it is started only on the ready
			// path below.
			threadRun = new Thread(BuyThread);
			if(!this.isReady()) {
				// Not ready: the request stays in Interactions and no thread starts here.
				Initialize();
				Interactions.Enqueue(Interaction.Buy, productID);
				return;
			}else {
				Interactions.Enqueue(Interaction.Buy, productID);
			}
			// Checked for null because the UI step is optional and may have no subscriber.
			if(OnPurchaseUIProcess != null) {
				OnPurchaseUIProcess(
					null,
					new PurchaseUIProcessEventArgs(
					OriginActiveStoreID,
					PurchaseProcess.InitPurchase, productID));
			}
			threadRun.Start();
		}
		public void BuyCredits(ProductID productID) {
			threadRun = new Thread(BuyCreditsThread);
			if(!this.isReady()) {
				Initialize();
				Interactions.Enqueue(Interaction.BuyCredits, productID);
				return;
			}else {
				Interactions.Enqueue(Interaction.BuyCredits, productID);
			}
			if(OnPurchaseUIProcess != null) {
				OnPurchaseUIProcess(
					null,
					new PurchaseUIProcessEventArgs(
					OriginActiveStoreID,
					PurchaseProcess.InitPurchase, productID));
			}
			threadRun.Start();
		}
		#endregion
	}
}
