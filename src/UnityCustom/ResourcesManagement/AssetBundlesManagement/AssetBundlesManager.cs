/*
 * Singleton holding one static asset bundle manifest field, initially null.
 */
using UnityEngine;

namespace UnityCustom.ResourcesManagement.AssetBundlesManagement
{
    public class AssetBundlesManager : Singleton<AssetBundlesManager>
    {
        private static AssetBundleManifest m_assetBundleManifest = null;
    }
}
