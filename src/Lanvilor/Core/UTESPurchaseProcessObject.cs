using System.Collections;

using UnityEngine;
using UnityEngine.Purchasing;

using IAP.Stores;

using IAP;
using IAP.Data;

namespace Lanvilor.Core {
	public partial class UTESPurchaseProcessObject : MonoBehaviour, IStoreListener {

		public delegate void OnInitializedDelegate (UTESPurchaseProcessObject sender, PurchaseProcessResult result);
		public delegate void OnPurchasedDelegate (UTESPurchaseProcessObject sender, OperationResult result);
		public delegate void OnPurchaseFailedDelegate (UTESPurchaseProcessObject sender, PurchaseFailureReason result);
		public event OnInitializedDelegate OnInitializedEvent;
		public event OnPurchasedDelegate OnPurchasedEvent;
		public event OnPurchaseFailedDelegate OnPurchaseFailedEvent;
		
		/// <summary>
		/// Static, so initialization is shared by every instance. isInitialized becomes true once
		/// any instance receives OnInitialized.
		/// </summary>
		static IStoreController m_StoreController;
		static IAppleExtensions m_AppleExtensions;
		
		static bool isInitialized { get { return m_StoreController != null; } }
		
		public void Initialize() {
            // Products go through a Hashtable keyed by id, so two configurations with the same id
            // throw ArgumentException before Unity Purchasing starts.
            Hashtable toInit = new Hashtable();
            foreach(ProductConfiguration item in IAP_Configuration.GetInstance().productConfigurations) {
                //Adiciona cada um dos produtos configurados
                Debug.Log("[UTESPurchaseProcessObject]Initialize - product configuration: " + item.id);
                toInit.Add(item.id, item.type);
            }
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            ConfigurationBuilder builder = new ConfigurationBuilder(module);
            foreach(DictionaryEntry item in toInit) {
	        	builder.AddProduct((string)item.Key, (ProductType)item.Value);
            	Debug.Log("[UTESPurchaseProcessObject]Initialize - newtonsoft product: " + item.Key + ", " + item.Value);
            }

            UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// If already initialized, the callback runs at once. Otherwise it stays subscribed and is
		/// never removed, so it also runs on any later OnInitialized or OnInitializeFailed.
		/// </summary>
		public void checkInitializedFor(UTESPurchaseProcessObject.OnInitializedDelegate method) {
            if(isInitialized) {
				method(this, PurchaseProcessResult.Succeeded);
            }else {
				OnInitializedEvent += method;
			}
		}
		public static bool wasCalledInitializedEvent = false;
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            Debug.Log("[UTESPurchaseProcessObject]Unity Purchasing OnInitialized!");
			// Purchasing has succeeded initializing. Collect our Purchasing references.
			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

			//Calling Initialized delegate, to extern call back
			if(OnInitializedEvent != null) {
				OnInitializedEvent(this, PurchaseProcessResult.Succeeded);
			}
		}
		
		
		public void OnInitializeFailed(InitializationFailureReason error) {
			// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
			//Calling Initialized delegate, to extern call back
			if(OnInitializedEvent != null) {
				// Failures reach only OnInitializedEvent subscribers, as
				// PurchaseProcessResult.Failed; m_StoreController stays null.
				OnInitializedEvent(this, PurchaseProcessResult.Failed);
			}
		}
		
		public void OnPurchaseFailed(Product item, PurchaseFailureReason r) {
			// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
			// this reason with the user to guide their troubleshooting actions.
			if(OnPurchaseFailedEvent != null) {
				OnPurchaseFailedEvent(this, r);
			}
		}
		
		public void OnPurchasedFor(UTESPurchaseProcessObject.OnPurchasedDelegate method) {
			// Subscriptions accumulate, so adding the same method twice delivers each purchase
			// twice.
			OnPurchasedEvent += method;
		}
		public void OnPurchasedFor2(OnPurchaseSucceedDelegate method) {
		}
		
		/// <summary>
		/// Initialized and processed with the Unity Purchasing. It complains to the interaction Buy (Products) and BuyCredits (UTZ)
		/// </summary>
		/// <returns><c>true</c>, if URU processPurchase was Interactioned, <c>false</c> otherwise.</returns>
		/// <param name="e"></param>
		/// <param name="userInteraction"></param>
		public bool processPurchase(PurchaseEventArgs e, Interaction userInteraction) {
            // Always returns true. Buy puts the args in the first OperationResult slot and
            // BuyCredits in the second; Restore, or having no subscriber, raises nothing.
            Debug.Log("[UTESPurchaseProcessObject] Processing purchase " + e.purchasedProduct.transactionID);
			UTESPurchaseEventArgs args = new UTESPurchaseEventArgs();
			args.transactionID = e.purchasedProduct.transactionID;
			args.productID = e.purchasedProduct.definition.id;
			args.isSucceed = true;
			// applicationUserID holds the product's store-specific id, not a user id.
			args.applicationUserID = e.purchasedProduct.definition.storeSpecificId;
			args.receipt = e.purchasedProduct.receipt;

            if (OnPurchasedEvent != null) {
                Debug.Log("[UTESPurchaseProcessObject] OnPurchasedEvent fired");
                if(userInteraction == Interaction.Buy) {
                    Debug.Log("[UTESPurchaseProcessObject] userInteraction = Interaction.Buy");
                    OnPurchasedEvent(this, new OperationResult(args, null, UTESPurchaseProcessObject.ON_PURCHASE_SUCCEED_INFORMATION));
                }else if(userInteraction == Interaction.BuyCredits) {
                    Debug.Log("[UTESPurchaseProcessObject] userInteraction = Interaction.BuyCredits");
                    OnPurchasedEvent(this, new OperationResult(null, args, UTESPurchaseProcessObject.ON_PURCHASE_SUCCEED_INFORMATION));
                }
            }

			return true;
		}

		public void ForceWait() {
		}

		#region UTES purchasing methods
		/// <summary>
		/// Failures here are only logged and raise no event, so callers waiting on
		/// OnPurchaseFailedEvent hear nothing when the store is not initialized or the product is
		/// unavailable.
		/// </summary>
		public void InitiatePurchase(string productId) {
			// If Purchasing has been initialized ...
			if (isInitialized) {
				// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
				Product product = m_StoreController.products.WithID(productId);
				
				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase) {
					m_StoreController.InitiatePurchase(product);
				} else {
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			} else { // Otherwise ...
				Debug.Log("BuyProductID FAIL. Not initialized.");// ... report the product look-up failure situation
			}
		}	
		#endregion
}
}
