using System;
using UnityEngine;
using UnityCustom.Saves;

namespace UnityCustom.Quality
{
    /// <summary>
    /// Quality manager behavior
    /// </summary>
    public class QualityManager : Singleton<QualityManager>
    {
        #region inner types

        public delegate void OnQualityChangedDelegate(int newQuality);
        public delegate void OnVariantChangedDelegate(string variantName);

        #endregion inner types

        #region events

        public static event OnQualityChangedDelegate OnQualityChangedEvent;
        public static event OnVariantChangedDelegate OnVariantChangedEvent;

        #endregion events

        #region attributes

        /// <summary>
        /// The different quality configs (ordered by decreasing quality)
        /// </summary>
        [SerializeField]
        protected QualityConfig[] m_qualityConfigs;

        /// <summary>
        /// Tells what is the actual quality level
        /// </summary>
        [NonSerialized]
        protected int m_currentQualityId;

        /// <summary>
        /// Screen resolution
        /// </summary>
        [NonSerialized]
        protected Resolution m_defaultResolution;

        [NonSerialized]
        private bool m_wasInit = false;

        #endregion attributes

        #region methods

        /// <summary>
        /// Empties the serialized config array before dropping it, so this singleton no longer
        /// references any config after destruction.
        /// </summary>
        private void OnDestroy()
        {
            if (m_qualityConfigs != null)
            {
                Array.Clear(m_qualityConfigs, 0, m_qualityConfigs.Length);
                m_qualityConfigs = null;
            }
        }

        /// <summary>
        /// Runs only once. Captures the native resolution, reads the saved quality, maps each
        /// config to a Unity quality level, then applies that quality without raising the quality
        /// event.
        /// </summary>
        public void Init()
        {
            if (m_wasInit)
            {
                return;
            }

            // Set before any work, so a call made while this method is still running returns at
            // once.
            m_wasInit = true;

            // Read before any resolution change, so every later reduction or cap is measured from
            // the native size and never from a size already reduced.
            m_defaultResolution = Screen.currentResolution;

            GetCurrentQuality();

            string[] unityQualityNames = QualitySettings.names;

            // init the unity idx
            for (int i = unityQualityNames.Length - 1; i > -1; --i)
            {
                for (int j = m_qualityConfigs.Length - 1; j > -1; --j)
                {
                    if (m_qualityConfigs[j].UnityQualitySettingsName == unityQualityNames[i])
                    {
                        m_qualityConfigs[j].QualitySettingsIdx = i;
                        break;
                    }
                }
            }

            // onInit is true here, so the quality listeners are not told about the startup value.
            // Variant listeners are still called.
            ChangeQuality(m_currentQualityId, true);
        }

        /// <summary>
        /// Retrieve the quality config of the given config id
        /// </summary>
        /// <param name="qualityConfigId"></param>
        /// <returns></returns>
        private QualityConfig GetConfigById(int qualityConfigId)
        {
            for (int i = m_qualityConfigs.Length - 1; i > -1; --i)
            {
                if (m_qualityConfigs[i].QualityId == qualityConfigId)
                {
                    return m_qualityConfigs[i];
                }
            }

            // Returned when no config has this id.
            return null;
        }

        /// <summary>
        /// Set and returns the highest quality level for the player's config (depending on system specification)
        /// </summary>
        /// <returns></returns>
        public int GetCurrentQuality()
        {
            // Stores the saved value as the current id and does not apply it. ChangeQuality is
            // what applies it.
            m_currentQualityId = Singleton<IGameSavesManager>.Instance.GetCurrentQuality();

            return m_currentQualityId;
        }

        /// <summary>
        /// Change the current quality level <i>(if new quality level is different from previous one)</i>, implying also changes related
        /// to current quality level
        /// <para>Only explicitely ask to forceChange in cheat mode</para>
        /// </summary>
        /// <param name="newQuality"></param>
        /// <param name="forceChange"></param>
        /// <param name="applyExpensiveChanges"></param>
        public void SetCurrentQuality(int newQuality, bool applyExpensiveChanges = false, bool forceChange = false)
        {
            // Does nothing when the level is unchanged, unless forceChange is set.
            if (m_currentQualityId != newQuality || forceChange)
            {
                ChangeQuality(newQuality, false, applyExpensiveChanges);
            }
        }

        /// <summary>
        /// sets the actual quality level along with other quality changes
        /// </summary>
        /// <param name="newQuality"></param>
        /// <param name="onInit"></param>
        /// <param name="applyExpensiveChanges"></param>
        private void ChangeQuality(int newQuality, bool onInit = false, bool applyExpensiveChanges = false)
        {
            m_currentQualityId = newQuality;

            QualityConfig currentQualityConfig = GetCurrentQualityConfig();

            ChangeQuality(currentQualityConfig, onInit, applyExpensiveChanges);

            // Variants are broadcast after the Unity level and resolution are applied, so variant
            // listeners already see the new settings.
            ChangeVariants(currentQualityConfig.UsedVariants);
        }

        /// <summary>
        /// sets the actual quality level along with other quality changes
        /// </summary>
        /// <param name="currentQualityConfig"></param>
        /// <param name="onInit"></param>
        /// <param name="applyExpensiveChanges"></param>
        private void ChangeQuality(QualityConfig currentQualityConfig, bool onInit = false, bool applyExpensiveChanges = false)
        {
            QualitySettings.SetQualityLevel(currentQualityConfig.QualitySettingsIdx, applyExpensiveChanges);

            TryChangeResolution(currentQualityConfig);

            // The event carries the id stored in m_currentQualityId, not the config's index.
            if (!onInit && OnQualityChangedEvent != null)
            {
                OnQualityChangedEvent(m_currentQualityId);
            }
        }

        /// <summary>
        /// Retrieve the quality config index/id pair regarding given quality level (from quality configs)
        /// </summary>
        /// <param name="qualityConfigId"></param>
        public int GetQualityIdx(int qualityConfigId)
        {
            for (int i = m_qualityConfigs.Length - 1; i > -1; --i)
            {
                if (m_qualityConfigs[i].QualityId == qualityConfigId)
                {
                    return i;
                }
            }

            // -1 means no config has this id.
            return -1;
        }

        /// <summary>
        /// Retrieve the quality config regarding the current quality level (from quality configs)
        /// </summary>
        protected QualityConfig GetCurrentQualityConfig()
        {
            return GetConfigById(m_currentQualityId);
        }

        /// <summary>
        /// Changes the resolution of the current unity screen according to given quality config
        /// </summary>
        /// <param name="qualityConfig"></param>
        private void TryChangeResolution(QualityConfig qualityConfig)
        {
            TryChangeResolution(qualityConfig.MaxResolution, qualityConfig.ResolutionReductionPercent);
        }

        /// <summary>
        /// Changes the resolution of the current unity screen according to given params
        /// </summary>
        /// <param name="resolutionLimit"></param>
        /// <param name="resolutionReductionPercent"></param>
        private void TryChangeResolution(int resolutionLimit, int resolutionReductionPercent)
        {
            // Zero or a negative value turns off the percentage reduction or the height cap.
            bool doReduceResolution = resolutionReductionPercent > 0;
            bool doApplyResolutionLimit = resolutionLimit > 0;

            // only down size
            if (!doReduceResolution && doApplyResolutionLimit)
            {
                if (m_defaultResolution.height < resolutionLimit)
                {
                    return;
                }
            }

            Resolution currentResolution = Screen.currentResolution;

            if (doApplyResolutionLimit || doReduceResolution)
            {
                Resolution newResolution = m_defaultResolution;

                if (doReduceResolution)
                {
                    // The integer division happens before rounding. With 1920x1080 at 50%, the
                    // result is 960x540. At 33% the height is 1080*33/100 = 356, with the fraction
                    // dropped.
                    newResolution.width = Mathf.RoundToInt(m_defaultResolution.width * resolutionReductionPercent / 100);
                    newResolution.height = Mathf.RoundToInt(m_defaultResolution.height * resolutionReductionPercent / 100);
                }

                // The cap applies only when it is switched on and below the native height.
                if (doApplyResolutionLimit && m_defaultResolution.height > resolutionLimit)
                {
                    float screenRatio = (float)m_defaultResolution.width / (float)m_defaultResolution.height;

                    // The cap wins only when it is smaller than the reduced height. With
                    // 1920x1080, 50% and a cap of 720, the height stays at 540.
                    if (!doReduceResolution || resolutionLimit < newResolution.height)
                    {
                        // recalculate width according to custom height and manual ratio
                        newResolution.width = Mathf.RoundToInt(resolutionLimit * screenRatio);
                        newResolution.height = resolutionLimit;
                    }
                }

                Screen.SetResolution(newResolution.width, newResolution.height, true);
            }
            else if (m_defaultResolution.height != currentResolution.height)
            {
                Screen.SetResolution(m_defaultResolution.width, m_defaultResolution.height, true);
            }
        }

        private void ChangeVariants(string[] variants)
        {
            if (OnVariantChangedEvent == null)
            {
                return;
            }

            // Listeners receive the variants from last to first.
            for (int i = variants.Length - 1; i > -1; --i)
            {
                OnVariantChangedEvent(variants[i]);
            }
        }

        #endregion methods

    }
}
