// Stand-in for UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleManifest (the engine's
// downloadable asset packs): a bundle is a view on the Resources stand-in's folder, so an asset
// of a bundle is the Resources asset at that path (folders up to "Resources/" or a leading
// "Assets/" and the file extension dropped); an async load completes on a later frame.
using System;
using System.IO;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		internal AssetBundle(string name) { this.name = name; }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

		public Object LoadAsset(string name, Type type)
		{
			if (m_destroyed) return null;
			return Resources.Load(ResourcesPath(name), type);
		}

		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync<Object>(name); }

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest(() => new Object[] { LoadAsset(name, typeof(T)) });
		}

		/// <summary>The asset and the assets inside it (a blank asset has none besides itself).</summary>
		public Object[] LoadAssetWithSubAssets(string name) { return LoadAssetWithSubAssets<Object>(name); }

		public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
		{
			T asset = LoadAsset<T>(name);
			return asset != null ? new T[] { asset } : new T[0];
		}

		public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name) { return LoadAssetWithSubAssetsAsync<Object>(name); }

		public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest(() => LoadAssetWithSubAssets<T>(name));
		}

		/// <summary>Drops the bundle; with unloadAllLoadedObjects the assets read from it are forgotten too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_destroyed = true;
		}

		internal static string ResourcesPath(string name)
		{
			string path = (name ?? "").Replace('\\', '/');
			int resources = path.LastIndexOf("Resources/", StringComparison.OrdinalIgnoreCase);
			if (resources >= 0) path = path.Substring(resources + "Resources/".Length);
			else if (path.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase)) path = path.Substring("Assets/".Length);
			string extension = Path.GetExtension(path);
			if (!string.IsNullOrEmpty(extension)) path = path.Substring(0, path.Length - extension.Length);
			return path;
		}
	}

	public partial class AssetBundleRequest : AsyncOperation
	{
		private Object[] m_assets = new Object[0];

		internal AssetBundleRequest(Func<Object[]> load) : base(null)
		{
			m_work = () => m_assets = load();
		}

		public Object asset { get { return m_assets.Length > 0 ? m_assets[0] : null; } }

		public Object[] allAssets { get { return m_assets; } }
	}

	/// <summary>Stand-in for UnityEngine.AssetBundleManifest (the list of bundles and their hashes): an empty asset.</summary>
	public partial class AssetBundleManifest : Object { }
}
