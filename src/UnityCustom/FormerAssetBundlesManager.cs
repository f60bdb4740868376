/*
 * Loads configured asset bundles from the Android application package with Unity's
 * cache-or-download loader and keeps them by name. Init is a coroutine: it builds the
 * name-to-index map and walks the list from the end. For each bundle flagged loadAtStart, it waits
 * for the load to finish before moving on, then sets the flag read by AreStartBundlesLoaded.
 * GetAssetBundle returns a loaded bundle, or starts loading it and returns null, so callers poll
 * until the bundle appears. OnDestroy unloads every loaded bundle together with the objects loaded
 * from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom
{
    public class FormerAssetBundlesManager : Singleton<FormerAssetBundlesManager>
    {
        [SerializeField] private string m_assetBundlesPath = "Assets/StreamingAssets/";
        [SerializeField] private string m_androidSubdirectory = "Android/";

        [SerializeField] private AssetBundleInfo[] m_assetBundles;
        private Dictionary<string, int> m_assetBundleNamesToIdx;
        private bool m_isInitialized;
        private string m_bundlesPath;
        private bool m_areBundlesLoaded;

        [Serializable]
        public class AssetBundleInfo
        {
            public string assetBundleName;
            /// <summary>
            /// Filled by the loading coroutine when its request completes.
            /// </summary>
            [NonSerialized] public AssetBundle loadedAssetBundle;
            [NonSerialized] public bool isLoading;
            /// <summary>
            /// Parsed with Hash128.Parse and passed to the loader, which reuses a cached copy
            /// stored under the same hash.
            /// </summary>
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
                if (isLoading)
                {
                    return;
                }

                isLoading = true;
            }
        }

        #region UNITY CALLBACKS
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
        #endregion

        #region SINGLETON class inheritance
        public IEnumerator Init()
        {
            // A second call ends at once, so the starting bundles are loaded only once.
            if (m_isInitialized)
            {
                yield break;
            }

            if (s_instance == null)
            {
                s_instance = this;
            }

            // The fixed prefix length is removed, so m_assetBundlesPath must be at least that long
            // and is expected to begin with that prefix. Example: the default settings give "" +
            // "Android/" = "Android/".
            m_bundlesPath = m_assetBundlesPath.Remove(0, "Assets/StreamingAssets/".Length) + m_androidSubdirectory;
            m_isInitialized = true;
            m_assetBundleNamesToIdx = new Dictionary<string, int>();
            for (int i = m_assetBundles.Length - 1; i > -1; i--)
            {
                // A duplicate bundle name makes Dictionary.Add throw, which ends Init before the
                // loaded flag is set.
                m_assetBundleNamesToIdx.Add(m_assetBundles[i].assetBundleName, i);

                if (m_assetBundles[i].loadAtStart)
                {
                    // Waiting on each nested coroutine loads the starting bundles one after
                    // another.
                    yield return StartCoroutine(LoadAssetBundle(i));
                }
            }

            m_areBundlesLoaded = true;
        }
        #endregion

        public void LoadAssetBundle(string assetBundleName)
        {
            // Throws KeyNotFoundException for a name that is not in the configured list.
            StartCoroutine(LoadAssetBundle(m_assetBundleNamesToIdx[assetBundleName]));
        }

        public AssetBundle GetAssetBundle(string assetBundleName)
        {
            int idx = m_assetBundleNamesToIdx[assetBundleName];
            // A call made while the bundle is still null starts a load coroutine unless one is running.
            if(m_assetBundles[idx].loadedAssetBundle == null)
            {
                StartCoroutine(LoadAssetBundle(idx));
                return null;
            }

            return m_assetBundles[idx].loadedAssetBundle;
        }

        public bool AreStartBundlesLoaded()
        {
            return m_areBundlesLoaded;
        }

        public int GetAssetBundlesCnt()
        {
            return m_assetBundles.Length;
        }

        private IEnumerator LoadAssetBundle(int assetBundleIdx)
        {
            if (m_assetBundles[assetBundleIdx].isLoading)
            {
                yield break;
            }
            m_assetBundles[assetBundleIdx].isLoading = true;
            string url = "jar:file://" + Application.dataPath + "!/assets/" + m_bundlesPath + m_assetBundles[assetBundleIdx].assetBundleName + ".unity3d";
            // Start a download of the given URL
            WWW www = WWW.LoadFromCacheOrDownload(url, Hash128.Parse(m_assetBundles[assetBundleIdx].lastHash));
            // Wait for download to complete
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
    }
}
