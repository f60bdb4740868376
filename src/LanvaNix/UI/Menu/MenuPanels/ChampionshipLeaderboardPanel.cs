/*
 * Leaderboard screen. PrepareToDisplay builds the rows through the parts container and sends an
 * analytics screen event. The back and home buttons ask MenuSceneManager to navigate, then play an
 * OK or error click sound depending on whether navigation happened.
 */
using LanvaNix.MenuManagement;
using LanvaNix.UI.Menu.MenuPanels.MatchStatistics;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels
{
	public class ChampionshipLeaderboardPanel : BaseCanvas
	{

		#region serialized fields

		[SerializeField]
		[Header("Leaderboard UI")]
		private ChampionshipLeaderboardPartsContainer m_leaderboardPartsContainer = null;

		#endregion

		#region UI panel methods

		public void PrepareToDisplay()
		{
			m_leaderboardPartsContainer.CreateLeaderboardParts();
			AnalyticsManager.SendEvent("ChampionshipLeaderboardScreen");
		}

		#endregion

		#region UI events

		public void OnBackClicked()
		{
			// A false result means no panel to go back to, which gives the error sound.
			bool backFound = MenuSceneManager.Instance.OnPanelBack();
			if (backFound)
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
			// A false result means the home panel was not displayed.
			bool displayed = MenuSceneManager.Instance.TryDisplayHomePanel();
			if (displayed)
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}
		#endregion
	}
}
