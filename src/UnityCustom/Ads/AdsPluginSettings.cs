/*
 * An abstract ScriptableObject base for one ad provider, with per-platform settings edited as
 * assets. Subclasses implement the availability checks, showing and the Unity enable callbacks,
 * and they keep the caller's result callback in m_lastVideoFinishedDelegate. AdsManager calls Init
 * once, reads UseForVideoAds, GetVideoAdPriority and VideoAdsShownCnt to pick a provider, and then
 * calls TryShowVideoAd.
 */
using System;
using UnityEngine;


namespace UnityCustom.Ads
{
    public abstract class AdsPluginSettings : ScriptableObject
    {
        [Serializable]
        public struct PlatformSettings
        {
            public bool m_usePlugin;
            public string m_appId;
            public bool m_useForVideoAds;
            /// <summary>
            /// In AdsManager's even rotation, the higher value wins when two providers have shown
            /// the same number of videos.
            /// </summary>
            [Tooltip("Plus c'est haut, plus c'est prioritaire")]
            public int m_videoAdPriority;
            public string[] m_adZonesIds;

            public bool m_useForBannerAds;
        }

        #region PUBLIC VARIABLES
        [Header("Android")]
        public PlatformSettings m_androidSettings;

        [Header("iOS")]
        public PlatformSettings m_iosSettings;

        [Header("Windows phone")]
        public PlatformSettings m_wpSettings;
        #endregion

        #region PRIVATE VARIABLES
        [NonSerialized] protected bool m_isSupported;
        /// <summary>
        /// Set to zero by Init and raised only through OnVideoAdShown.
        /// </summary>
        [NonSerialized] protected int m_videoAdsShown;// Not a static, each platform has its own ad (+ there is no protection in multi threads)
        #endregion

        #region PROTECTED VARIABLES
        protected OnVideoEndDelegate m_lastVideoFinishedDelegate;
        #endregion

        #region REQUEST AD
        public abstract bool IsVideoAdAvailable(int adZoneIdx = 0);
        public abstract bool TryShowVideoAd(OnVideoEndDelegate videoEndDelegate, int adZoneIdx = 0);
        #endregion

        #region UNITY CALLBACKS
        //Called when a script is loaded. If all script objects were destroyed(for example changing level) the object will be loaded again.
        public abstract void OnEnable();
        // Called by the Unity Engine when the file is reloaded or destroyed.
        public abstract void OnDisable();
        #endregion

        #region INIT
        /// <summary>
        /// Subclasses that override Init call this so the shown counter starts at zero.
        /// </summary>
        public virtual void Init(AdsManager adsManager)
        {
            m_videoAdsShown = 0;
        }
        #endregion

        #region BASE FETCHES
        public virtual void FetchVideoAd() { }
        #endregion

        public virtual void CheckAdRequestValidity() { }

        #region GETTERS AND SETTERS
        public bool IsSupported
        {
            get { return m_isSupported; }
        }

        /// <summary>
        /// These getters read the settings of the platform being built.
        /// </summary>
        public bool UsePlugin()
        {
            return GetCurrentPlatformSettings().m_usePlugin;
        }

        private PlatformSettings GetCurrentPlatformSettings()
        {
#if UNITY_IOS || UNITY_IPHONE
            return m_iosSettings;
#elif UNITY_WP8 || UNITY_WP_8_1
            return m_wpSettings;
#else
            return m_androidSettings;
#endif
        }

        public bool UseForVideoAds()
        {
            return GetCurrentPlatformSettings().m_useForVideoAds;
        }

        public int GetVideoAdPriority()
        {
            return GetCurrentPlatformSettings().m_videoAdPriority;
        }

        // NON THREAD SAFE
        protected void OnVideoAdShown()
        {
            // Each call adds one to the count that AdsManager's even rotation compares.
            m_videoAdsShown++;
        }

        public int VideoAdsShownCnt
        {
            get { return m_videoAdsShown; }
        }
        #endregion
    }
}
