/*
 * Base for leaderboard screens. It owns the list of displayed rows, instantiates rows from a
 * prefab, orders them under a common parent, and fills the "position / total" line and the share
 * button. Subclasses must call PrepareToDisplay before any DisplayPart call, because the list is
 * created lazily there. Back, Home and Facebook invite handlers are shared here, and
 * OnShareButtonClicked is a no-op for subclasses to override.
 */
using System;
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Social.SocialNetworks;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
    public abstract class ISocialLeaderboardPanel : UnityCustom.CustomUI.BaseCanvas
    {
        [Header("Leaderboards")]
        [SerializeField] private GameObject m_leaderboardPartPrefab = default;
        [SerializeField] private Transform m_leaderboardPartsParent = default;

        [Header("Leaderboard Data")]
        [SerializeField] private GameObject m_leaderboardPositionDataParent = default;
        
        [SerializeField] private Text m_currentLeaderboardPositionText = default;
        [SerializeField] private Text m_totalLeaderboardEntriesText = default;
        
        [Header("Sharing")]
        [SerializeField] private Button m_shareButton = default;

        [Header("UI settings")]
        [SerializeField] protected SocialLeaderboardsUiSettings m_uiSettings = default;

        #region Non-Serialized Vars

        /// <summary>
        /// Rows currently under m_leaderboardPartsParent, in the order they were added.
        /// </summary>
        [NonSerialized] protected List<ISocialLeaderboardPart> m_displayedParts;

        #endregion
      
        public virtual void PrepareToDisplay()
        {
            if (m_displayedParts == null)
            {
                 m_displayedParts = new List<ISocialLeaderboardPart>();
            }
        }

        /// <summary>
        /// The new object is not parented here; DisplayPart places it.
        /// </summary>
        protected ISocialLeaderboardPart CreateSocialLeaderboardPart()
        {
            GameObject part = UnityEngine.Object.Instantiate(m_leaderboardPartPrefab);
            return part.GetComponent<ISocialLeaderboardPart>();
        }

        /// <summary>
        /// Reparents and rescales a row only the first time it joins the list. The row is always
        /// moved to the end, so the visual order follows call order: displaying ranks 0, 1, 2 in
        /// turn stacks them top to bottom even when the objects are reused.
        /// </summary>
        protected void DisplayPart(ISocialLeaderboardPart part)
        {
            Transform partTransf = part.transform;

            if (!m_displayedParts.Contains(part))
            {
                // Passing false keeps local values, so the row takes the parent's layout space
                // instead of its old world position.
                partTransf.SetParent(m_leaderboardPartsParent, false);
                partTransf.localScale = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ONE;

                m_displayedParts.Add(part);
            }

            PlacePartAsLastSibling(partTransf);
        }

        protected void PlacePartAsLastSibling(Transform partTransform)
        {
            partTransform.SetAsLastSibling();
        }
      
        protected virtual void DisplayShareButtons(bool display)
        {
            m_shareButton.gameObject.SetActive(display);
        }

        /// <summary>
        /// A position of zero or below shows "-" and "/ -" whatever the total. For example,
        /// position 12 with 300 entries shows "12" and "/300".
        /// </summary>
        protected void UpdateLederboardData(int leaderboardPosition, int leaderboardEntries)
        {
            if (!m_leaderboardPositionDataParent.activeInHierarchy)
            {
                m_leaderboardPositionDataParent.SetActive(true);
            }

            if (leaderboardPosition > 0)
            {
                m_currentLeaderboardPositionText.text = leaderboardPosition.ToString();
            }
            else
            {
                m_currentLeaderboardPositionText.text = "-";
            }
            
            if (leaderboardPosition > 0)
            {
                m_totalLeaderboardEntriesText.text = "/" + leaderboardEntries;
            }
            else
            {
                m_totalLeaderboardEntriesText.text = "/ -";
            }
        }

        protected void HideLeaderboardData()
        {
            if (m_leaderboardPositionDataParent.activeInHierarchy)
            {
                m_leaderboardPositionDataParent.SetActive(false);
            }
        }

        #region Actions
      
        public void OnBackClicked()
        {
            // The sound reflects whether the menu manager accepted the back navigation.
            if (MenuManagement.MenuSceneManager.Instance.OnPanelBack())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }
      
        public void OnInviteFacebookFriendsClicked()
        {
            // Always plays the OK sound, whatever the invite call does.
            GlobalManager.Instance.TryInviteFacebookFriends(true);
            
            UISoundPlayer.PlayClickSoundOk();
        }

        public void OnHomeClicked()
        {
            if (MenuManagement.MenuSceneManager.Instance.TryDisplayHomePanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        #endregion

        public virtual void OnShareButtonClicked()
        {
            
        }
    }
}
