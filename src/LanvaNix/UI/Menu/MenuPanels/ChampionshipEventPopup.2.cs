/*
 * Shows a timed popup for a championship event. PrepareForDisplay looks up the event's settings by
 * id, applies the background color and localized texts, and starts the rotating icon. When the
 * settings ask for it, it also plays every FX container; it then shows the selected team's logo
 * and starts the auto-hide timer. On hide the popup is either destroyed after a delay or kept
 * alive with its icon stopped. The overrides keep it out of back handling and the navigation list,
 * and leave it up when another panel opens.
 */
using System.Collections;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.UI.Menu.MenuPanels.ChampionshipEventsUi;
using UnityCustom.CustomUI;
using UnityCustom.Graphics.Fx;
using UnityCustom.Localization;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public class ChampionshipEventPopup : BaseCanvas
    {
        [Header("UI", order = 0)]
        [Header("General", order = 1)]
        [SerializeField]
        private Image m_background;
        [SerializeField]
        private LocalizedUIText m_eventTitleText;
        [SerializeField]
        private LocalizedUIText m_eventDescText;
        [SerializeField]
        private RotatingImageUI m_rotationIcon;

        [Header("Team UI")]
        [SerializeField]
        private Image m_teamLogo;

        [Header("FX")]
        [SerializeField]
        private ParticleSystemsContainer[] m_fxContainers;

        [Header("UI settings")]
        [SerializeField]
        private ChampionshipEventsUiSettings m_uiSettings;

        /// <summary>
        /// True destroys the popup after it hides; false keeps it and stops the rotating icon
        /// instead.
        /// </summary>
        [SerializeField]
        private bool m_destroyOnHide;

        [Header("Lifecycle")]
        [SerializeField]
        private float m_autoHideDelay = 4f;
        [SerializeField]
        private float m_destroyDelay = 2f;

        /// <summary>
        /// Members have explicit, spaced values, so adding a member does not shift the existing
        /// ones.
        /// </summary>
        public enum ChampionshipEvents
        {
            NEW_SEASON = 0,
            QUALIFIED_PLAY_OFF = 10,
            QUALIFIED_QUARTER_FINALS = 40,
            QUALIFIED_SEMI_FINALS = 50,
            QUALIFIED_FINALS = 60,
            WINNER = 70,
            LOST = 100
        }

        /// <summary>
        /// Stops a pending HideDelayed so it cannot call Hide on a destroyed popup.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        public void PrepareForDisplay(int eventId)
        {
            ChampionshipEventsUiSettings.ChampionshipEventSettings eventSettings =
                m_uiSettings.GetChampionshipEventSettings(eventId);

            m_background.color = eventSettings.BackgroundColor;

            m_eventTitleText.RefreshText(eventSettings.TitleTextId);
            m_eventDescText.RefreshText(eventSettings.DescTextId);
            if (m_rotationIcon != null)
            {
                m_rotationIcon.Enable();
            }

            if (eventSettings.PlayFx)
            {
                // Plays every container, from last to first.
                for (int i = m_fxContainers.Length - 1; i >= 0; --i)
                {
                    m_fxContainers[i].Play();
                }
            }

            // Team logo
            TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;
            // The logo belongs to the team currently selected in the save, read through a cast to
            // GameSavesManager.
            TeamConfig teamConfig = teamsDatabaseManager.GetTeamConfig(
                (IGameSavesManager.Instance as GameSavesManager).GetSelectedTeamId());
            m_teamLogo.sprite = ResourcesManager.Instance.UiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId);

            // Each call starts a new timer, so two calls within the delay produce two Hide calls.
            if (m_autoHideDelay > 0f)
            {
                StartCoroutine(HideDelayed());
            }
        }

        private IEnumerator HideDelayed()
        {
            yield return new WaitForSeconds(m_autoHideDelay);
            Hide();
        }

        /// <summary>
        /// Runs the base hide handling first, then destroys the popup or stops the icon.
        /// </summary>
        protected override void OnHide(int hideType)
        {
            base.OnHide(hideType);
            if (m_destroyOnHide)
            {
                // The delayed Destroy leaves the object in place for m_destroyDelay seconds.
                Destroy(gameObject, m_destroyDelay);
            }
            else if (m_rotationIcon != null)
            {
                 m_rotationIcon.Disable();
            }
        }

        /// <summary>
        /// The back action does not close this popup.
        /// </summary>
        public override bool CanHideOnBack()
        {
            return false;
        }

        /// <summary>
        /// Stays displayed when another panel opens.
        /// </summary>
        public override bool HideOnNewPanelDisplayed()
        {
            return false;
        }

        public override bool MustAddToNavigationList()
        {
            return false;
        }

        public override bool IsPopup()
        {
            return true;
        }
    }
}
