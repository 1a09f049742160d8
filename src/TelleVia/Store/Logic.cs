/*
 * Wraps Unity IAP in a single Logic object that registers the products, receives the store's
 * callbacks and routes each purchase through a small state machine of nested BuyingFlowState
 * classes. Initialize builds the configuration and hands this object to UnityPurchasing, and
 * OnInitialized later stores the controller and sets IsInitialized. A purchase moves from Ready to
 * AwaitingStoreProcessing on InitiatePurchase. It then goes either to PendingPurchase, when a
 * transaction is used, or straight back to Ready, crediting the item through LocalItems. Results
 * reach the game through three static events, and subscribing to any of them goes through one
 * shared monitor.
 */
using UnityEngine;
using System;
using System.Threading; //Monitor

using UnityEngine.Purchasing;


namespace TelleVia.Store {
	public class Logic : IStoreListener {
		
		/// <summary>
		/// Set only by OnInitialized and read by IsInitialized and GetProducts. Nothing here resets
		/// it, so once true it stays true.
		/// </summary>
		private static bool initializeSuccess = false;
		private static bool initializeFailed = false;

		private static Logic _instance = null;
		/// <summary>
		/// Both stay null until OnInitialized. Every path that dereferences controller
		/// (Ready.InitiatePurchase, PendingPurchase.ConfirmPendingPurchase, GetProduct,
		/// BrowsingProductMetadata_to_log) needs the store initialized first.
		/// </summary>
		protected IStoreController controller;
		protected IExtensionProvider extensions;
		
		/// <summary>
		/// The current purchase state. It is null until Initialize, and each state moves the flow
		/// on by replacing this with a new state object.
		/// </summary>
		protected IBuyingFlowState buyingState;
		
		
		/// <summary>
		/// The static constructor creates the one instance before Instance is first read, and the
		/// private constructor keeps other code from making more.
		/// </summary>
		static Logic() {
			_instance = new Logic();
		}
		
		
		private Logic() {
			//Vazio mesmo... Evitar chamadas diretas ao new
		}
		
		/// <summary>
		/// Returns true when start to buy the items
		/// </summary>
		/// <value>
		/// The is initialized.
		/// </value>
		public static bool IsInitialized { 
			get {
				return Logic.initializeSuccess;
			}
		}
		
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static Logic Instance {
			get {
				return _instance;
			}
		}
		
		/// <summary>
		/// Initialize the buyments.
		/// (Deve ser chamado pelo script de UI: ver o [StoreInitializerUnityIAP]) 
		/// </summary> 
		public void Initialize() {

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			Initialize_DefineProducts(builder);

			// Store initialization is asynchronous: success or failure arrives later through
			// OnInitialized or OnInitializeFailed on this object. That is why callers such as
			// BuyItemTest poll IsInitialized instead of assuming it after this call.
			UnityPurchasing.Initialize(this, builder);

			// Installs the Ready state. Until this runs, buyingState is null, so the forwarding
			// methods below must not be called before Initialize.
			this.buyingState = new BuyingFlowState_Ready(this); 
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
			GameData.Tracer.Write(string.Format("[UnityIAP] Store initialized with success"));
			this.controller = controller;
			this.extensions = extensions;
			// Set after controller and extensions are stored, so code that checks IsInitialized
			// finds a usable controller.
			Logic.initializeSuccess = true;
		}

		public void OnInitializeFailed(InitializationFailureReason error) {
			// Logs the failure reason both as its numeric enum value and as its name.
			GameData.Tracer.Write(string.Format("[UnityIAP] Store initialize ERROR ***. Reason[" + ((int)error).ToString() + "][" + error.ToString() + "]"));
			Logic.initializeFailed = true;
		}

		/// <summary>
		/// Processes the purchase.
		/// </summary>
		/// <returns>
		/// The purchase.
		/// </returns>
		/// <param name='e'>
		/// E.
		/// </param>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
			// The state decides whether the delivered purchase is recorded and finished (Complete)
			// or left open in the store (Pending).
			return this.buyingState.ProcessPurchase(e);
		}

		/// <summary>
		/// Purchase failed
		/// it only triggers when the item is confirm (desired) and failed
		/// </summary>
		/// <param name='i'>
		/// I.
		/// </param>
		/// <param name='p'>
		/// P.
		/// </param>
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
			// Only AwaitingStoreProcessing reacts to a failure; every other state just logs it.
			this.buyingState.OnPurchaseFailed(i, p);
		}
		
		public void InitiatePurchase(string productId, bool useTransaction) {
			// Only Ready starts a store purchase; any other state just logs the call, so a second
			// purchase cannot begin until the first flow returns to Ready.
			this.buyingState.InitiatePurchase(productId, useTransaction);
		}
		
		public void ConfirmPendingPurchase() {
			// Only PendingPurchase acts on this, so it must come after OnPendingPurchase has fired
			// for the same purchase.
			this.buyingState.ConfirmPendingPurchase();
		}
		
		
		// Purchasing State (Pattern State)
		#region Buying State
		protected interface IBuyingFlowState {
			void InitiatePurchase(string productId, bool pUseTransaction);
			PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
			void OnPurchaseFailed(Product i, PurchaseFailureReason p);
			void ConfirmPendingPurchase();
			void CancelPendingPurchase();
		}
		
		//Abstract State
		protected abstract class BuyingFlowState : IBuyingFlowState {
			/// <summary>
			/// The owning Logic; states assign _context.buyingState to move the flow on.
			/// </summary>
			protected Logic _context = null;
			public BuyingFlowState(Logic context) {
				_context = context;
			}

			public virtual void InitiatePurchase(string productId, bool pUseTransaction) {
				GameData.Tracer.Write("[Store.Logic] InitiatePurchase() NOT IMPLEMENTED in this state!");
			}

			/// <summary>
			/// The fallback for states that do not expect a delivery, including PendingPurchase.
			/// Answering Pending leaves the transaction open in the store instead of finishing it.
			/// </summary>
			public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
				GameData.Tracer.Write(string.Format("[Store.Logic] ProcessPurchase() NOT IMPLEMENTED in this state!"));
				return PurchaseProcessingResult.Pending;
			}

			public virtual void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
				GameData.Tracer.Write("[Store.Logic] OnPurchaseFailed() NOT IMPLEMENTED in this state!");
			}

			public virtual void ConfirmPendingPurchase() {
				GameData.Tracer.Write("[Store.Logic] ConfirmPendingPurchase() NOT IMPLEMENTED in this state!");
			}
			
			public virtual void CancelPendingPurchase() {
				GameData.Tracer.Write("[Store.Logic] CancelPendingPurchase() NOT IMPLEMENTED in this state!");
			}
		}
		
		//Ready State
		protected class BuyingFlowState_Ready : BuyingFlowState {
			public BuyingFlowState_Ready(Logic context) : base(context) {
				GameData.Tracer.Write("[Store.Logic] State[Ready]");
			}
			
			/// <summary>
			/// Calls the store first, then waits for that product, remembering whether to hold the
			/// transaction pending. The controller must be set, so IsInitialized must be true.
			/// </summary>
			public override void InitiatePurchase(string productId, bool pUseTransaction) {
				this._context.controller.InitiatePurchase(productId);
				this._context.buyingState = new Store.Logic.BuyingFlowState_AwaitingStoreProcessing(this._context, productId, pUseTransaction);
			}
			
			/// <summary>
			/// Reached when the store delivers a purchase while no purchase was started through
			/// InitiatePurchase.
			/// </summary>
			public override PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
				GameData.Tracer.Write("[Store.Logic] [Ready] ProcessPurchase()");
				GameData.Tracer.Write("[Store.Logic] [Ready] Restaurando item [storeSpecificId]=[" + e.purchasedProduct.definition.storeSpecificId + "]");

				//Item ID
				string itemCode = (string.IsNullOrEmpty(e.purchasedProduct.definition.id)) ? e.purchasedProduct.definition.storeSpecificId : e.purchasedProduct.definition.id;

				// Gives one unit only when the balance is zero or less, so a repeated delivery of
				// an owned item does not raise its quantity. Returning Complete then closes the
				// transaction.
				if(! Store.LocalItems.HasItem(itemCode)) {
					Store.LocalItems.GiveItem(itemCode);
				}
				this._context.Trigger_OnPurchaseCompleted(itemCode);
				return PurchaseProcessingResult.Complete;
			}
		}
		
		//AwaitingStoreProcessing State
		protected class BuyingFlowState_AwaitingStoreProcessing : BuyingFlowState {
			/// <summary>
			/// Matched against definition.id of the delivered or failed product, so it must be the
			/// generic ID given to AddProduct, not a store-specific one.
			/// </summary>
			public readonly string productIdAwaited;
			public readonly bool useTransaction;	
			
			public BuyingFlowState_AwaitingStoreProcessing(Logic context, string pProductIdAwaited, bool pUseTransaction) : base(context) {
				GameData.Tracer.Write("[Store.Logic] State[AwaitingStoreProcessing]");
				this.productIdAwaited = pProductIdAwaited;
				this.useTransaction = pUseTransaction;
			}
			
			public override PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
				GameData.Tracer.Write(string.Format("[Store.Logic] ProcessPurchase()"));
				
				if(e.purchasedProduct.definition.id == this.productIdAwaited) {
					GameData.Tracer.Write(string.Format("[Store.Logic] ProcessPurchase() expected productID"));
					if(this.useTransaction) {
						GameData.Tracer.Write(string.Format("[Store.Logic] ProcessPurchase() sending \"pending\" to the store..."));
						// The state changes before the event fires because a handler may confirm
						// at once, as BuyItemTest.OnPurchasePending does. Firing first would send
						// ConfirmPendingPurchase to AwaitingStoreProcessing, which only logs it.
						this._context.buyingState = new Store.Logic.BuyingFlowState_PendingPurchase(this._context, e.purchasedProduct);
						this._context.Trigger_OnPendingPurchase(this.productIdAwaited);
						// Pending keeps the transaction open in the store until
						// PendingPurchase.ConfirmPendingPurchase hands the product back to the
						// controller.
						return PurchaseProcessingResult.Pending;
					}
					
					GameData.Tracer.Write(string.Format("[Store.Logic] ProcessPurchase() sending \"completed\" to the store..."));
					// Without a transaction, the item is credited here: one unit when the balance
					// is zero or less, otherwise nothing. The store is then told Complete.
					if(! Store.LocalItems.HasItem(this.productIdAwaited)) {
						Store.LocalItems.GiveItem(this.productIdAwaited);
					}
					// Returns to Ready before the completed event, so a handler can start the next
					// purchase.
					this._context.buyingState = new Store.Logic.BuyingFlowState_Ready(this._context);
					this._context.Trigger_OnPurchaseCompleted(this.productIdAwaited);
					return PurchaseProcessingResult.Complete;
				}
				
				GameData.Tracer.Write(string.Format("[Store.Logic] WARNING ProcessPurchase retornou [e.purchasedProduct.definition.id]=[" + e.purchasedProduct.definition.id + "], mas esperava [" + this.productIdAwaited + "]"));
				GameData.Tracer.Write(string.Format("[Store.Logic] ProcessPurchase() sending \"pending\" to the store..."));
				// A product other than the awaited one resets the flow to Ready and answers
				// Pending. Nothing is credited and no event fires, so that transaction stays open
				// in the store.
				this._context.buyingState = new Store.Logic.BuyingFlowState_Ready(this._context);
				return PurchaseProcessingResult.Pending;
			}
			
			public override void OnPurchaseFailed(Product prod, PurchaseFailureReason reason) {
				GameData.Tracer.Write(string.Format("[Store.Logic] OnPurchaseFailed() ProductID=[" + prod.definition.id + "] Reason=[" + reason.ToString() + "]"));
				// Any failure ends the wait, but only a failure for the awaited product raises
				// OnPurchaseFailedEvent.
				this._context.buyingState = new Store.Logic.BuyingFlowState_Ready(this._context);
				
				if(prod.definition.id == this.productIdAwaited) {
					this._context.Trigger_OnPurchaseFailedEvent(prod.definition.id);
				}
			}
		}
		
		//PendingPurchase State
		protected class BuyingFlowState_PendingPurchase : BuyingFlowState {
			/// <summary>
			/// The delivered product, kept so ConfirmPendingPurchase can hand it back to the
			/// controller.
			/// </summary>
			public readonly Product product;
			
			public BuyingFlowState_PendingPurchase(Logic context, Product pProduct) : base(context) {
				GameData.Tracer.Write("[Store.Logic] State[PendingPurchase]");
				this.product = pProduct;
			}
			
			public override void ConfirmPendingPurchase() {
				GameData.Tracer.Write("[Store.Logic] State[PendingPurchase] ConfirmPendingPurchase()");
				// This state credits nothing itself. Crediting is left to the OnPendingPurchase
				// handlers, as BuyItemTest does with RenewItemValues before confirming.
				this._context.controller.ConfirmPendingPurchase(this.product);
				this._context.buyingState = new Store.Logic.BuyingFlowState_Ready(this._context);
			}
			
			public override void CancelPendingPurchase() {
				// Returns to Ready without calling the controller, so the store transaction stays
				// pending.
				this._context.buyingState = new Store.Logic.BuyingFlowState_Ready(this._context);
			}
		}
		#endregion
		
		// Events
		#region Events
		
		private static object _lockEventsObject = new object();
		
		/// <summary>
		/// The add and remove accessors of all three events take this one monitor, and their
		/// try/finally keeps each Exit paired with its Enter. The Trigger methods read the
		/// delegates without taking it.
		/// </summary>
		private static void LockEvents() {
			Monitor.Enter(Store.Logic._lockEventsObject);
		}
		
		private static void UnlockEvents() {
			Monitor.Exit(Store.Logic._lockEventsObject);
		}
		
		
		public delegate void OnPendingPurchaseEventHandler(string productID);
		private static event OnPendingPurchaseEventHandler _OnPendingPurchase;
		public static event OnPendingPurchaseEventHandler OnPendingPurchase {
			add {
				LockEvents();
				try {
				    _OnPendingPurchase += value;
				} finally {
					UnlockEvents();
				}
			} remove {
				LockEvents();
				try {
					_OnPendingPurchase -= value;
				} finally {
					UnlockEvents();
				}
			}
		}
		
		/// <summary>
		/// Handlers run synchronously inside ProcessPurchase, before Pending is returned to the
		/// store.
		/// </summary>
		protected void Trigger_OnPendingPurchase(string productID) {
			if(_OnPendingPurchase != null) {
				_OnPendingPurchase(productID);
			}
		}
		
		// ---------------------------------------------------------------
		
		public delegate void OnPurchaseCompletedEventHandler(string productID);
		private static event OnPurchaseCompletedEventHandler _OnPurchaseCompleted;
		public static event OnPurchaseCompletedEventHandler OnPurchaseCompleted {
			add {
				LockEvents();
				try {
					_OnPurchaseCompleted += value;
				} finally {
					UnlockEvents();
				}
			} remove {
				LockEvents();
				try {
					_OnPurchaseCompleted -= value;
				} finally {
					UnlockEvents();
				}
			}
		}
		
		/// <summary>
		/// Raised from Ready for deliveries not started here, and from AwaitingStoreProcessing when
		/// no transaction is used.
		/// </summary>
		protected void Trigger_OnPurchaseCompleted(string productID) {
			if(Store.Logic._OnPurchaseCompleted != null) {
				Store.Logic._OnPurchaseCompleted(productID);
			}
		}

        // ---------------------------------------------------------------

        /// <summary>
        /// on purchase failed event handler.
        /// it only triggers when the item is confirm (desired) and failed
        /// </summary>
        /// <param name='productID'>
        /// Product I.
        /// </param>
        public delegate void OnPurchaseFailedEventHandler(string productID);

        /// <summary>
        /// on purchase failed event handler.
        /// it only triggers when the item is confirm (desired) and failed
        /// </summary>
        private static event OnPurchaseFailedEventHandler _OnPurchaseFailedEvent;

        /// <summary>
        /// on purchase failed event. 
        /// It only triggers when the item is confirm (desired) and failed
        /// </summary>
        public static event OnPurchaseFailedEventHandler OnPurchaseFailedEvent {
			add {
				LockEvents();
				try {
					_OnPurchaseFailedEvent += value;
				} finally {
					UnlockEvents();
				}
			} remove {
				LockEvents();
				try {
					_OnPurchaseFailedEvent -= value;
				} finally {
					UnlockEvents();
				}
			}
		}

        /// <summary>
        /// Trigger OnPurchaseFailedEvent.
        /// It only triggers when the item is confirm (desired) and failed
        /// </summary>
        /// <param name='productID'>
        /// Product I.
        /// </param>
        protected void Trigger_OnPurchaseFailedEvent(string productID) {
			// Raised only from AwaitingStoreProcessing.OnPurchaseFailed, and only for the awaited
			// product ID.
			if(_OnPurchaseFailedEvent != null) {
				_OnPurchaseFailedEvent(productID);
			}
		}
		#endregion
		
		
		// Initialize the UnityIAP tablet
		#region Initialize_DefineProducts - Defining the products on UnityIAP
        /// <summary>
        /// Initialize_s the define products.
        /// </summary>
        /// <param name='builder'>
        /// Builder.
        /// </param>
        private static void Initialize_DefineProducts(ConfigurationBuilder builder) {
			
			//Product definitions
			builder.AddProduct("fullversion", ProductType.NonConsumable, new IDs{ 
				{"fullversion", GooglePlay.Name},
				{"fullversion", MacAppStore.Name}
			});
			
			// The generic ID "test" maps to "teste1" on Google Play and to "test" on the Mac App
			// Store. As a Consumable it can be bought repeatedly, unlike the NonConsumable
			// "fullversion".
			builder.AddProduct("test", ProductType.Consumable, new IDs{ 
				{"teste1", GooglePlay.Name},
				{"test", MacAppStore.Name}
			});
	    }
		#endregion
		
		// Display Informations
		#region Browsing Product Informations 
		public Product[] GetProducts() {
			// Returns null, not an empty array, until the store has initialized.
			return (Logic.initializeSuccess) ? this.controller.products.all : null;
		}
		
		public Product GetProduct(string id) {
			GameData.Tracer.Write(string.Format("[Store.Logic] [GetProduct({0})]", id));
			// WithID looks up the generic ID and yields null when nothing matches. The controller
			// must already be set.
			Product result = this.controller.products.WithID(id);
			GameData.Tracer.Write(string.Format("[Store.Logic] [GetProduct({0})] {1}", id, (result != null) ? "found" : "NOT found" ));
			return result;
		}
		
		public void BrowsingProductMetadata_to_log() {
			try {
				// The whole listing is skipped when tracing is off. Any exception, including the
				// one from a null controller before initialization, is caught and logged rather
				// than thrown.
				if(GameData.Tracer.Active) {
					GameData.Tracer.Write(string.Format("[Store.Logic] [BrowsingProductMetadata] ini"));

					Product[] allProducts = this.controller.products.all;
					foreach(Product product in allProducts) {
						GameData.Tracer.Write(string.Format("[Store.Logic] [BrowsingProductMetadata]: Title[{0}] Description[{1}] Price[{2}] ID[{3}] StoreID[{4}] availableToPurchase[{5}]", product.metadata.localizedTitle, product.metadata.localizedDescription, product.metadata.localizedPriceString, product.definition.id, product.definition.storeSpecificId, product.availableToPurchase));
					}
		
					GameData.Tracer.Write(string.Format("[Store.Logic] [BrowsingProductMetadata] end"));
				}
				
			} catch(Exception ex) {
				GameData.Tracer.Write("[Store.Logic] [ERROR] " + ex.Message);
			}
		}
		#endregion
		
	}
}   
