// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP's entry point) and its store: no
// store is reached and nothing is ever paid. Initialization succeeds at once with the declared
// products; a purchase is handed to the game's ProcessPurchase at once with the receipt of an
// unpaid purchase (a Google Play shaped receipt whose signature is empty), which no receipt
// validation accepts. The purchases asked for are kept in Purchases for a test to read.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		/// <summary>Store product ids of the purchases asked for, in order.</summary>
		public static readonly List<string> Purchases = new List<string>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.m_products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			List<Product> products = new List<Product>();
			foreach (ProductDefinition definition in builder.m_products)
				products.Add(new Product(definition));
			listener.OnInitialized(new LocalStoreController(listener, new ProductCollection(products)), new LocalExtensionProvider());
		}

		private class LocalExtensionProvider : IExtensionProvider
		{
		}

		private class LocalStoreController : IStoreController
		{
			private readonly IStoreListener m_listener;
			private readonly ProductCollection m_products;
			private int m_nextTransaction = 1;

			public LocalStoreController(IStoreListener listener, ProductCollection products)
			{
				m_listener = listener;
				m_products = products;
			}

			public ProductCollection products { get { return m_products; } }

			public void InitiatePurchase(Product product)
			{
				if (product == null || !product.availableToPurchase || m_products.WithID(product.definition.id) != product)
				{
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				Purchases.Add(product.definition.storeSpecificId);
				string transaction = "LOCAL." + m_nextTransaction++;
				string purchaseData = JsonConvert.SerializeObject(new Dictionary<string, object>
				{
					{ "orderId", transaction },
					{ "productId", product.definition.storeSpecificId },
					{ "purchaseState", 0 },
					{ "purchaseToken", "" }
				});
				string payload = JsonConvert.SerializeObject(new Dictionary<string, object> { { "json", purchaseData }, { "signature", "" } });
				product.transactionID = transaction;
				product.receipt = JsonConvert.SerializeObject(new Dictionary<string, object>
				{
					{ "Store", GooglePlay.Name },
					{ "TransactionID", transaction },
					{ "Payload", payload }
				});
				m_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public void ConfirmPendingPurchase(Product product)
			{
			}
		}
	}
}
