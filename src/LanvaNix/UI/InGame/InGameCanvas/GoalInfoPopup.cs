/*
 * Goal popup filled once for each goal from a ScoredGoalData: both team headers with the current
 * score, then the scorer's short name, portrait, team logo and team color, the goal time text and
 * the shot speed. Its three overrides return false, so it is not hidden by back or when a new
 * panel is displayed, and it is not added to the navigation list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.CustomUI;
using LanvaNix.UI.Common.TeamUi;
using LanvaNix.Gameplay.Helpers;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.ResourcesManagement.Teams;
using System.Text;
using UnityCustom;
namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class GoalInfoPopup : BaseCanvas
    {
        [Header("UI", order = 0)]
        [SerializeField]
        [Header("Teams", order = 1)]
        private TeamUiPart[] m_teamParts = null;

        [SerializeField]
        [Header("Scorer")]
        private Text m_scorerName = null;
        [SerializeField]
        private Image m_scorerImage = null;
        [SerializeField]
        private Text m_shootSpeed = null;
        [SerializeField]
        private Image m_scorerTeamLogo = null;
        [SerializeField]
        private Graphic m_scorerTeamBackgroundColor = null;
        [SerializeField]
        private Text m_goalTime = null;

        public void PrepareForDisplay(ScoredGoalData scoredGoalData)
        {
            ResourcesManager gameResource = Singleton<ResourcesManager>.Instance;
            GameMatchConfiguration gameMatchConfig = scoredGoalData.GameMatchConfig;
            // A team part's index is used as the team match id for both its config and its score.
            for (int i = m_teamParts.Length - 1; i > -1; --i)
            {
                m_teamParts[i].Init(gameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(i).TeamConfig, gameMatchConfig.Score[i], i, gameResource);
            }

            CharacterData characterData = scoredGoalData.ScorerRuntimeData.CharacterData;
            // The pooled builder is used only to build the name and is released right away, so it
            // must not be kept.
            StringBuilder sb = StringBuilderPool.GetStringBuilder();
            m_scorerName.text = characterData.GetShortFullName(sb);
            StringBuilderPool.ReleaseStringBuilder(sb);

            SportsUIFactoryCenter uiFactoryCenter = gameResource.UiFactoryCenter;
            m_scorerImage.sprite = uiFactoryCenter.GetPlayerPortrait(characterData.SpriteId);
            TeamConfig scorerRuntimeTeamConfig = gameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(scoredGoalData.ScorerRuntimeData.TeamMatchId).TeamConfig;
            m_scorerTeamLogo.sprite = uiFactoryCenter.GetTeamLogo(scorerRuntimeTeamConfig.LogoSpriteId);
            // The color is chosen by the scorer's team match id, so it depends on the side the
            // team plays and not just the team.
            m_scorerTeamBackgroundColor.color = scorerRuntimeTeamConfig.GetTeamColor(scoredGoalData.ScorerRuntimeData.TeamMatchId);
            m_goalTime.text = scoredGoalData.GoalTimeText;
            // 3.6 is the factor from metres per second to km/h, so 25 gives "90 km/h" after
            // rounding.
            m_shootSpeed.text = Mathf.RoundToInt(scoredGoalData.ShootSpeed * 3.6f) + " km/h";
        }

        public override bool CanHideOnBack()
        {
            return false;
        }

        public override bool HideOnNewPanelDisplayed()
        {
            return false;
        }

        public override bool MustAddToNavigationList()
        {
            return false;
        }
    }
}
