/*
 * Base component for one leaderboard row. InitPart fills in the rank, logo, name and points, and
 * RefreshLeaderboardPosition can later update only the rank. The rank is stored zero-based and
 * shown one-based as a localized ordinal. Display and Hide toggle the whole GameObject, and the
 * background graphic is switched on only for the player's row.
 */
using System;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards {
    public abstract class ISocialLeaderboardPart : MonoBehaviour {
        #region /* SERIALIZED FIELDS */

        [Header("UI")]
        [SerializeField]
        private Graphic m_background;
        [SerializeField]
        [FormerlySerializedAs("m_leaderPositionText")]
        private Text m_leaderboardPositionText;
        [SerializeField]
        private Image m_teamLogo;
        [SerializeField]
        private Text m_leaderboardItemName;
        [SerializeField]
        private Text m_leaderboardPointsText;

        #endregion /* SERIALIZED FIELDS */

        #region /* FIELDS */

        [NonSerialized]
        private int m_currentPosition;

        #endregion /* FIELDS */

        #region /* PROPERTIES */

        public int CurrentPosition {
            get { return m_currentPosition; }
        }

        #endregion /* PROPERTIES */

        #region /* PUBLIC METHODS */

        public void InitPart(int leaderboardPosition, Sprite teamLogo, string itemName, int itemPoints) {
            RefreshLeaderboardPosition(leaderboardPosition);

            m_teamLogo.sprite = teamLogo;
            m_leaderboardItemName.text = itemName;
            // Points are written as a plain integer string with no grouping or localization.
            m_leaderboardPointsText.text = itemPoints.ToString();
        }

        public void RefreshLeaderboardPosition(int leaderboardPosition) {
            m_currentPosition = leaderboardPosition;
            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
           
            m_leaderboardPositionText.supportRichText = true;
            // Adds one to the stored zero-based position, so position 0 is shown as the ordinal
            // for 1. Rich text is enabled before assignment so markup in the returned string is
            // parsed.
            m_leaderboardPositionText.text = localizationManager.GetOrdinalNumber(leaderboardPosition + 1, true);
        }

        public void Display() {
            this.gameObject.SetActive(true);
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }

        public void SetBackgroundColor(bool isPlayer, SocialLeaderboardsUiSettings uiSettings) {
            // The background is enabled for the player's row and disabled for every other row, so
            // other rows show no background at all.
            m_background.enabled = isPlayer;
        }

        #endregion /* PUBLIC METHODS */
    }
}
