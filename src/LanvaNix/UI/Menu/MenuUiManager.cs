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

		/// <summary>
		/// Displays the panel of that type once it is prepared; false when it is already displayed
		/// (or not of that type).
		/// </summary>
		private bool TryDisplay<T>(BasePanelInfo panelInfo, Action<T> prepare) where T : BaseCanvas
		{
			T panel = TryGetPanelToDisplay(panelInfo) as T;
			if(panel == null)
			{
				return false;
			}
			prepare(panel);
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
			return TryDisplay<NewGamePanel>(m_newGamePanel, panel => panel.PrepareToDisplay());
		}

		public bool TryDisplayLoadGamePanel()
		{
			return TryDisplay<LoadGamePanel>(m_loadGamePanel, panel => panel.PrepareToDisplay());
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
			return TryDisplay<MatchupPanel>(panelInfo, panel => panel.PrepareForDisplay());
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
			return TryDisplay<IMatchSeriesPanel>(panelInfo, panel => panel.PrepareForDisplay());
		}

		public bool TryDisplayChampionshipLeaderboardPanel()
		{
			return TryDisplay<ChampionshipLeaderboardPanel>(m_championshipLeaderboardPanel, panel => panel.PrepareToDisplay());
		}

		public bool TryDisplayPlayoffPanel()
		{
			return TryDisplay<PlayoffPanel>(m_playoffPanel, panel => panel.PrepareToDisplay());
		}

		public bool TryDisplayMatchSummaryPanel(MatchDataSaveObject matchDataSaveObject, MatchSummarySaveObject matchSummary, int matchIdx)
		{
			return TryDisplay<MatchSummaryPanel>(m_matchSummaryPanel, panel => panel.PrepareForDisplay(matchDataSaveObject, matchSummary, matchIdx));
		}

		public bool TryDisplayChampionshipEventsPopup(int eventId)
		{
			return TryDisplay<ChampionshipEventPopup>(m_championshipEventsPopup, panel => panel.PrepareForDisplay(eventId));
		}

		/// <summary>
		/// The popup follows no scene load: the championship generation reports its progress to it.
		/// </summary>
		public bool TryDisplayChampionshipGenerationPopup()
		{
			return TryDisplay<AsyncOperationsLoadingCanvas>(m_championshipGenerationPopup, panel => panel.PrepareToDisplay(null));
		}

		public bool HideChampionshipGenerationPopup()
		{
			return TryHidePanel(m_championshipGenerationPopup);
		}
		#endregion

		#region meta game
		public bool TryDisplayTeamsInspectorPanel()
		{
			return TryDisplay<TeamsInspectorPanel>(m_teamsInspectorPanel, panel => panel.PrepareToDisplay());
		}

		public bool TryDisplayShopPanel()
		{
			return TryDisplay<ShopPanel>(m_shopPanel, panel => panel.PrepareToDisplay());
		}

		public bool TryDisplayAchievementsPanel()
		{
			return TryDisplay<AchievementsPanel>(m_achievementsPanel, panel => panel.PrepareToDisplay());
		}
		#endregion

		#region social
		public bool TryDisplayTeamsSocialLeaderboardPanel()
		{
			return TryDisplay<TeamsSocialLeaderboardPanel>(m_teamsSocialLeaderboardPanel, panel => panel.PrepareToDisplay());
		}

		/// <summary>
		/// teamId -1 shows the leaderboard of every character; another id, that team's.
		/// </summary>
		public bool TryDisplayCharactersSocialLeaderboardPanel(int teamId)
		{
			return TryDisplay<CharactersSocialLeaderboardPanel>(m_charactersSocialLeaderboardPanel, panel => panel.PrepareToDisplay(teamId));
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
			return TryDisplay<FacebookInvitationPanel>(m_facebookInvitationsPanel, panel => panel.PrepareToDisplay());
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
			return TryDisplay<ConfirmationCanvas>(m_facebookConfirmationPopup, panel => panel.PrepareToDisplay(onValidate, onCancel, m_confirmationSettingsContainer.GetConfirmationCanvasSettings((int)settingsId), canBeClosed));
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
