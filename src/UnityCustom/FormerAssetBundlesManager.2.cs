using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace UnityCustom
{
    public class FormerAssetBundlesManager : Singleton<FormerAssetBundlesManager>
    {
        [System.Serializable]
        public class AssetBundleInfo
        {
            public string assetBundleName;
            [System.NonSerialized]
            public AssetBundle loadedAssetBundle;
            [System.NonSerialized]
            public bool isLoading;
            public string lastHash;
            public bool loadAtStart = true;

            public AssetBundleInfo(string assetBundleName, string hash)
            {
                this.assetBundleName = assetBundleName;

                lastHash = hash;
                loadAtStart = true;
            }
            public void LoadAssetBundle()
            {
                if (isLoading) { return; }

                isLoading = true;
            }
        }


        [SerializeField]
        private string m_assetBundlesPath = "Assets/StreamingAssets/";
        [SerializeField]
        private string m_androidSubdirectory = "Android/";


        [SerializeField]
        private AssetBundleInfo[] m_assetBundles;
        private Dictionary<string, int> m_assetBundleNamesToIdx;

        private bool m_isInitialized;

        private string m_bundlesPath;

        private bool m_areBundlesLoaded;


        private void OnDestroy()
        {
            if (m_assetBundles != null)
            {
                for (int i = m_assetBundles.Length - 1; i > -1; i--)
                {
                    if (m_assetBundles[i].loadedAssetBundle != null)
                    {
                        m_assetBundles[i].loadedAssetBundle.Unload(true);
                    }

                    m_assetBundles[i] = null;
                }

                m_assetBundles = null;
            }

            if (m_assetBundleNamesToIdx != null)
            {
                m_assetBundleNamesToIdx.Clear();
                m_assetBundleNamesToIdx = null;
            }
        }


        public IEnumerator Init()
        {
            if (m_isInitialized)
            {
                yield break;
            }

            if (s_instance == null)
            {
                s_instance = this;
            }

            m_bundlesPath = m_assetBundlesPath.Remove(0, "Assets/StreamingAssets/".Length) + m_androidSubdirectory;

            m_isInitialized = true;

            m_assetBundleNamesToIdx = new Dictionary<string, int>();

            for (int i = m_assetBundles.Length - 1; i > -1; i--)
            {
                m_assetBundleNamesToIdx.Add(m_assetBundles[i].assetBundleName, i);

                if (m_assetBundles[i].loadAtStart)
                {
                    yield return StartCoroutine(LoadAssetBundle(i));
                }
            }

            m_areBundlesLoaded = true;
        }


        public void LoadAssetBundle(string assetBundleName)
        {
            StartCoroutine(LoadAssetBundle(m_assetBundleNamesToIdx[assetBundleName]));
        }

        public AssetBundle GetAssetBundle(string assetBundleName)
        {
            int assetBundleIdx = m_assetBundleNamesToIdx[assetBundleName];

            if (m_assetBundles[assetBundleIdx].loadedAssetBundle == null)
            {
                StartCoroutine(LoadAssetBundle(assetBundleIdx));

                return null;
            }

            return m_assetBundles[assetBundleIdx].loadedAssetBundle;
        }


        private IEnumerator LoadAssetBundle(int assetBundleIdx)
        {
            if (m_assetBundles[assetBundleIdx].isLoading)
            {
                yield break;
            }
            m_assetBundles[assetBundleIdx].isLoading = true;
            string url =
#if UNITY_ANDROID
            "jar:file://" + Application.dataPath + "!/assets/" + m_bundlesPath + m_assetBundles[assetBundleIdx].assetBundleName + ".unity3d";
#else
            (Application.isEditor ? m_assetBundlesPath : Application.dataPath + "/StreamingAssets/")
            + m_bundlesPath + m_assetBundles[assetBundleIdx].assetBundleName + ".unity3d";
#endif

            WWW www = WWW.LoadFromCacheOrDownload(url, Hash128.Parse(m_assetBundles[assetBundleIdx].lastHash));

            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Failed to load asset bundle " + m_assetBundles[assetBundleIdx].assetBundleName + ": " + www.error);
            }
            else
            {
                m_assetBundles[assetBundleIdx].loadedAssetBundle = www.assetBundle;
            }
            www.Dispose();
            m_assetBundles[assetBundleIdx].isLoading = false;
        }


        public bool AreStartBundlesLoaded()
        {
            return m_areBundlesLoaded;
        }
        public int GetAssetBundlesCnt()
        {
            return m_assetBundles.Length;
        }
    }
}
