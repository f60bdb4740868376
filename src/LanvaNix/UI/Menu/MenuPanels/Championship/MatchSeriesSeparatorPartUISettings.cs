/*
 * Asset that holds the text ids for each type of championship series separator.
 * MatchSeriesSeparatorPart receives one entry and treats any id of -1 or lower as no text.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
    [CreateAssetMenu(fileName = "matchSeriesSeparatorPartUISettings", menuName = "LanvaNix/UI/Championship Parts/Match Series Separator Part UI Settings")]
    public class MatchSeriesSeparatorPartUISettings : ScriptableObject
    {
        /// <summary>
        /// Entries are assigned in the inspector and exposed unchanged through TypeUiSettings.
        /// </summary>
        [SerializeField]
        private SeparatorTypeUISettings[] m_typeUiSettings;

        public SeparatorTypeUISettings[] TypeUiSettings
        {
            get { return m_typeUiSettings; }
        }

        #region Separator type UI
        /// <summary>
        /// One separator type: localized string ids for its title, subtitle and description.
        /// </summary>
        [System.Serializable]
        public class SeparatorTypeUISettings
        {
            /// <summary>
            /// StringID marks these ints as localized string ids; values of -1 or lower are read by
            /// MatchSeriesSeparatorPart as no text.
            /// </summary>
            [SerializeField]
            [StringID]
            private int m_titleTextId;
            [SerializeField]
            [StringID]
            private int m_subtitleTextId;
            [SerializeField]
            [StringID]
            private int m_descTextId;

            public int TitleTextId
            {
                get { return m_titleTextId; }
            }

            public int SubtitleTextId
            {
                get { return m_subtitleTextId; }
            }

            public int DescTextId
            {
                get { return m_descTextId; }
            }
        }
        #endregion
    }
}
