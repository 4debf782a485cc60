// Stand-in for the Unity IAP billing service (UnityEngine.Purchasing, not available here), written from the game's calls: it initialises with the game's products and answers every purchase as unpaid; only a test's own call of FakeStore.CompletePurchaseForTest delivers a paid purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable,
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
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
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		/// <summary>
		/// The module is ignored and each call gives a new empty builder; Unity IAP configures its
		/// stores from the module.
		/// </summary>
		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product WithID(string id)
		{
			return Array.Find(all, p => p.definition.id == id);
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

	public static class UnityPurchasing
	{
		/// <summary>
		/// The listener is answered before Initialize returns; Unity IAP answers later, once the
		/// store has fetched its products.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.definitions.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			FakeStore store = new FakeStore(listener, builder.definitions.ConvertAll(d => new Product(d)).ToArray());
			FakeStore.current = store;
			listener.OnInitialized(store, store);
		}
	}

	public class FakeStore : IStoreController, IExtensionProvider
	{
		internal static FakeStore current;

		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal FakeStore(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
		}

		public void InitiatePurchase(Product product)
		{
			Debug.Log(string.Format("FakeStore: no billing here, the payment for '{0}' did not go through", product.definition.id));
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		/// <summary>
		/// Gives default, which is null for interface types such as IAppleExtensions, so calling
		/// RestoreTransactions on it throws NullReferenceException; Unity IAP gives the store's own
		/// extension object.
		/// </summary>
		public T GetExtension<T>() where T : IStoreExtension
		{
			return default(T);
		}

		// For tests only (the game never calls it): delivers a paid purchase of that product to the store listener.
		public static bool CompletePurchaseForTest(string productId)
		{
			Product product = current == null ? null : current.products.WithID(productId);
			if (product == null)
				return false;

			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = string.Format("{{\"Store\":\"FakeStore\",\"TransactionID\":\"{0}\",\"Payload\":\"\"}}", product.transactionID);
			current.listener.ProcessPurchase(new PurchaseEventArgs(product));
			return true;
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	/// <summary>
	/// Holds only the purchase token; Unity IAP's Google Play receipt also carries product,
	/// transaction and package ids, time and state.
	/// </summary>
	public class GooglePlayReceipt
	{
		public string purchaseToken { get; private set; }

		public GooglePlayReceipt(string purchaseToken)
		{
			this.purchaseToken = purchaseToken;
		}
	}
}
