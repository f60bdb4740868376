using System;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Menu.MenuPanels;
using LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.CustomUI.GenericCanvas.GameRatings;
using UnityCustom.CustomUI.PanelLoading;
using UnityCustom.Saves;
using UnityEngine;

namespace LanvaNix.UI.Menu
{
	/// <summary>
	/// Panels manager of the menu scene. The home panel and the top bar stand in the scene; every
	/// other panel is loaded from the panels factory the first time it is asked for, then kept
	/// until the scene unloads. Each TryDisplay method prepares its panel and displays it, and
	/// returns false when the panel is already displayed.
	/// </summary>
	public class MenuUiManager : ICommonPanelsManager
	{
		/// <summary>
		/// Panel codes given to Init: the panel shown over the home panel when the menu opens.
		/// </summary>
		public const int PANEL_TO_DISPLAY_HOME = 0;
		public const int PANEL_TO_DISPLAY_CHAMPIONSHIP = 1;
		public const int PANEL_TO_DISPLAY_DAILYCUP = 2;

		#region params
		[Header("Menu panels", order = 0)]
		[Header("Home", order = 1)]
		[SerializeField] private BasePanelInfo m_homePanel;
		[SerializeField] private BasePanelInfo m_topBarCanvas;
		[SerializeField] private BasePanelInfo m_optionsPanel;
		[SerializeField] private BasePanelInfo m_updatePopup;
		[SerializeField] private BasePanelInfo m_ratingPopup;

		[Header("Saved games")]
		[SerializeField] private BasePanelInfo m_newGamePanel;
		[SerializeField] private BasePanelInfo m_loadGamePanel;

		[Header("Game modes")]
		[SerializeField] private BasePanelInfo m_quickMatchPanel;
		[SerializeField] private BasePanelInfo m_championshipPanel;
		[SerializeField] private BasePanelInfo m_dailycupPanel;
		[SerializeField] private BasePanelInfo m_matchupChampionshipPanel;
		[SerializeField] private BasePanelInfo m_matchupDailycupPanel;
		[SerializeField] private BasePanelInfo m_championshipLeaderboardPanel;
		[SerializeField] private BasePanelInfo m_playoffPanel;
		[SerializeField] private BasePanelInfo m_matchSummaryPanel;
		[SerializeField] private BasePanelInfo m_championshipEventsPopup;
		[SerializeField] private BasePanelInfo m_championshipGenerationPopup;

		[Header("Meta game")]
		[SerializeField] private BasePanelInfo m_teamsInspectorPanel;
		[SerializeField] private BasePanelInfo m_shopPanel;
		[SerializeField] private BasePanelInfo m_achievementsPanel;

		[Header("Social")]
		[SerializeField] private BasePanelInfo m_teamsSocialLeaderboardPanel;
		[SerializeField] private BasePanelInfo m_charactersSocialLeaderboardPanel;
		[SerializeField] private BasePanelInfo m_facebookInvitationsPanel;
		[SerializeField] private BasePanelInfo m_facebookConfirmationPopup;
		#endregion

		#region init
		/// <summary>
		/// Opens the menu: the home panel when a saved game is loaded (with the championship or
		/// daily cup panel over it when the panel code asks for it), else the saved games list, or
		/// the new game panel when there is no saved game yet.
		/// </summary>
		public void Init(int panelToDisplay)
		{
			base.Init();

			BasePanelInfo[] panels = MenuPanels;
			for(int i = 0; i < panels.Length; i++)
			{
				if(panels[i] != null && panels[i].Canvas != null)
				{
					panels[i].Canvas.Init(m_uiCamera, true);
				}
			}

			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			if(gameSavesManager.WasGameLoaded())
			{
				TryDisplayHomePanel();
				if(panelToDisplay == PANEL_TO_DISPLAY_CHAMPIONSHIP)
				{
					TryDisplayChampionshipCanvas();
				}
				else if(panelToDisplay == PANEL_TO_DISPLAY_DAILYCUP)
				{
					TryDisplayDailycupPanel();
				}
			}
			else if(gameSavesManager.HasFoundGameSaves())
			{
				TryDisplayLoadGamePanel();
			}
			else
			{
				TryDisplayNewGamePanel();
			}
		}

		protected override void CreatePanelLoader()
		{
			m_panelLoader = new PanelLoader();
		}

		protected override BaseCanvas GetDefaultPanel()
		{
			return m_homePanel.Canvas;
		}

		/// <summary>
		/// The back button on the home panel asks whether to quit the game.
		/// </summary>
		protected override void TryAskToQuitGame()
		{
			TryDisplayConfirmationPopup(OnQuitGameConfirmed, null, ConfirmationSettingsId.QUIT_GAME, true);
		}

		private void OnQuitGameConfirmed()
		{
			Singleton<GlobalManager>.Instance.CloseGame();
		}
		#endregion

		#region panel loading
		/// <summary>
		/// Loads the panel on first use (at once, not over frames) and returns it, or null when it
		/// is already displayed.
		/// </summary>
		private BaseCanvas TryGetPanelToDisplay(BasePanelInfo panelInfo)
		{
			if(panelInfo.Canvas == null)
			{
				TryLoadPanel(panelInfo, OnMenuPanelLoaded, false);
			}
			if(panelInfo.Canvas == null || panelInfo.Canvas.IsDisplayed)
			{
				return null;
			}
			return panelInfo.Canvas;
		}

		private void OnMenuPanelLoaded(BasePanelInfo panelInfo)
		{
			panelInfo.Canvas.Init(m_uiCamera, true);
		}

		private bool TryDisplayPanel(BasePanelInfo panelInfo)
		{
			BaseCanvas panel = TryGetPanelToDisplay(panelInfo);
			if(panel == null)
			{
				return false;
			}
			DisplayPanelDefault(panel);
			return true;
		}

		private bool TryHidePanel(BasePanelInfo panelInfo)
		{
			if(panelInfo.Canvas != null && panelInfo.Canvas.IsDisplayed)
			{
				HidePanelDefault(panelInfo.Canvas);
				return true;
			}
			return false;
		}
		#endregion

		#region home
		/// <summary>
		/// Goes straight back to the home panel with the top bar: every other menu panel of the
		/// navigation is hidden and it starts again from home (a loading popup stays). False when
		/// home is already the panel on top.
		/// </summary>
		public bool TryDisplayHomePanel()
		{
			BaseCanvas homePanel = m_homePanel.Canvas;
			bool wasOnTop = homePanel.IsDisplayed;

			BasePanelInfo[] panels = MenuPanels;
			for(int i = 0; i < panels.Length; i++)
			{
				BaseCanvas panel = panels[i] == null ? null : panels[i].Canvas;
				if(panel != null && panel != homePanel && panel.IsDisplayed && panel.MustAddToNavigationList())
				{
					panel.Hide();
					wasOnTop = false;
				}
			}
			if(wasOnTop)
			{
				return false;
			}

			if(m_topBarCanvas.Canvas != null && !m_topBarCanvas.Canvas.IsDisplayed)
			{
				DisplayPanelDefault(m_topBarCanvas.Canvas);
			}
			DisplayPanelDefault(homePanel);
			return true;
		}

		public bool TryDisplayOptionsCanvas()
		{
			return TryDisplayPanel(m_optionsPanel);
		}

		public bool TryDisplayUpdatePopup()
		{
			return TryDisplayPanel(m_updatePopup);
		}

		public bool TryDisplayRatingPopup()
		{
			return TryDisplayPanel(m_ratingPopup);
		}
		#endregion

		#region saved games
		public bool TryDisplayNewGamePanel()
		{
			NewGamePanel panel = TryGetPanelToDisplay(m_newGamePanel) as NewGamePanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		public bool TryDisplayLoadGamePanel()
		{
			LoadGamePanel panel = TryGetPanelToDisplay(m_loadGamePanel) as LoadGamePanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}
		#endregion

		#region game modes
		/// <summary>
		/// True when a match of the loaded saved game was left unfinished: the player is asked
		/// whether to resume it instead of opening the panel they chose.
		/// </summary>
		public bool AskFToPlayOngoingMatch()
		{
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			if(gameSavesManager.IsMatchOngoingSaved())
			{
				Singleton<GlobalManager>.Instance.AskToContinueOngoingMatch();
				return true;
			}
			return false;
		}

		public bool TryDisplayQuickMatchPanel()
		{
			return TryDisplayTeamSelectionPanel(m_quickMatchPanel);
		}

		public bool TryDisplayMatchupChampionshipCanvas()
		{
			return TryDisplayTeamSelectionPanel(m_matchupChampionshipPanel);
		}

		public bool TryDisplayMatchupDailycupCanvas()
		{
			return TryDisplayTeamSelectionPanel(m_matchupDailycupPanel);
		}

		private bool TryDisplayTeamSelectionPanel(BasePanelInfo panelInfo)
		{
			MatchupPanel panel = TryGetPanelToDisplay(panelInfo) as MatchupPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareForDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		/// <summary>
		/// A saved game without a season yet gets one first: the generation shows its popup, then
		/// opens this panel itself once the season is made.
		/// </summary>
		public bool TryDisplayChampionshipCanvas()
		{
			if(Singleton<GlobalManager>.Instance.TryGenerateNewChampionship())
			{
				return true;
			}
			return TryDisplayMatchSeriesPanel(m_championshipPanel);
		}

		public bool TryDisplayDailycupPanel()
		{
			return TryDisplayMatchSeriesPanel(m_dailycupPanel);
		}

		private bool TryDisplayMatchSeriesPanel(BasePanelInfo panelInfo)
		{
			IMatchSeriesPanel panel = TryGetPanelToDisplay(panelInfo) as IMatchSeriesPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareForDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		public bool TryDisplayChampionshipLeaderboardPanel()
		{
			ChampionshipLeaderboardPanel panel = TryGetPanelToDisplay(m_championshipLeaderboardPanel) as ChampionshipLeaderboardPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		public bool TryDisplayPlayoffPanel()
		{
			PlayoffPanel panel = TryGetPanelToDisplay(m_playoffPanel) as PlayoffPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		public bool TryDisplayMatchSummaryPanel(MatchDataSaveObject matchDataSaveObject, MatchSummarySaveObject matchSummary, int matchIdx)
		{
			MatchSummaryPanel panel = TryGetPanelToDisplay(m_matchSummaryPanel) as MatchSummaryPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareForDisplay(matchDataSaveObject, matchSummary, matchIdx);
			DisplayPanelDefault(panel);
			return true;
		}

		public bool TryDisplayChampionshipEventsPopup(int eventId)
		{
			ChampionshipEventPopup panel = TryGetPanelToDisplay(m_championshipEventsPopup) as ChampionshipEventPopup;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareForDisplay(eventId);
			DisplayPanelDefault(panel);
			return true;
		}

		/// <summary>
		/// The popup follows no scene load: the championship generation reports its progress to it.
		/// </summary>
		public bool TryDisplayChampionshipGenerationPopup()
		{
			AsyncOperationsLoadingCanvas panel = TryGetPanelToDisplay(m_championshipGenerationPopup) as AsyncOperationsLoadingCanvas;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay(null);
			DisplayPanelDefault(panel);
			return true;
		}

		public bool HideChampionshipGenerationPopup()
		{
			return TryHidePanel(m_championshipGenerationPopup);
		}
		#endregion

		#region meta game
		public bool TryDisplayTeamsInspectorPanel()
		{
			TeamsInspectorPanel panel = TryGetPanelToDisplay(m_teamsInspectorPanel) as TeamsInspectorPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		public bool TryDisplayShopPanel()
		{
			ShopPanel panel = TryGetPanelToDisplay(m_shopPanel) as ShopPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		public bool TryDisplayAchievementsPanel()
		{
			AchievementsPanel panel = TryGetPanelToDisplay(m_achievementsPanel) as AchievementsPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}
		#endregion

		#region social
		public bool TryDisplayTeamsSocialLeaderboardPanel()
		{
			TeamsSocialLeaderboardPanel panel = TryGetPanelToDisplay(m_teamsSocialLeaderboardPanel) as TeamsSocialLeaderboardPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		/// <summary>
		/// teamId -1 shows the leaderboard of every character; another id, that team's.
		/// </summary>
		public bool TryDisplayCharactersSocialLeaderboardPanel(int teamId)
		{
			CharactersSocialLeaderboardPanel panel = TryGetPanelToDisplay(m_charactersSocialLeaderboardPanel) as CharactersSocialLeaderboardPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay(teamId);
			DisplayPanelDefault(panel);
			return true;
		}

		/// <summary>
		/// The characters leaderboard of the team of the loaded saved game.
		/// </summary>
		public bool TryDisplayCharactersByTeamSocialLeaderboardPanel()
		{
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			return TryDisplayCharactersSocialLeaderboardPanel(gameSavesManager.GetSelectedTeamId());
		}

		public bool TryDisplayFacebookInvitationsPanelWithConfirmation()
		{
			FacebookInvitationPanel panel = TryGetPanelToDisplay(m_facebookInvitationsPanel) as FacebookInvitationPanel;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay();
			DisplayPanelDefault(panel);
			return true;
		}

		/// <summary>
		/// The confirmation popup in the Facebook style, with the given settings.
		/// </summary>
		public bool TryDisplayFacebookConfirmationPopup
		(
			ConfirmationCanvas.OnButtonClickedDelegate onValidate,
			ConfirmationCanvas.OnButtonClickedDelegate onCancel,
			ConfirmationSettingsId settingsId,
			bool canBeClosed = false
		)
		{
			ConfirmationCanvas panel = TryGetPanelToDisplay(m_facebookConfirmationPopup) as ConfirmationCanvas;
			if(panel == null)
			{
				return false;
			}
			panel.PrepareToDisplay(onValidate, onCancel, m_confirmationSettingsContainer.GetConfirmationCanvasSettings((int)settingsId), canBeClosed);
			DisplayPanelDefault(panel);
			return true;
		}
		#endregion

		#region getters
		public BasePanelInfo ChampionshipGenerationPopup
		{
			get { return m_championshipGenerationPopup; }
		}

		public BasePanelInfo HomePanel
		{
			get { return m_homePanel; }
		}

		public BasePanelInfo TopBarCanvas
		{
			get { return m_topBarCanvas; }
		}

		/// <summary>
		/// Every panel of the menu, loaded or not.
		/// </summary>
		private BasePanelInfo[] MenuPanels
		{
			get
			{
				return new BasePanelInfo[]
				{
					m_homePanel, m_topBarCanvas, m_optionsPanel, m_updatePopup, m_ratingPopup,
					m_newGamePanel, m_loadGamePanel,
					m_quickMatchPanel, m_championshipPanel, m_dailycupPanel, m_matchupChampionshipPanel,
					m_matchupDailycupPanel, m_championshipLeaderboardPanel, m_playoffPanel, m_matchSummaryPanel,
					m_championshipEventsPopup, m_championshipGenerationPopup,
					m_teamsInspectorPanel, m_shopPanel, m_achievementsPanel,
					m_teamsSocialLeaderboardPanel, m_charactersSocialLeaderboardPanel, m_facebookInvitationsPanel,
					m_facebookConfirmationPopup,
				};
			}
		}
		#endregion
	}
}
