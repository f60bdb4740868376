// Stand-in for the Unity IAP product types (UnityEngine.Purchasing Product, ProductDefinition,
// ProductMetadata, ProductCollection, PurchaseEventArgs): what the store holds of each product.
// The stand-in's store has no price data: the metadata price is 0 and no currency is named.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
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
		public decimal localizedPrice { get; internal set; }

		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase { get; internal set; }

		/// <summary>The receipt of the last purchase (null before one).</summary>
		public string receipt { get; internal set; }

		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		private readonly Product[] m_products;

		internal ProductCollection(IEnumerable<Product> products)
		{
			m_products = new List<Product>(products).ToArray();
		}

		public Product WithID(string id)
		{
			foreach (Product product in m_products)
				if (product.definition.id == id)
					return product;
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
}
