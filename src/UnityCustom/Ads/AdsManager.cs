/*
 * Chooses which configured ad provider serves the next rewarded video and hands the request to it.
 * Init starts each provider and sets m_chosenVideoAdAdvertizer to -1. IsVideoAdAvailable then
 * picks a provider, either the least used one or by scanning from a random start, and caches its
 * index. TryDisplayVideoAd reuses that index to show the ad and resets it, so the next request
 * chooses again. Providers call OnVideoAdStarted when an ad begins, and that call fans out to
 * every listener registered with AddOnVideoStartedListener.
 */
using System;
using UnityEngine;

namespace UnityCustom.Ads
{
    public class AdsManager : Singleton<AdsManager>
    {
        /// <summary>
        /// OnEnable, OnDisable and Init all loop over this array without a null check, so it must
        /// be assigned in the inspector; OnDestroy clears it.
        /// </summary>
        [SerializeField] private AdsPluginSettings[] m_adPluginsSettings;
        /// <summary>
        /// When true, providers are ranked by how many videos they have shown; when false, they are
        /// scanned from a random starting index.
        /// </summary>
        [SerializeField] private bool m_useVideoAdvertizersEvenly = true;

        /// <summary>
        /// Index into m_adPluginsSettings, or -1 when no provider is chosen yet; IsVideoAdAvailable
        /// sets it and each display resets it.
        /// </summary>
        [NonSerialized] private int m_chosenVideoAdAdvertizer;
        [NonSerialized] private Action m_onVideoStartListener;
        
        #region UNITY CALLBACKS
        private void OnDestroy()
        {
            if (m_adPluginsSettings != null)
            {
                Array.Clear(m_adPluginsSettings, 0, m_adPluginsSettings.Length);
                m_adPluginsSettings = null;
            }

            StopAllCoroutines();
        }

        private void OnEnable()
        {
            for (int i = m_adPluginsSettings.Length - 1; i > -1; i--)
            {
                m_adPluginsSettings[i].OnEnable();
            }
        }

        private void OnDisable()
        {
            for (int i = m_adPluginsSettings.Length - 1; i > -1; i--)
            {
                m_adPluginsSettings[i].OnDisable();
            }
        }
        #endregion

        #region SINGLETON class inheritance
        private void Awake()
        {
            // Only the first instance to wake is stored in s_instance; later instances leave it
            // unchanged.
            if(s_instance == null)
            {
                s_instance = this;
            }
        }
        #endregion

        #region INIT
        public void Init()
        {
            for (int i = m_adPluginsSettings.Length - 1; i > -1; i--)
            {
                m_adPluginsSettings[i].Init(this);
            }

            m_chosenVideoAdAdvertizer = -1;
        }
        #endregion

        private int ChooseVideoAdAdvertizer()
        {
            // With a single provider, index 0 is returned even if that provider is not flagged for
            // video ads.
            if(m_adPluginsSettings.Length == 1)
            {
                // No need to compare
                return 0;
            }

            if(m_useVideoAdvertizersEvenly)
            {
                // Even rotation
                int chosenVideoAdvertizer = -1;
                // The scan runs from the last index down. A provider replaces the current pick
                // when it has shown fewer videos, or the same number with a higher priority.
                // Example: counts [2,1,1] with priorities [0,3,5] pick index 2 first at count 1;
                // index 1 ties at 1 but has the lower priority, and index 0 has count 2, so 2 is
                // kept.
                int minTimesUsed = int.MaxValue;
                for (int i = m_adPluginsSettings.Length - 1; i > -1; i--)
                {
                    if (!m_adPluginsSettings[i].UseForVideoAds())
                    {
                        continue;
                    }

                    if(m_adPluginsSettings[i].VideoAdsShownCnt < minTimesUsed)
                    {
                        chosenVideoAdvertizer = i;
                        minTimesUsed = m_adPluginsSettings[i].VideoAdsShownCnt;
                    }
                    else if(chosenVideoAdvertizer > -1 && m_adPluginsSettings[i].VideoAdsShownCnt == minTimesUsed 
                            && m_adPluginsSettings[i].GetVideoAdPriority() > m_adPluginsSettings[chosenVideoAdvertizer].GetVideoAdPriority())
                    {
                        chosenVideoAdvertizer = i;
                        minTimesUsed = m_adPluginsSettings[i].VideoAdsShownCnt;
                    }
                }

                // Stays -1 when no provider is flagged for video ads.
                return chosenVideoAdvertizer;
            }
            else
            {
                // Rotation from a random starting advertizer
                int nbAdPlugins = m_adPluginsSettings.Length;
                // i runs from startingIdx+n-1 down to startingIdx, so the modulo visits every
                // index once, wrapping around. Example with 3 providers and startingIdx 1: i takes
                // 3, 2, 1, giving indices 0, 2, 1.
                int startingIdx = UnityEngine.Random.Range(0, nbAdPlugins);

                for (int i = nbAdPlugins - 1 + startingIdx; i > - 1 + startingIdx; i--)
                {
                    if (!m_adPluginsSettings[i % nbAdPlugins].UseForVideoAds())
                    {
                        continue;
                    }

                    return i % nbAdPlugins;
                }
            }

            // Reached only when the random scan finds no provider flagged for video ads.
            return -1;
        }

        #region REQUEST AD
        public bool TryDisplayVideoAd(OnVideoEndDelegate onVideoEndDelegate)
        {
            // IsVideoAdAvailable may move the cached index to another provider that has an ad
            // ready, so the show goes to whichever provider it settled on.
            if (IsVideoAdAvailable())
            {
                bool shown = m_adPluginsSettings[m_chosenVideoAdAdvertizer].TryShowVideoAd(onVideoEndDelegate);
                // Clearing the index makes the next request run the choice again instead of
                // reusing this provider.
                m_chosenVideoAdAdvertizer = -1;
                return shown;
            }

            // When no ad is ready, the callback gets FAILED at once, before false is returned.
            onVideoEndDelegate(AdShowResult.FAILED);

            return false;
        }

        public bool TryDisplayBannerAd(int adIdx = 0)
        {
            return false;
        }
        #endregion

        #region AD AVAILABILITY
        public bool IsVideoAdAvailable(bool fetchVideo = false)
        {
            if(m_chosenVideoAdAdvertizer < 0)
            {
                m_chosenVideoAdAdvertizer = ChooseVideoAdAdvertizer();
            }

            if (m_chosenVideoAdAdvertizer < 0)
            {
                return false;
            }

            // Starting at the chosen provider, j walks n positions and j % i wraps around, so each
            // provider is asked once and the first with an ad ready becomes the chosen one. This
            // fallback asks zone 0 and does not look at UseForVideoAds. Example with 3 providers
            // and index 2 chosen: it asks 2, then 0, then 1.
            for (int i = m_adPluginsSettings.Length, j = m_chosenVideoAdAdvertizer; j < i + m_chosenVideoAdAdvertizer; j++)
            {
                if (m_adPluginsSettings[j % i].IsVideoAdAvailable(0))
                {
                    if(fetchVideo)
                    {
                        // Once a video ad has been requested, we pre-request the next one if video ad is available
                        m_adPluginsSettings[j % i].FetchVideoAd();
                    }

                    m_chosenVideoAdAdvertizer = j % i;
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region LISTENERS
        public void AddOnVideoStartedListener(Action onVideoAdStart)
        {
            // Delegates are combined, so adding the same handler twice makes it run twice per ad
            // start.
            m_onVideoStartListener += onVideoAdStart;
        }

        public void OnVideoAdStarted()
        {
            // Providers call this when an ad begins; HeyzapAdsSettings keeps it as its start
            // callback.
            if (m_onVideoStartListener != null)
            {
                m_onVideoStartListener();
            }
        }
        #endregion
    }
}
