/*
 * Keeps the menu's top bar in step with the player's money and leaderboard ranks, and routes its
 * buttons to other panels. Money and leaderboard listeners are added in OnEnable and removed in
 * OnDisable, so updates reach the bar only while it is active. Each display refreshes the money,
 * and the first display with an empty icon loads the selected team's logo. Every button asks the
 * UI manager to open a panel and plays the OK or error click sound depending on whether that
 * attempt succeeded.
 */
using LanvaNix.GameManagement.GameModes;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.UI.Common.MoneyUI;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using Callback = System.Action;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public class TopBarCanvas : BaseCanvas
    {
        [SerializeField] [Header("UI")] MoneyUIPart m_moneyUi = null;

        /// <summary>
        /// Leaderboard widgets: the logo of the player's team next to the per-team rank, plus the
        /// overall character rank and the team rank texts.
        /// </summary>
        [SerializeField] [Header("UI Leaderboards")] Image m_playersLeaderboardByTeamIcon = null;
        [SerializeField] Text m_playersLeaderboardByTeamPosText = null;
        [SerializeField] Text m_playersLeaderboardPosText = null;
        [SerializeField] Text m_teamLeaderboardPosText = null;

        void OnEnable()
        {
            IGameSavesManager gameSaveMgr = Singleton<IGameSavesManager>.Instance;

            // The saves manager may be absent, so money updates are subscribed only when it
            // exists. The leaderboard listeners are added regardless.
            if (gameSaveMgr != null)
            {
                gameSaveMgr.RegisterMoneyChangedEvent(UpdateMoneyUi);
            }

            MenuSceneManager.AddOnTeamLeaderboardUpdatedListener(OnTeamLeaderboardUpdated);
            MenuSceneManager.AddOnCharacterLeaderboardUpdatedListener(OnCharacterLeaderboardUpdated);
        }
        void OnDisable()
        {
            IGameSavesManager gameSaveMgr = Singleton<IGameSavesManager>.Instance;

            if (gameSaveMgr != null)
            {
                // Must mirror OnEnable with the same handlers, so they don't keep firing on a
                // disabled bar.
                gameSaveMgr.UnregisterMoneyChangedEvent(UpdateMoneyUi);
            }

            MenuSceneManager.RemoveOnTeamLeaderboardUpdatedListener(OnTeamLeaderboardUpdated);
            MenuSceneManager.RemoveOnCharacterLeaderboardUpdatedListener(OnCharacterLeaderboardUpdated);
        }

        protected override void OnDisplay(int displayType)
        {
            base.OnDisplay(displayType);

            // Money is refreshed on each display, which covers changes made while the bar was
            // disabled and not subscribed.
            UpdateMoneyUi();

            // The logo is loaded once: after the first load the sprite is set and this branch is
            // skipped. The icon itself is optional.
            if (m_playersLeaderboardByTeamIcon != null && m_playersLeaderboardByTeamIcon.sprite == null)
            {
                IGameSavesManager savesManager = Singleton<IGameSavesManager>.Instance;
                GameSavesManager gameSavesMgr = savesManager as GameSavesManager;

                int teamId = gameSavesMgr.GetSelectedTeamId();
                TeamConfig teamConfig = Singleton<GlobalManager>.Instance.TeamDatabaseManager.GetTeamConfig(teamId);

                // Looks up the selected team's config by its saved id, then the logo by its
                // LogoSpriteId.
                m_playersLeaderboardByTeamIcon.sprite = Singleton<ResourcesManager>.Instance.UiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId);
            }
        }

        void UpdateMoneyUi()
        {
            GameSavesManager gameSaveManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            // Reads both currencies from the saves manager and pushes them to the money widget.
            m_moneyUi.UpdateStrongMoney(gameSaveManager.GetStrongMoney());
            m_moneyUi.UpdateWeakMoney(gameSaveManager.GetWeakMoney());
        }

        void OnTeamLeaderboardUpdated(int selectedTeamPos, int totalPlayersCnt)
        {
            // Positions of zero or below are ignored and leave the previous text on screen.
            if (selectedTeamPos > 0)
            {
                m_teamLeaderboardPosText.text = selectedTeamPos.ToString();
            }
        }

        void OnCharacterLeaderboardUpdated(TeamConfig team, int newPosition, bool isSelectedTeam, int totalLeaderboardsEntries)
        {
            // A null team means the overall character leaderboard. A team means the per-team
            // leaderboard, which is shown only for the selected team; ranks for other teams are
            // dropped.
            if (team == null)
            {
                OnCharacterLeaderboardUpdated(newPosition);
            }
            else if (isSelectedTeam)
            {
                OnCharacterLeaderboardByTeamUpdated(newPosition);
            }
        }
        void OnCharacterLeaderboardUpdated(int characterPos)
        {
            // Same rule as the team rank: only positive positions replace the text.
            if (characterPos > 0)
            {
                m_playersLeaderboardPosText.text = characterPos.ToString();
            }
        }
        void OnCharacterLeaderboardByTeamUpdated(int characterPos)
        {
            if (characterPos > 0)
            {
                m_playersLeaderboardByTeamPosText.text = characterPos.ToString();
            }
        }

        //SHOW

        public override bool CanHideOnBack()
        {
            // Back navigation doesn't hide the bar.
            return false;
        }
        public override bool MustAddToNavigationList()
        {
            // The bar is not recorded in the navigation list, so back steps pass over it.
            return false;
        }

        //BUTTONS

        public void OnOptionsClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // The UI manager decides whether the options canvas can open. Its result only picks
            // the click sound here.
            if (menuSceneManager.UiManager.TryDisplayOptionsCanvas())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnTeamsClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // Opens the teams inspector screen when the UI manager allows it.
            if (menuSceneManager.UiManager.TryDisplayTeamsInspectorPanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnShopClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // Opens the shop panel when the UI manager allows it.
            if (menuSceneManager.UiManager.TryDisplayShopPanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnFacebookInvitationsClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // This path shows a confirmation before the invitations panel.
            if (menuSceneManager.UiManager.TryDisplayFacebookInvitationsPanelWithConfirmation())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnQuickMatchClicked()
        {
            // When AskFToPlayOngoingMatch returns true, the click counts as handled and the quick
            // match panel is not opened.
            if (Singleton<MenuSceneManager>.Instance.UiManager.AskFToPlayOngoingMatch())
            {
                UISoundPlayer.PlayClickSoundOk();

                return;
            }

            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            if (menuSceneManager.UiManager.TryDisplayQuickMatchPanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnChampionshipClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // Opens the championship canvas when the UI manager allows it.
            if (menuSceneManager.UiManager.TryDisplayChampionshipCanvas())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnDailycupClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            if (menuSceneManager.UiManager.TryDisplayDailycupPanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnTeamLeaderboardClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            if (menuSceneManager.UiManager.TryDisplayTeamsSocialLeaderboardPanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnCharactersLeaderboardClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // The -1 argument is passed unchanged to the characters leaderboard panel.
            if (menuSceneManager.UiManager.TryDisplayCharactersSocialLeaderboardPanel(-1))
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnCharactersByTeamLeaderboardClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // Opens the per-team characters leaderboard, which matches the rank text shown next to
            // the team logo.
            if (menuSceneManager.UiManager.TryDisplayCharactersByTeamSocialLeaderboardPanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnAchievementsClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            // Opens the achievements panel, following the same pattern as the other buttons.
            if (menuSceneManager.UiManager.TryDisplayAchievementsPanel())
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
