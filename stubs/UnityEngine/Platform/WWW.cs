// Stand-in for UnityEngine.WWW (the engine's download helper): no network. A bundle asked for by
// LoadFromCacheOrDownload is made at once from its file name, as a view on the Resources
// stand-in (see AssetBundle).
using System.IO;

namespace UnityEngine
{
	public partial class WWW : CustomYieldInstruction
	{
		private readonly AssetBundle m_assetBundle;

		private WWW(AssetBundle bundle)
		{
			m_assetBundle = bundle;
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
		{
			string file = Path.GetFileNameWithoutExtension((url ?? "").Replace('\\', '/'));
			return new WWW(new AssetBundle(file));
		}

		public AssetBundle assetBundle { get { return m_assetBundle; } }

		/// <summary>Null: a bundle made from the Resources stand-in does not fail to load.</summary>
		public string error { get { return null; } }

		public void Dispose() { }

		public override bool keepWaiting { get { return false; } }
	}
}
