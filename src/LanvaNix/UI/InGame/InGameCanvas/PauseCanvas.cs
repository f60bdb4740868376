/*
 * Shows the pause screen with both teams and their scores. OnDisplay fills the two team parts on
 * the first display and only refreshes scores afterwards; it marks the panel as displayed, hides
 * the video-sharing button when recording is unavailable and sends an analytics event. OnHide
 * tells GameManager the panel was hidden only when a display preceded it. Buttons forward to
 * GameManager and play an ok or error sound depending on the result it returns.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay;
using UnityCustom.CustomUI;
using LanvaNix.ResourcesManagement;
using LanvaNix.UI.Common.TeamUi;
using System;
using UnityCustom.CustomAnalytics;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Social.VideoSharing;
using UnityEngine;

namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class PauseCanvas : BaseCanvas
    {
		[Header("Pause UI")]
		[SerializeField] private TeamUiPart[] m_teamUiParts = null;
		[SerializeField] private GameObject m_videoSharingButton = null;

		// Non serializede
		[NonSerialized] private bool m_wereTeamsDataInit = false;
		/// <summary>
		/// Set by OnDisplay and cleared by OnHide, so GameManager.OnPausePanelHidden runs once per
		/// display and not for hides that had no display before them.
		/// </summary>
		[NonSerialized] private bool m_wasDisplayed = false;

		#region API

		// Override
		protected override void OnHide( int hideType )
		{
			base.OnHide( hideType );

			if( m_wasDisplayed )
			{
				GameManager gameManager = Singleton<GameManager>.Instance;
				gameManager.OnPausePanelHidden();

				m_wasDisplayed = false;
			}
		}

		// Override
		protected override void OnDisplay( int displayType )
		{
			base.OnDisplay( displayType );

			// UI
			LanvaNix.GameConfiguration.GameMatchConfiguration gameMatchConfiguration = Singleton<GameManager>.Instance.GameMatchConfig;
			// Team identity is read once per component life; later displays refresh only the
			// scores.
			if( !m_wereTeamsDataInit )
			{
				m_wereTeamsDataInit = true;

				ResourcesManager resourcesManager = Singleton<ResourcesManager>.Instance;
				// Exactly two teams are expected, with team match ids 0 and 1 matching the indices
				// of m_teamUiParts and Score.
				for( int teamId = 0; teamId < 2; teamId++ )
				{
					m_teamUiParts[teamId].Init( gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId( teamId ).TeamConfig, gameMatchConfiguration.Score[teamId], teamId, resourcesManager );
				}
			}
			else
			{
				for( int teamId = 0; teamId < 2; teamId++ )
				{
					m_teamUiParts[teamId].RefreshScore( gameMatchConfiguration.Score[teamId] );
				}
			}

			m_wasDisplayed = true;

			// Pause screen added to native sharing support
			if( m_videoSharingButton != null )
			{
				InGameVideoSharingManager inGameVideoSharingManager = Singleton<InGameVideoSharingManager>.Instance;
				// The button is only ever hidden here; nothing on this panel shows it again.
				if( inGameVideoSharingManager == null || !inGameVideoSharingManager.IsRecordingSupported() )
				{
					m_videoSharingButton.SetActive( false );
				}
			}

			AnalyticsManager.SendEvent( "PauseScreen" );
		}
		#endregion 

		#region Buttons listeners
		public void OnPlayButtonClicked()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;
			// The error sound plays when GameManager refuses to hide the pause panel.
			if( gameManager.TryHidePausePanel() )
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		public void OnGoHomeButtonClicked()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;
			// Match stop is only requested here; an ok or error sound reports whether GameManager
			// accepted it.
			if( gameManager.RequestMatchStop() )
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		public void OnShareVideoClicked()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;
			if( gameManager.TryShareVideo() )
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		public void OnShareVideoSettingsClicked()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;
			if( gameManager.DisplayVideoShareSettings() )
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
