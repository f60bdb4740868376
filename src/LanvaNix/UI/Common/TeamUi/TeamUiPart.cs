/*
 * Fills one team header with the team's localized name, logo, score and colours, and reports
 * clicks with the stored team config. Every Init overload ends in the one taking a TeamConfig and
 * a team match id. That overload stores both values, which SetBackgroundTeamColor and
 * OnTeamButtonClicked rely on later.
 */
namespace LanvaNix.UI.Common.TeamUi
{
    using LanvaNix.Gameplay;
    using LanvaNix.ResourcesManagement;
    using LanvaNix.ResourcesManagement.Teams;
    using System;
    using UnityCustom.Localization;
    using UnityCustom.UI.CustomUiGraphics;
    using UnityEngine;
    using UnityEngine.UI;

    public class TeamUiPart : MonoBehaviour
    {
        #region Serialized data
        [SerializeField]
        private UnityEngine.UI.Graphic m_background;

        /// <summary>
        /// When true, Init paints the background with the team colour and the name text with the
        /// team text colour.
        /// </summary>
        [SerializeField]
        private bool m_colorBackgroundWithTeamColor;

        [SerializeField]
        private LocalizedUIText m_teamNameText;

        /// <summary>
        /// When true, Init colours the score text with the team text colour.
        /// </summary>
        [SerializeField]
        private bool m_colorTeamScoreWithTeamColor;

        [SerializeField]
        private Text m_teamScore;

        [SerializeField]
        private Image m_logoIcon;
        #endregion

        #region Data
        [NonSerialized]
        private TeamConfig m_teamConfig;

        [NonSerialized]
        private Action<TeamConfig> m_onTeamClicked;
        
        /// <summary>
        /// Actual team match idx.
        /// </summary>
        [NonSerialized]
        private int m_teamMatchId;
        #endregion

        #region Getter / Setter
        public TeamConfig TeamConfig { get { return m_teamConfig; } }

        public Action<TeamConfig> OnTeamClicked { get { return m_onTeamClicked; } set { m_onTeamClicked = value; } }
        #endregion

        #region Custom updates
        /// <summary>
        /// The overloads that take a score write it after the shared Init; this one only uses the
        /// TeamData's TeamConfig.
        /// </summary>
        public void Init(TeamData teamData, int score, int teamMatchId, ResourcesManager resourcesManager = null)
        {
            if (resourcesManager == null)
            {
                resourcesManager = Singleton<ResourcesManager>.Instance;
            }

            Init(teamData.TeamConfig, teamMatchId, resourcesManager);

            if (m_teamScore != null)
            {
                m_teamScore.text = score.ToString();
            }
        }

        /// <summary>
        /// Two ints are read as score, then team match id. A call with one int followed by a
        /// ResourcesManager resolves to the overload below instead, which leaves the score text
        /// unchanged.
        /// </summary>
        public void Init(TeamConfig teamConfig, int score, int teamMatchId, ResourcesManager resourcesManager = null)
        {
            if (resourcesManager == null)
            {
                resourcesManager = Singleton<ResourcesManager>.Instance;
            }

            Init(teamConfig, teamMatchId, resourcesManager);

            if (m_teamScore != null)
            {
                m_teamScore.text = score.ToString();
            }
        }

        /// <summary>
        /// Colours are requested with the team match id, so the same team config can get different
        /// colours depending on which side it plays.
        /// </summary>
        public void Init(TeamConfig teamConfig, int teamMatchId = 0, ResourcesManager resourcesManager = null)
        {
            if (resourcesManager == null)
            {
                resourcesManager = Singleton<ResourcesManager>.Instance;
            }

            m_teamConfig = teamConfig;
            m_teamMatchId = teamMatchId;

            if (m_teamNameText != null)
            {
                m_teamNameText.ForceRefreshText(teamConfig.TeamNameId);
            }
            if (m_logoIcon != null)
            {
                m_logoIcon.sprite = resourcesManager.UiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId);
            }
            if (m_colorBackgroundWithTeamColor)
            {
                SetBackgroundColor(teamConfig.GetTeamColor(m_teamMatchId));
                SetTeamNameTextColor(teamConfig.GetTeamTextColor(m_teamMatchId));
            }
            if (m_colorTeamScoreWithTeamColor)
            {
                SetTeamScoreWithTeamColor(teamConfig.GetTeamTextColor(m_teamMatchId));
            }
        }

        /// <summary>
        /// Writes the number only, so m_teamScore must be assigned; its colour is left unchanged.
        /// </summary>
        public void RefreshScore(int currentScore)
        {
            m_teamScore.text = currentScore.ToString();
        }

        /// <summary>
        /// Only a Parallelogram background is changed: its left angle is set to 0, giving the first
        /// header in a row a straight left edge. Any other graphic is left as it is.
        /// </summary>
        public void SetAsFirstPart()
        {
            Parallelogram parallelogram = m_background as Parallelogram;
            if (parallelogram != null)
            {
                parallelogram.LeftAngle = 0f;
            }
        }

        /// <summary>
        /// Same as SetAsFirstPart, but for the right edge.
        /// </summary>
        public void SetAsLastPart()
        {
            Parallelogram parallelogram = m_background as Parallelogram;
            if (parallelogram != null)
            {
                parallelogram.RightAngle = 0f;
            }
        }
        
        /// <summary>
        /// Uses the config and team match id stored by Init, so Init must have run first.
        /// </summary>
        public void SetBackgroundTeamColor()
        {
            SetBackgroundColor(m_teamConfig.GetTeamColor(m_teamMatchId));
            SetTeamNameTextColor(m_teamConfig.GetTeamTextColor(m_teamMatchId));
        }

        public void SetBackgroundColor(Color backgroundColor)
        {
            m_background.color = backgroundColor;
        }
        
        public void SetTeamNameTextColor(Color color)
        {
            if (m_teamNameText != null)
            {
                m_teamNameText.ChangeTextColor(color);
            }
        }

        public void SetTeamScoreWithTeamColor(Color color)
        {
            if (m_teamScore != null)
            {
                m_teamScore.color = color;
            }
        }
        #endregion
        
        /// <summary>
        /// Passes the config stored by the last Init to the registered callback; nothing happens
        /// when no callback is set.
        /// </summary>
        public void OnTeamButtonClicked()
        {
            if (OnTeamClicked != null)
            {
                OnTeamClicked(m_teamConfig);
            }
        }
    }
}
