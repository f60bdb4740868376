/*
 * Period-end team selection screen built on the shared team selection canvas. PrepareForDisplay
 * applies the first AI team's substitutions: GameModesManager fills a reused list with that team's
 * new roster order, and each playing slot whose roster index changed has its visible character
 * part swapped into the new slot. Regaining focus while displayed refreshes the characters, and
 * the play button continues only when the selection is valid.
 */
using LanvaNix.Gameplay;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.UI.Common.CharacterDataUI;
using System.Collections.Generic;
using UnityCustom.CustomAnalytics;
using UnityCustom.Sounds.UISounds;
using UnityEngine;

namespace LanvaNix.UI.InGame.InGameCanvas.PeriodEnd
{
	public class PeriodEndCanvas : Common.ITeamSelectionCanvas
	{
		private List<int> m_substitutionsNewOrder;

		//Core
		protected override void OnFocusGained()
		{
			base.OnFocusGained();

			if( m_isDisplayed )
			{
				RefreshCharacters();
			}
		}

		// API
		public override void PrepareForDisplay()
		{
			base.PrepareForDisplay();

			ProceedToAiTeamSubtitutions();

			AnalyticsManager.SendEvent( "GamePeriodEndScreen" );
		}

		private void ProceedToAiTeamSubtitutions()
		{
			GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;

			// The list is created once and reused on each display.
			if( m_substitutionsNewOrder == null )
			{
				m_substitutionsNewOrder = new List<int>();
			}

			LanvaNix.GameConfiguration.RuntimeTeamConfig teamConfig = gameModesManager.PlayedGameMatchConfig.GetFirstAiTeam();

			gameModesManager.ProceedToSubstitutions( teamConfig, m_substitutionsNewOrder );

			// ProceedToSubstitutions must leave the list with at least this many entries, since it
			// is indexed up to this count.
			int playingCharactersCnt = teamConfig.PlayingCharactersCnt;

			for( int teamSelectionOrder = 0; teamSelectionOrder < playingCharactersCnt; teamSelectionOrder++ )
			{
				// Slots whose roster index is unchanged need no swap.
				if( m_substitutionsNewOrder[teamSelectionOrder] == teamConfig.OrderedCharactersIdx[teamSelectionOrder] )
				{
					continue;
				}

				DatabaseManagement.CharacterRuntimeData characterRuntimeData = teamConfig.GetSelectionTeammateRuntimeData( teamSelectionOrder );
				int characterTeamMatchId = characterRuntimeData.TeamMatchId;
				CharacterDataPart characterDataPart = GetVisibleCharacterDataPart( characterRuntimeData );
				// Characters without a visible data part are skipped and left without a swap.
				if( characterDataPart == null )
				{
					continue;
				}


				// The target slot is the selection order of the roster index now assigned to this
				// slot.
				SwapCharacterDataParts( characterDataPart, teamConfig.GetCharacterSelectionOrderFromRosterIdx( m_substitutionsNewOrder[teamSelectionOrder] ), teamConfig, characterTeamMatchId, null );
			}
		}

		// Override
		public override bool CanHideOnBack()
		{
			return false;
		}

		#region Buttons listeners
		public void OnPlayNextPeriodClicked()
		{
			if( IsSelectionValid() )
			{
				GameManager gameManager = Singleton<GameManager>.Instance;
				gameManager.TryContinueToPlay();
				UISoundPlayer.PlayClickSoundOk();

				return;
			}

			// An invalid selection is reported to GameManager and the error sound is played; play
			// does not continue.
			Singleton<GameManager>.Instance.OnSelectionInvalid();
			UISoundPlayer.PlayClickSoundError();
		}

		public void OnGoToHomeClicked()
		{

		}

		public void OnStatsButtonClicked()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;
			if( gameManager.TryDisplayGameStats() )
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
