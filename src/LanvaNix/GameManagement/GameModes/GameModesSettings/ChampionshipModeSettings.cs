/*
 * Game mode settings for a championship that has a regular phase and a play-off phase. The
 * settings add replay restrictions on top of the base rule, load a default game series on demand,
 * map series ids to season numbers, and expose per-team characteristic modifiers.
 */
using System;
using LanvaNix.Gameplay.Characters.Characteristics;
using LanvaNix.GameConfiguration.GameSeriesConfiguration;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using UnityCustom.Saves;
using UnityEngine;
using LanvaNix.GameManagement.GameModes.GameModesSettings.RewardsSettings;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings
{
	[CreateAssetMenu(fileName = "championshipModeSettings", menuName = "LanvaNix/Game Management/Game Modes settings/Championship Mode Settings")]
	public class ChampionshipModeSettings : IGameModeSettings
	{
		[Header("Championship")]
		[SerializeField] private int m_championshipPhaseIdx = default;

		[Header("Default game series")]
		[SerializeField] private string m_defaultGameSeriesPath = default;

		[Header("Championship team bonus")]
		[SerializeField] private CharacterCharacteristicsModifiersContainer m_teamModifiers = default;
		[SerializeField] private int[] m_teamsPerModifier = default;

		[NonSerialized] private GameSeriesContainer m_loadedGameSeries = null;

		[SerializeField] private int m_playOffPhaseIdx = 1;

		/// <summary>
		/// A match can be replayed only if the base rule allows it (the result is -1). It is also
		/// refused when it belongs to the current play-off phase, or when it is the selected team's
		/// latest championship match. Example: championship ids [10, 11, 12] with the team playing
		/// in 10 and 12 refuses 12 and allows 10.
		/// </summary>
		public override bool IsMatchReplayable(MatchSeriesSaveObject matchSeries, int matchId, int matchResult)
		{
			if (base.IsMatchReplayable(matchSeries, matchId, matchResult))
			{
				GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;
				int selectedTeamId = gameSavesManager.GetSelectedTeamId();

				if (matchSeries.CurrentPhase == PlayOffPhaseIdx && Array.IndexOf(matchSeries.MatchIds[PlayOffPhaseIdx], matchId) > -1) { return false; }


				int[] championshipMatchId = matchSeries.MatchIds[ChampionshipPhaseIdx];
				if (championshipMatchId.Length > 0)
				{
					// The scan goes backwards and stops at the first match in which the selected
					// team plays, so only the team's latest championship match is compared.
					for (int i = championshipMatchId.Length - 1; i > -1; i--)
					{
						MatchDataSaveObject saveMatchAnalysisObj = gameSavesManager.GetMatchData(matchSeries.SeriesId, championshipMatchId[i]);
						if (saveMatchAnalysisObj.IsTeamPlaying(selectedTeamId))
						{
							if (saveMatchAnalysisObj.MatchId == matchId) { return false; }
							break;
						}
					}
				}

				return true;
			}

			return false;
		}


		#region Properties
		/// <summary>
		/// The series is loaded from Resources on first access and cached in a runtime-only field.
		/// If loading returns null, the load is tried again on the next access.
		/// </summary>
		public GameSeriesContainer DefaultGameSeries
		{
			get
			{
				if (m_loadedGameSeries == null) { m_loadedGameSeries = Resources.Load<GameSeriesContainer>(m_defaultGameSeriesPath); }
				return m_loadedGameSeries;
			}
		}

		public int ChampionshipPhaseIdx => m_championshipPhaseIdx;
		public int PlayOffPhaseIdx => m_playOffPhaseIdx;

		public int[] TeamsPerModifier => m_teamsPerModifier;
		#endregion

		/// <summary>
		/// Seasons count from 1. For example, FirstSeriesId 100 and seriesId 102 give season 3.
		/// </summary>
		public int GetChampionshipSeason(int seriesId)
		{
			return seriesId + 1 - FirstSeriesId;
		}

		public CharacterCharacteristicsModifiersSettings GetCharacteristicsModifier(int characteristicsModifierId)
		{
			return m_teamModifiers.GetModifiersSettings(characteristicsModifierId);
		}

		public int GetCharacteristicsModifierId(int modifierIdx)
		{
			return m_teamModifiers.GetCharacteristicsModifierId(modifierIdx);
		}
	}
}
