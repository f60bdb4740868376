/*
 * Builds and refreshes the end-of-match screen. The first PrepareForDisplay call, guarded by
 * m_wasTeamDataInit, sets up the team headers with their scores, colours the local player's team
 * header as won or lost, shows the money reward, creates a character card for each player of the
 * local team who played the match, writes the team names into the stats table and sends an
 * analytics event. Every call then redraws the summary stats and recolours their extremes. While
 * the canvas is shown, gaining focus refreshes the stamina and licence display of the cards, and
 * two button handlers forward to the GameManager.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.ResourcesManagement;
using LanvaNix.Saves;
using LanvaNix.UI.Common.CharacterDataUI;
using LanvaNix.UI.Common.MoneyUI;
using LanvaNix.UI.Common.TeamUi;
using UnityCustom;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.InGame.InGameCanvas.GameEnd
{
    public class GameEndCanvas : BaseCanvas
    {
        #region Serialize Fields
        #region UI
        [Header("UI", order = 0)]
        [SerializeField]
        [Header("Teams", order = 1)]
        private TeamUiPart[] m_teamParts;
        /// <summary>
        /// Background colours of the local player's team header; a draw uses the lost colour.
        /// </summary>
        [SerializeField]
        private Color m_matchWonColor;
        [SerializeField]
        private Color m_matchLostColor;
        [SerializeField]
        [Header("Stats")]
        private GameCommonCanvasPart.SummaryStatsPart m_summaryStats;
        /// <summary>
        /// Every stat cell is reset to this colour by Display before the best and worst colours are
        /// applied over it.
        /// </summary>
        [SerializeField]
        private Color m_defaultStatColor;
        [SerializeField]
        private Color m_bestStatColor;
        [SerializeField]
        private Color m_worstStatColor;
        [SerializeField]
        [Header("Character data UI")]
        public GameObject m_characterDataPrefab;
        [SerializeField]
        private RectTransform m_characterListParent;
        [SerializeField]
        [Header("Reward")]
        private MoneyUIPart m_rewardPart;
        #endregion
        #endregion
        #region Non serialized fields
        /// <summary>
        /// Assigned on the first PrepareForDisplay call, sized to the whole roster but filled only
        /// with players who played.
        /// </summary>
        private FixedSizeArray<CharacterDataPart> m_characterDataParts;
        /// <summary>
        /// Set once setup is done and never reset here, so later PrepareForDisplay calls only
        /// refresh the stats table.
        /// </summary>
        private bool m_wasTeamDataInit = false;
        #endregion
        protected override void OnFocusGained()
        {
            base.OnFocusGained();
            // Cards are refreshed only while this canvas is on screen.
            if (m_isDisplayed)
            {
                RefreshCharacters();
            }
        }

        private void RefreshCharacters()
        {
            for (int i = m_characterDataParts.Count - 1; i > -1; i--)
            {
                m_characterDataParts[i].UpdateStaminaBar();
                m_characterDataParts[i].UpdatePlayingLicenses();

            }
        }

        public void PrepareForDisplay(GameManager gameManager)
        {
            ResourcesManager resourcesManager = Singleton<ResourcesManager>.Instance;

            GameActorsManager gameActorsManager = gameManager.GameActorsManager;
            if (!m_wasTeamDataInit)
            {
                GameMatchConfiguration gameMatchConfiguration = gameManager.GameMatchConfig;

                InitTeamData(gameMatchConfiguration, resourcesManager);
                // Cast to the concrete GameSavesManager to read the selected team id.
                GameSavesManager gameSaveManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
                // This is the saved team id, not the match slot (0 or 1); GetTeamMatchIdFromTeamId
                // converts between them further down.
                int playerTeamId = gameSaveManager.GetSelectedTeamId();

                TeamData localPlayerTeam = gameActorsManager.GetTeamFromTeamId(playerTeamId);

                SetMatchStatusColor(localPlayerTeam, gameManager.GameMatchConfig);

                GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
                // The reward shown is looked up from the local team's match result.
                m_rewardPart.UpdateMoney(gameModesManager.GetLastMatchRewardsData(gameMatchConfiguration.GetMatchResult(playerTeamId), playerTeamId), false);


                int localPlayerTeamMatchId = gameMatchConfiguration.GetTeamMatchIdFromTeamId(playerTeamId);
                CreateCharacterDataParts(gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(localPlayerTeamMatchId), localPlayerTeamMatchId);

                // Team names are written once here; the per-call stats refresh follows below.
                m_summaryStats.Init(gameActorsManager);
                m_wasTeamDataInit = true;

                AnalyticsManager.SendEvent("GameEndScreen");
            }
            // CurrentPeriodIdx is zero-based, so adding one fills the period in progress too; for
            // example index 2 fills three periods.
            m_summaryStats.Display(gameActorsManager.SummaryGameStats, gameManager.CurrentPeriodIdx + 1, m_defaultStatColor, gameManager.GetStartedExtraTime());
            // Must follow Display, because Display resets every cell to the default colour first.
            m_summaryStats.ChangeExtremumColors(gameActorsManager.SummaryGameStats, m_bestStatColor, m_worstStatColor);
        }
        private void InitTeamData(GameMatchConfiguration gameMatchConfiguration, ResourcesManager resourcesManager)
        {
            for (int i = 0; i < 2; i++)
            {
                // i is the team match id, used for the team config, its score and the header index
                // alike.
                m_teamParts[i].Init(gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(i).TeamConfig, gameMatchConfiguration.Score[i], i, resourcesManager);
            }
        }

        private void CreateCharacterDataParts(RuntimeTeamConfig selectedTeamConfiguration, int teamMatchId)
        {
            CharacterCharacteristicsSettings characterCharacteristicsSettings = Singleton<GlobalManager>.Instance.CharacteristicsSettings;
            int teammatesCount = selectedTeamConfiguration.OrderedCharactersIdx.Count;
            ResourcesManagement.Teams.TeamConfig currentTeamConfig = selectedTeamConfiguration.TeamConfig;
            ICharacterStaminaComputer characterStaminaComputer = Singleton<GlobalManager>.Instance.StaminaComputer;

            m_characterDataParts = new FixedSizeArray<CharacterDataPart>(teammatesCount);
            for (int i = 0; i < teammatesCount; i++)
            {
                CharacterRuntimeData runtimeCharacterData = selectedTeamConfiguration.GetSelectionTeammateRuntimeData(i);
                // Only players who played this match get a card, so the list can hold fewer cards
                // than teammatesCount.
                if (runtimeCharacterData.HasPlayedCurrentMatch)
                {
                    // The runtime data itself is marked as not belonging to the AI team before the
                    // card is initialised with it.
                    runtimeCharacterData.IsPartOfAiTeam = false;
                    CharacterDataPart newCharacterDataUi = InstantiateAndPlaceCharacterDataPart(m_characterListParent);
                    newCharacterDataUi.Init(runtimeCharacterData, characterStaminaComputer, characterCharacteristicsSettings, true, currentTeamConfig, teamMatchId);

                    newCharacterDataUi.UpdateStaminaBar();
                    newCharacterDataUi.UpdatePlayingLicenses();
                    newCharacterDataUi.DisplayReplacementPart(false);
                    m_characterDataParts.Add(newCharacterDataUi);
                }
            }
        }
        private CharacterDataPart InstantiateAndPlaceCharacterDataPart(RectTransform parent)
        {
            GameObject characterData = GameObject.Instantiate(m_characterDataPrefab);
            RectTransform rt = characterData.transform as RectTransform;
            // Passing false keeps the prefab's local layout values instead of its world position;
            // moving it to the last sibling keeps cards in roster order.
            rt.SetParent(parent, false);
            rt.SetAsLastSibling();
            return characterData.GetComponent<CharacterDataPart>();
        }


        private void SetMatchStatusColor(TeamData localPlayerTeam, GameMatchConfiguration matchConfiguration)
        {
            if (HasTeamWon(localPlayerTeam, matchConfiguration))
            {
                m_teamParts[localPlayerTeam.TeamMatchId].SetBackgroundColor(m_matchWonColor);
            }
            else
            {
                m_teamParts[localPlayerTeam.TeamMatchId].SetBackgroundColor(m_matchLostColor);
            }
        }

        private bool HasTeamWon(TeamData team, GameMatchConfiguration matchConfiguration)
        {
            // A strictly higher score is required, so a draw such as 2-2 counts as not won.
            return matchConfiguration.Score[team.TeamMatchId] > matchConfiguration.Score[team.OpponentTeam.TeamMatchId];
        }

        public void OnStatsButtonClicked()
        {
            // The ok or error sound depends on whether the GameManager accepted showing the stats.
            if (Singleton<GameManager>.Instance.TryDisplayGameStats() == true)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnEndGameButtonClicked()
        {
            // The ok sound plays whatever the continue attempt returns.
            Singleton<GameManager>.Instance.TryContinueToPlay();
            UISoundPlayer.PlayClickSoundOk();
        }

    } 
}
