/*
 * The abstract base asset for every game mode. It holds mode ids, names, save flags, the first
 * series id and an ordered list of phases, each with its own reward settings. Match rewards are
 * found by picking the phase and then asking that phase's reward settings. Replay rules live in an
 * overridable method.
 */
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.Serialization;
using System;
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration;
using LanvaNix.GameManagement.GameModes.GameModesSettings.RewardsSettings;
using LanvaNix.GameConfiguration.GameSeriesConfiguration;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings
{
	public abstract class IGameModeSettings : ScriptableObject
	{
		[SerializeField] private int m_gameModeId = default;
		[SerializeField] private string m_globalModeName = default;
		[SerializeField] private bool m_saveMatchSummary = default;
		[SerializeField] private bool m_savePlayersStats = default;

		[Header("Series Id")]
		[SerializeField] private int m_firstSeriesId = default;

		[Header("Game series phases")]
		[SerializeField] private GameModePhaseSettings[] m_phasesSettings = default;

		/// <summary>
		/// Runtime-only field that is not written to the asset, so it starts empty in each session.
		/// </summary>
		[NonSerialized] private GameSeriesData m_lastGameSeriesUsed;

		/// <summary>
		/// Keeps values that were serialized under the old field name when assets are loaded.
		/// </summary>
		[FormerlySerializedAs("m_useSavedData")]
		[Header("Character data saving")]
		[SerializeField] private bool m_useSavedDataForPlayer = true;
		[SerializeField] private bool m_useSavedDataForAi = true;
		
		[Header("Match saving")]
		[SerializeField] private bool m_autosaveMatch = true;
		
		[SerializeField] private int m_interSeriesOffset = 1;

		/// <summary>
		/// phaseIdx must be within the phase list, because the reward settings returned for it are
		/// used without a null check.
		/// </summary>
		public MoneyData GetMatchRewardsData(int matchResult, int matchType = 0, int phaseIdx = 0)
		{
			IGameModeRewardSettings rewardSettings = GetPhaseRewardsSettings(phaseIdx);
			return rewardSettings.GetMatchRewardsData(matchResult, matchType);
		}

		public IGameModeRewardSettings GetPhaseRewardsSettings(int phaseIdx)
		{
			// An index past the end of the phase list returns null.
			if(phaseIdx < m_phasesSettings.Length) { return m_phasesSettings[phaseIdx].PhaseConfig.RewardsSettings; }
			else { return null; }
		}

		/// <summary>
		/// By default, only a match with result -1 can be replayed, which the reward settings treat
		/// as a defeat.
		/// </summary>
		public virtual bool IsMatchReplayable(MatchSeriesSaveObject matchSeries, int matchId, int matchResult)
		{
			return matchResult == -1;
		}

		#region Properties
		public GameSeriesData LastGameSeriesUsed { get => m_lastGameSeriesUsed; set => m_lastGameSeriesUsed = value; }
		public bool UseSavedDataForPlayer => m_useSavedDataForPlayer;
		public int GameModeId => m_gameModeId;
		public GameModePhaseSettings[] PhasesSettings => m_phasesSettings;
		public bool AutosaveMatch => m_autosaveMatch;

		public int FirstSeriesId => m_firstSeriesId;
		public int InterSeriesOffset => m_interSeriesOffset;
		#endregion

		#region Properties
		public bool UseSavedDataForAi => m_useSavedDataForAi;
		public string GlobalModeName => m_globalModeName;
		public bool SaveMatchSummary => m_saveMatchSummary;
		public bool SavePlayersStats => m_savePlayersStats;
		#endregion

		/// <summary>
		/// Pairs one phase's configuration with that phase's match id offset.
		/// </summary>
		[Serializable]
		public class GameModePhaseSettings
		{
			[SerializeField] private BaseGameSeriesPhaseConfiguration m_phaseConfig = default;
			[SerializeField] private int m_matchIdOffset = default;

			#region Properties
			public BaseGameSeriesPhaseConfiguration PhaseConfig => m_phaseConfig;
			public int MatchIdOffset => m_matchIdOffset;
			#endregion
		}
	}
}
