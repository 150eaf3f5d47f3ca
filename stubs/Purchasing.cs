// Stand-in for Unity IAP (UnityEngine.Purchasing): initialisation succeeds at once and lists the added products
// with a price text; every purchase fails as unpaid unless a test sets StandInStore.TestPays.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
		UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public enum InitializationFailureReason { }

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason reason);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class IDs : IEnumerable
	{
		private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) ids[store] = id;
		}

		public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		/// <summary>
		/// The product type and the store IDs are dropped here; Unity IAP uses them to find the
		/// product in each store.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			definitions.Add(new ProductDefinition(id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id) { this.id = id; }
		public string id { get; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
		public string localizedPriceString { get; }
	}

	public class Product
	{
		public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
	}

	public class ProductCollection
	{
		public ProductCollection(Product[] all) { this.all = all; }
		public Product[] all { get; }
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore store = new StandInStore(listener, builder.definitions);
			// This answers at once, before Initialize returns, unlike Unity IAP, which answers
			// later once the store replies and may call OnInitializeFailed instead.
			listener.OnInitialized(store, store);
		}
	}

	public class StandInStore : IStoreController, IExtensionProvider
	{
		public static bool TestPays;

		private static readonly string[] prices = { "$0.99", "$1.99", "$4.99" };
		private readonly IStoreListener listener;

		internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			Product[] all = new Product[definitions.Count];
			for (int i = 0; i < all.Length; i++)
				all[i] = new Product(definitions[i], new ProductMetadata(prices[System.Math.Min(i, prices.Length - 1)]));
			products = new ProductCollection(all);
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(string productId)
		{
			Product product = System.Array.Find(products.all, p => p.definition.id == productId);
			if (product == null) listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
			else if (TestPays) listener.ProcessPurchase(new PurchaseEventArgs(product));
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
