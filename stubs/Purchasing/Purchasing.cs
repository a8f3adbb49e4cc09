// Stand-in for Unity IAP's UnityEngine.Purchasing (billing not rebuilt): the store is reachable and lists the configured products, but it answers unpaid: no product is owned (hasReceipt false) and a purchase fails with PaymentDeclined, unless a test marks a product owned with UnityPurchasing.SimulateOwnedProduct.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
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

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public interface IPurchasingModule
	{
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);

		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static StandardPurchasingModule instance;

		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
			{
				instance = new StandardPurchasingModule();
			}
			return instance;
		}
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			for (int i = 0; i < stores.Length; i++)
			{
				storeIds[stores[i]] = id;
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return storeIds.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }

		public string storeSpecificId { get; private set; }

		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string localizedPriceString { get; internal set; }

		public string localizedTitle { get; internal set; }

		public string localizedDescription { get; internal set; }

		public string isoCurrencyCode { get; internal set; }

		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			// Metadata is always blank here (empty strings, price 0), where the real Product
			// carries the store's localized title, description, price and currency code.
			metadata = new ProductMetadata(string.Empty, string.Empty, string.Empty, string.Empty, 0m);
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase
		{
			// Always true here, while the real property reflects whether the store offered the
			// product.
			get { return true; }
		}

		public bool hasReceipt
		{
			get { return UnityPurchasing.IsOwned(definition.id); }
		}

		public string receipt
		{
			get { return UnityPurchasing.ReceiptOf(definition.id); }
		}

		public string transactionID
		{
			get { return hasReceipt ? "standin-" + definition.id : null; }
		}
	}

	public class ProductCollection
	{
		private readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all
		{
			get { return products; }
		}

		public Product WithID(string id)
		{
			for (int i = 0; i < products.Length; i++)
			{
				if (products[i].definition.id == id)
				{
					return products[i];
				}
			}
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules passed in are ignored here, where the real builder keeps them to choose
			// the store it talks to.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeSpecificId = id;
			if (storeIDs != null)
			{
				foreach (KeyValuePair<string, string> pair in storeIDs)
				{
					// Only the Google Play id is ever taken here, whatever the running store,
					// where the real builder uses the id given for the active store.
					if (pair.Key == GooglePlay.Name)
					{
						storeSpecificId = pair.Value;
					}
				}
			}
			for (int i = 0; i < definitions.Count; i++)
			{
				if (definitions[i].id == id)
				{
					return this;
				}
			}
			definitions.Add(new ProductDefinition(id, storeSpecificId, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		private static readonly Dictionary<string, string> ownedReceipts = new Dictionary<string, string>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.definitions.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Product[] products = new Product[builder.definitions.Count];
			for (int i = 0; i < products.Length; i++)
			{
				products[i] = new Product(builder.definitions[i]);
			}
			StoreController controller = new StoreController(listener, new ProductCollection(products));
			// OnInitialized is called before Initialize returns here, while the real
			// UnityPurchasing.Initialize reports back later, once the store has answered.
			listener.OnInitialized(controller, controller);
		}

		// Stand-in only: a test marks a product as owned, with the receipt the store would hand
		// over; from then on its hasReceipt is true and a purchase of it goes through.
		public static void SimulateOwnedProduct(string productId, string receipt)
		{
			ownedReceipts[productId] = receipt;
		}

		// Stand-in only: a test clears every product it marked owned.
		public static void ClearSimulatedProducts()
		{
			ownedReceipts.Clear();
		}

		internal static bool IsOwned(string productId)
		{
			return productId != null && ownedReceipts.ContainsKey(productId);
		}

		internal static string ReceiptOf(string productId)
		{
			string receipt;
			if (productId != null && ownedReceipts.TryGetValue(productId, out receipt))
			{
				return receipt;
			}
			return null;
		}

		private class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener listener;
			private readonly ProductCollection productCollection;

			public StoreController(IStoreListener listener, ProductCollection productCollection)
			{
				this.listener = listener;
				this.productCollection = productCollection;
			}

			public ProductCollection products
			{
				get { return productCollection; }
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null)
				{
					return;
				}
				if (productCollection.WithID(product.definition.id) == null)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				}
				else if (IsOwned(product.definition.id))
				{
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				if (this is T)
				{
					return (T)(object)this;
				}
				return default(T);
			}
		}
	}
}
