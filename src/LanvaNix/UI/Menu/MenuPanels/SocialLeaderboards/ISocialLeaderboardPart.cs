using System;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.UI.Menu;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
    /// <summary>
    /// Base row of a leaderboard. Subclasses gather their data and pass it to InitPart, which sets
    /// the rank, logo, name and points. Positions come in zero-based and are shown as a localized
    /// ordinal one higher. Display and Hide toggle the whole object, and SetBackgroundColor marks
    /// the player's own row.
    /// </summary>
    public abstract class ISocialLeaderboardPart : MonoBehaviour
    {
        [Header("UI")]
        [SerializeField] private Graphic m_background = default;
        [SerializeField][FormerlySerializedAs("m_leaderPositionText")] private Text m_leaderboardPositionText = default;
        [SerializeField] private Image m_teamLogo = default;
        [SerializeField] private Text m_leaderboardItemName = default;
        
        [SerializeField] private Text m_leaderboardPointsText = default;
     
        #region Non-Serialized Vars

        /// <summary>
        /// Zero-based position exactly as received, not the displayed ordinal.
        /// </summary>
        [NonSerialized] private int m_currentPosition;
        
        #endregion

      
        public void InitPart(int leaderboardPosition, Sprite teamLogo, string itemName, int itemPoints)
        {
            RefreshLeaderboardPosition(leaderboardPosition);
            
            m_teamLogo.sprite = teamLogo;
            m_leaderboardItemName.text = itemName;
            m_leaderboardPointsText.text = itemPoints.ToString();
        }

        public void RefreshLeaderboardPosition(int leaderboardPosition)
        {
            m_currentPosition = leaderboardPosition;
            
            UnityCustom.Localization.LocalizationManager localizationManager = UnityCustom.Localization.LocalizationManager.Instance;
            
            // Rich text is enabled before the text is set, so any markup in the localized ordinal
            // renders.
            m_leaderboardPositionText.supportRichText = true;
            // A zero-based position of 0 is shown as the ordinal of 1.
            m_leaderboardPositionText.text = localizationManager.GetOrdinalNumber(leaderboardPosition + 1, true);
        }

        public void Display()
      {
         gameObject.SetActive(true);
      }

      public void Hide()
      {
         gameObject.SetActive(false);
      }

      /// <summary>
      /// Only the isPlayer flag is read; the background graphic is switched on for the player's row
      /// and off for all others.
      /// </summary>
      public void SetBackgroundColor(bool isPlayer, SocialLeaderboardsUiSettings uiSettings)
      {
         m_background.enabled = isPlayer;
      }

      public int CurrentPosition
      {
         get { return m_currentPosition; }
      }
    }
}
