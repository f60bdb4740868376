// Stand-in for the Unity IAP catalogue set-up (UnityEngine.Purchasing ConfigurationBuilder,
// StandardPurchasingModule, IDs, GooglePlay): the products the game declares, with their store ids.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		private static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

		private StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance() { return s_instance; }
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	/// <summary>A product's id in each store, by store name.</summary>
	public class IDs
	{
		private readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				m_ids[store] = id;
		}

		internal string GetId(string store)
		{
			string id;
			return m_ids.TryGetValue(store, out id) ? id : null;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		private ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = storeIDs != null ? storeIDs.GetId(GooglePlay.Name) : null;
			m_products.RemoveAll(p => p.id == id);
			m_products.Add(new ProductDefinition(id, string.IsNullOrEmpty(storeId) ? id : storeId, type));
			return this;
		}
	}
}
