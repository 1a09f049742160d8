// Stand-in for Unity IAP (UnityEngine.Purchasing): the store acts as Google Play with no billing behind it.
// Initialize calls back OnInitialized at once with the products the builder defined; a purchase answers
// unpaid (OnPurchaseFailed, UserCancelled) in the next frame, unless a test's own call marked that product
// paid (StoreStandIn.MarkPaidForTest), then ProcessPurchase is called.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }

		internal ProductMetadata(string priceString, string title, string description)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always true in this stub; in Unity IAP, a product that the store did not offer reports
		/// false.
		/// </summary>
		public bool availableToPurchase { get { return true; } }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			// No store answered with prices: a placeholder price, the id as title.
			metadata = new ProductMetadata("$0.01", definition.id, string.Empty);
		}
	}

	public class ProductCollection
	{
		private readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all { get { return products; } }

		public Product WithID(string id)
		{
			foreach (Product product in products)
			{
				if (product.definition.id == id || product.definition.storeSpecificId == id)
				{
					return product;
				}
			}
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class MacAppStore
	{
		public const string Name = "MacAppStore";
	}

	/// <summary>Store name → the product's id in that store.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				idByStore[store] = id;
			}
		}

		internal string IdIn(string store)
		{
			string id;
			return idByStore.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return idByStore.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// Both module arguments are ignored here, unlike Unity IAP, which sets up its stores
			// from the modules it is given.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeSpecificId = (storeIDs != null) ? storeIDs.IdIn(StoreController.StoreName) : null;
			products.Add(new Product(new ProductDefinition(id, storeSpecificId ?? id)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreController controller = new StoreController(listener, builder.products.ToArray());
			// Unity IAP answers asynchronously after the store replies, and can call
			// OnInitializeFailed, for instance when purchasing is unavailable; this stub never
			// reports a failure.
			listener.OnInitialized(controller, controller);
		}
	}

	internal class StoreController : IStoreController, IExtensionProvider
	{
		/// <summary>
		/// Fixed to Google Play on every platform; Unity IAP uses the store of the platform the
		/// game runs on.
		/// </summary>
		internal const string StoreName = GooglePlay.Name;

		private readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal StoreController(IStoreListener listener, Product[] products)
		{
			this.listener = listener;
			this.products = new ProductCollection(products);
		}

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null)
			{
				// As the real store: an unknown product is not purchased and nothing is called back.
				return;
			}
			bool paid = StoreStandIn.IsPaid(product);
			LibsCallbacks.Post(() =>
			{
				if (paid)
				{
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
				}
			});
		}

		public void ConfirmPendingPurchase(Product product)
		{
			// Nothing is kept pending in a store without billing.
		}
	}

	/// <summary>Test-only switches of the store stand-in. Nothing else can mark a purchase paid.</summary>
	public static class StoreStandIn
	{
		private static readonly HashSet<string> paidProducts = new HashSet<string>();

		/// <summary>From now on, purchases of this product (id or store id) are paid.</summary>
		public static void MarkPaidForTest(string productId)
		{
			paidProducts.Add(productId);
		}

		public static void ResetForTest()
		{
			paidProducts.Clear();
		}

		internal static bool IsPaid(Product product)
		{
			return paidProducts.Contains(product.definition.id) || paidProducts.Contains(product.definition.storeSpecificId);
		}
	}
}
