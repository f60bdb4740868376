/*
 * Pairs the team browser with the roster viewer, so choosing a team in the browser shows that
 * team's players. The first display builds both parts and preselects the saved selected team.
 * Later displays keep the existing cards and selection.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.UI.Menu.MenuPanels.TeamsInspection;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using Callback = System.Action;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public class TeamsInspectorPanel : BaseCanvas
    {
        [SerializeField] [Header("Teams inspector")] TeamsBrowserPart m_teamsBrowserPart = null;
        [SerializeField] TeamPlayersViewerPart m_teamPlayersViewerPart = null;

        public void PrepareToDisplay()
        {
            // A selection exists only after InitUi has run, so this check builds the UI once.
            if (!m_teamsBrowserPart.IsTeamSelected())
            {
                InitUi();
            }
            AnalyticsManager.SendEvent("TeamInspectorScreen");
        }

        void InitUi()
        {
            int teamId = (Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager).GetSelectedTeamId();

            GameModesManager gameMode = Singleton<GlobalManager>.Instance.GameModesManager;
            gameMode.GenerateChampionshipTeamsSelection(-1, true, false, true);       //We'll display teams that are available in championship, cup and in quickgame / made this way to be easier to update old systems

            TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            TeamConfig team = teamsDatabaseManager.GetTeamConfig(teamId);
            // The saved team's roster length sets how many player cards are pre-made.
            int displayedPlayersCnt = team.TeamRoster.Length;

            m_teamsBrowserPart.CreateTeamParts(null);
            m_teamPlayersViewerPart.CreatePlayerParts(displayedPlayersCnt);
            // Order matters here. The player cards and the selected id are set and the callback is
            // wired before SelectTeamPart, because selecting fires OnTeamSelected, which fills
            // those cards.
            m_teamPlayersViewerPart.SelectedTeamId = teamId;
            m_teamsBrowserPart.OnSelectedTeamConfigChanged = OnTeamSelected;
            m_teamsBrowserPart.SelectTeamPart(team);
        }

        void OnTeamSelected(TeamConfig selectedTeamConfig)
        {
            m_teamPlayersViewerPart.DisplayTeamPlayers(selectedTeamConfig);
        }

        public void OnBackClicked()
        {
            // Plays the OK sound only when the menu manager handled the back step; otherwise it
            // plays the error sound.
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            if (menuSceneManager.OnPanelBack())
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
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            if (menuSceneManager.TryDisplayHomePanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }
    }
}
