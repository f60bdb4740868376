/*
 * Asset that lists the UI settings for championship events (background colour, title and
 * description ids, and whether to play an effect) and looks them up by a numeric settings id.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.ChampionshipEventsUi
{
    [CreateAssetMenu(fileName = "championshipEventsUiSettings", menuName = "LanvaNix/UI/Championship Events/Championship Events Ui Settings")]
    public class ChampionshipEventsUiSettings : ScriptableObject
    {
        [SerializeField]
        private ChampionshipEventSettings[] m_settings;

        /// <summary>
        /// Scans from the last entry to the first, so if two entries share a SettingsId the later
        /// one wins. Returns null when no entry matches or the array is empty.
        /// </summary>
        public ChampionshipEventSettings GetChampionshipEventSettings(int settingsId)
        {
            for (int i = m_settings.Length - 1; i > -1; --i)
            {
                if (m_settings[i].SettingsId == settingsId)
                {
                    return m_settings[i];
                }
            }
            return null;
        }

        #region Championship Event Message
        [System.Serializable]
        public class ChampionshipEventSettings
        {
            /// <summary>
            /// The key GetChampionshipEventSettings matches against; it only needs to be unique if
            /// each id should map to one entry.
            /// </summary>
            [SerializeField]
            [Header("General")]
            private int m_settingsId = 0;

            [SerializeField]
            [Header("UI")]
            private Color m_backgroundColor = default;
            [SerializeField]
            [StringID]
            private int m_titleTextId = default;
            [SerializeField]
            [StringID]
            private int m_descTextId = default;
            /// <summary>
            /// Read through PlayFx by whichever code displays the event.
            /// </summary>
            [SerializeField]
            private bool m_playFx = default;
            #region Accessors
            public Color BackgroundColor
            {
                get { return m_backgroundColor; }
            }

            public int TitleTextId
            {
                get { return m_titleTextId; }
            }

            public int DescTextId
            {
                get { return m_descTextId; }
            }

            public bool PlayFx
            {
                get { return m_playFx; }
            }

            public int SettingsId
            {
                get { return m_settingsId; }
            }
            #endregion
        }
        #endregion
    }
}
