/*
 * Pre-match team selection panel that also shows the money a victory would pay and launches the
 * match. Each time it is displayed, and each time it regains focus while displayed, it registers
 * the pending match with the game modes manager under m_linkedGameMode, so the played match
 * configuration follows this panel's mode. Play checks the selection, saves the player's team
 * configuration, then asks the global manager to launch. If the selection is not valid, an
 * information popup opens instead.
 */
namespace LanvaNix.UI.Menu.MenuPanels
{
    using GameManagement;
    using GameManagement.GameModes;
    using MenuManagement;
    using Saves;
    using UnityCustom.Saves;
    using UnityCustom.Sounds.UISounds;
    using UnityCustom.Sounds;
    using UnityEngine;
    using Common;

    public class MatchupPanel : ITeamSelectionCanvas
    {
        [SerializeField, Header("Rewards")] private Common.MoneyUI.MoneyUIPart m_rewardsPart = null;

        /// <summary>
        /// Passed as the game mode argument to OnMatchPrepared for the pending match.
        /// </summary>
        [SerializeField] private int m_linkedGameMode = 0;

        #region CanvasOverrides

        protected override void OnDisplay(int displayType)
        {
            base.OnDisplay(displayType);

            UpdateCurrentGameMode();
            UpdateRewardUi();
        }

        /// <summary>
        /// Focus can return while the panel is hidden, so the match is re-prepared and the
        /// characters refreshed only when it is displayed.
        /// </summary>
        protected override void OnFocusGained()
        {
            base.OnFocusGained();

            if (m_isDisplayed == true)
            {
                UpdateCurrentGameMode();
                RefreshCharacters();
            }
        }

        #endregion

        private void UpdateRewardUi()
        {
            GameModesManager gameModesManager = GlobalManager.Instance.GameModesManager;
            GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

            // The amount shown is the reward a victory would give the selected team, whatever the
            // match result turns out to be.
            MoneyData moneyData = gameModesManager.GetLastMatchRewardsData(GameResultType.VICTORY, gameSavesManager.GetSelectedTeamId());
            m_rewardsPart.UpdateMoney(moneyData, false);
        }

        private void UpdateCurrentGameMode()
        {
            // Does nothing when the base class has no pending match data.
            if (m_lastMatchData != null)
            {
                GameModesManager gameModesManager = GlobalManager.Instance.GameModesManager;
                GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

                gameModesManager.OnMatchPrepared(gameSavesManager.GetMatchSeries(m_lastMatchData.MatchSeriesId), m_lastMatchData, m_linkedGameMode);
            }
        }

        /// <summary>
        /// Only a successful launch returns early. An invalid selection and a failed launch both
        /// end with the error sound.
        /// </summary>
        public void OnPlayMatchClicked()
        {
            if (IsSelectionValid() == true)
            {
                SaveTeamSelection();

                if (GlobalManager.Instance.LaunchMatch() == true)
                {
                    UISoundPlayer.PlayClickSoundOk();
                    return;
                }
            }
            else
            {
                MenuSceneManager.Instance.UiManager.TryDisplayInformationPopup(null, null, ICommonPanelsManager.InformationSettingsId.MUST_BUY_STICKS, false);
            }

            UISoundPlayer.PlayClickSoundError();
        }

        public void OnBackClicked()
        {
            if (MenuSceneManager.Instance.OnPanelBack() == true)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnHomeClicked()
        {
            if (MenuSceneManager.Instance.TryDisplayHomePanel() == true)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// The player's team can be in either match slot. Slot 0 is checked against the saved team
        /// id, and otherwise slot 1 is used without a further check.
        /// </summary>
        protected void SaveTeamSelection()
        {
            GlobalManager globalManager = GlobalManager.Instance;
            GameConfiguration.GameMatchConfiguration gameMatchConfig = globalManager.GameModesManager.PlayedGameMatchConfig;

            GameSavesManager savesManager = IGameSavesManager.Instance as GameSavesManager;

            // Search for the player team.
            int playerTeamId = savesManager.GetSelectedTeamId();
            GameConfiguration.RuntimeTeamConfig selectedTeamConfig = gameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(0);
            if (selectedTeamConfig.TeamId != playerTeamId)
            {
                selectedTeamConfig = gameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(1);
            }

            savesManager.SaveTeamSelection(selectedTeamConfig);
        }
    }
}
