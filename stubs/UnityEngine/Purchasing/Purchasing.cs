// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initializes on a later frame with the
// products the game configures (priced 0.99, 1.99, 2.99 ... in the order they were added, unless a
// test set a price with StoreStandIn.SetPrice); a purchase answers unpaid
// (OnPurchaseFailed, PaymentDeclined) on a later frame unless a test called StoreStandIn.PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider { }

	public interface IPurchasingModule { }

	public class ProductDefinition
	{
		/// <summary>
		/// storeSpecificId is always the same as id here, whereas Unity IAP lets a product carry a
		/// different id for each store.
		/// </summary>
		internal ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }

		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(decimal price, string isoCurrencyCode)
		{
			localizedPrice = price;
			this.isoCurrencyCode = isoCurrencyCode;
			// The price string is always "$" plus two decimals, whatever isoCurrencyCode says,
			// whereas Unity IAP takes a localized string from the store.
			localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
		}

		public string localizedPriceString { get; }
		public decimal localizedPrice { get; }
		public string isoCurrencyCode { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// This is fixed to true in the stub, whereas Unity IAP gives false for a product the store
		/// did not return.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		readonly Product[] products;

		internal ProductCollection(Product[] products) { this.products = products; }

		public Product[] all { get { return products; } }
		public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = builder.products.Select((d, i) => new Product(d, new ProductMetadata(StoreStandIn.PriceOf(d.id, i), StoreStandIn.IsoCurrencyCode))).ToArray();
			var store = new StoreController(listener, new ProductCollection(products));
			Later.Run(0f, () =>
			{
				if (products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				else listener.OnInitialized(store, store);
			});
		}
	}

	/// <summary>The stand-in store's prices and its test switch. Only test code calls
	/// PayNextPurchase; the game and the host never do.</summary>
	public static class StoreStandIn
	{
		static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
		static bool payNext;

		static StoreStandIn()
		{
			Player.Resetting += () => { prices.Clear(); payNext = false; IsoCurrencyCode = "USD"; };
		}

		public static string IsoCurrencyCode { get; set; } = "USD";

		/// <summary>Sets a product's price for stores initialized afterwards.</summary>
		public static void SetPrice(string productId, decimal price) { prices[productId] = price; }

		/// <summary>The next purchase started is paid and reaches ProcessPurchase.</summary>
		public static void PayNextPurchase() { payNext = true; }

		// A set price, else 0.99 more for each product configured before this one.
		internal static decimal PriceOf(string id, int position)
		{
			decimal price;
			return prices.TryGetValue(id, out price) ? price : 0.99m + position;
		}

		internal static bool TakePayment()
		{
			bool paid = payNext;
			payNext = false;
			return paid;
		}
	}

	class StoreController : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;

		public StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		public ProductCollection products { get; }

		public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

		public void InitiatePurchase(Product product)
		{
			if (product == null) return;
			bool paid = StoreStandIn.TakePayment();
			Later.Run(0f, () =>
			{
				if (!paid) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				else listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}
	}
}
