/*
 * Collects match statistics in two layers: a CharacterGameStats per selected character, keyed by
 * character ID, and a SummaryGameStats per team with one slot per period, plus the extra time slot
 * when it is used. CreateGameStats must run first. The Update methods then add one to a counter
 * and quietly skip characters with no entry. ComputeGoalKeepersStops derives each keeper's stops
 * from the opposing players' counts, UpdateSummaryStats splits team goals and shoots into a given
 * period, and LoadSummaryStats restores those per-period arrays from saved lists.
 */
using System;
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.Stats
{
	/// <summary>
	/// InGameStatsContainer.cs
	/// Stats container, created from the runtime configuration of the teams and characters.
	/// </summary>
	public class InGameStatsContainer
	{
		[NonSerialized]
		private Dictionary<int, CharacterGameStats> m_charactersGameStats;
		[NonSerialized]
		private SummaryGameStats[] m_summaryGameStats;

		public InGameStatsContainer()
		{
		}
		
		/// <summary>
		/// Create stats containers using the given match configuration :
		/// -> GameMatchConfiguration : goals and stops
		/// -> CharacterRuntimeData : shoots and passes
		/// </summary>
		public void CreateGameStats(GameMatchConfiguration matchConfiguration)
		{
			//First of all, create a GameMatchStats for each character/char runtime data
			if (m_charactersGameStats == null)
			{
				m_charactersGameStats = new Dictionary<int, CharacterGameStats>();
			}
			else
			{
				m_charactersGameStats.Clear();
			}

			for (int ctr = 0; ctr < 2; ctr++)
			{
				RuntimeTeamConfig teamConfig = matchConfiguration.GetSelectedTeamConfigFromTeamMatchId(ctr);
				for (int charCtr = teamConfig.GetSelectedCharactersCnt() - 1; charCtr > -1; charCtr--)
				{
					int characterId = teamConfig.GetSelectionTeammateRuntimeData(charCtr).CharacterId;
					// Dictionary.Add throws if a character ID appears twice across both teams'
					// selections.
					m_charactersGameStats.Add(characterId, new CharacterGameStats());
				}
			}
			
			//Second of all, create a SummaryGameStats for each team
			if (m_summaryGameStats == null)
			{
				m_summaryGameStats = new SummaryGameStats[2];
				GameManager gameManager = GameManager.Instance;
				int periodsCnt = gameManager.GameMatchConfig.MatchSettings.GetPeriodsAndExtraTimesCnt();
				for (int ctr = 0; ctr < 2; ctr++)
				{
					m_summaryGameStats[ctr] = new SummaryGameStats(periodsCnt);
				}
			}
		}

		public CharacterGameStats GetStats(Character character)
		{
			return GetStats(character.CharacterId);
		}

		/// <summary>
		/// Returns null for an ID with no entry, which every Update method checks before counting.
		/// </summary>
		public CharacterGameStats GetStats(int characterId)
		{
			if (!m_charactersGameStats.ContainsKey(characterId))
			{
				return null;
			}
			return m_charactersGameStats[characterId];
		}

		public void UpdateShootsInBoundsPerformedStats(Character shooter)
		{
			CharacterGameStats stats = GetStats(shooter);
			if (stats != null)
			{
				stats.ShootsInBounds++;
			}
		}
		
		public void UpdateShootsPerformedStats(Character shooter)
		{
			CharacterGameStats stats = GetStats(shooter);
			if (stats != null)
			{
				stats.TotalShoots++;
			}
		}

		/// <summary>
		/// Nothing is recorded without a scorer. An own goal counts in OwnGoalsScored instead of
		/// GoalsScored, yet the passer gets an assist in both cases; a null passer ends the method
		/// once the scorer is counted.
		/// </summary>
		public void UpdateGoalScoredStats(Character scorer, Character passer, int scoringTeam, bool isOwnGoal)
		{
			if (scorer != null)
			{
				CharacterGameStats stats = GetStats(scorer);
				if (stats != null)
				{
					if (!isOwnGoal)
					{
						stats.GoalsScored++;
					}
					else
					{
						stats.OwnGoalsScored++;
					}
				}

				if (passer == null)
				{
					return;
				}

				stats = GetStats(passer);
				if (stats != null)
				{
					stats.AssistsCnt++;
				}
			}
		}

		public void UpdateChargePerformedStats(Character charger)
		{
			CharacterGameStats stats = GetStats(charger);
			if (stats != null)
			{
				stats.ChargesCnt++;
			}
		}

		public void UpdateChargeTakenStats(Character charger)
		{
			CharacterGameStats stats = GetStats(charger);
			if (stats != null)
			{
				stats.WasChargedCnt++;
			}
		}
	
		public void UpdateFaceoffPerformedStats(Character faceoffCharacter)
		{
			CharacterGameStats stats = GetStats(faceoffCharacter);
			if (stats != null)
			{
				stats.TotalFaceoffs++;
			}
		}

		public void UpdateFaceoffWonStats(Character faceoffCharacter)
		{
			CharacterGameStats stats = GetStats(faceoffCharacter);
			if (stats != null)
			{
				stats.FaceOffWon++;
			}
		}

		public void UpdateGoalStopStats(Character goalKeeper)
		{
		}

		/// <summary>
		/// Computes the goal stops for all goal keepers
		/// </summary>
		public void ComputeGoalKeepersStops(TeamData[] teams, GameMatchConfiguration gameMatchConfiguration)
		{
			for (int i = 0; i < 2; i++)
			{
				TeamData teamData = teams[i];
				for (int j = teamData.TeamMates.Length - 1; j > -1; j--)
				{
					if (teamData.TeamMates[j].IsGoalKeeper)
					{
						ComputeGoalStops(teamData.TeamMates[j], teams, gameMatchConfiguration);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Computes the gopal stop for a specific goal keeper, considering the number of goal and shoots on the opponent team.
		/// </summary>
		public void ComputeGoalStops(Character goalKeeper, TeamData[] teams, GameMatchConfiguration gameMatchConfiguration)
		{
			int teamMatchId = goalKeeper.TeamMatchId;
			
			//Get opponent team
			RuntimeTeamConfig opponentTeamConfig = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(teamMatchId == 0 ? 1 : 0);
			
			//Compute stops
			int cumulatedOpponentShootCnt = 0;
			int cumulatedOpponentGoalCnt = 0;
			for (int i = opponentTeamConfig.GetSelectedCharactersCnt() - 1; i > -1; i--)
			{
				CharacterRuntimeData charRuntimeData = opponentTeamConfig.GetSelectionTeammateRuntimeData(i);
				if (!charRuntimeData.HasPlayedCurrentMatch)
				{
					continue;
				}

				CharacterGameStats stats = GetStats(charRuntimeData.CharacterId);
				if (stats != null)
				{
					cumulatedOpponentShootCnt += stats.ShootsInBounds;
					cumulatedOpponentGoalCnt += stats.GoalsScored;
				}
			}

			CharacterGameStats gkStats = GetStats(goalKeeper);
			gkStats.ComputedGoalStops = cumulatedOpponentShootCnt - cumulatedOpponentGoalCnt;
			gkStats.CumulatedShootsInBounds = cumulatedOpponentShootCnt;
		}

		/// <summary>
		/// periodCtr runs over the two teams and indexes both m_summaryGameStats and Score. Example
		/// for period 2: a score of 5 with 3 goals already recorded stores 2 goals, and a
		/// TotalShoots of 12 after 4 and 5 shoots in periods 0 and 1 stores 3. TotalGoals then
		/// becomes 5, while TotalShoots is left unchanged.
		/// </summary>
		public void UpdateSummaryStats(int currentPeriodIdx, GameMatchConfiguration gameMatchConfiguration)
		{
			for (int periodCtr = 0; periodCtr < 2; periodCtr++)
			{
				SummaryGameStats summaryStats = m_summaryGameStats[periodCtr];
				
				int teamGoalsCnt = gameMatchConfiguration.Score[periodCtr];
				// Earlier periods must already be filled, since their sum is subtracted from the
				// running total.
				int previousPeriodsShootsCnt = 0;
				for (int i = 0; i < currentPeriodIdx; i++)
				{
					previousPeriodsShootsCnt += summaryStats.ShootsPerPeriod[i];
				}

				summaryStats.GoalsPerPeriod[currentPeriodIdx] = teamGoalsCnt - summaryStats.TotalGoals;
				summaryStats.ShootsPerPeriod[currentPeriodIdx] = summaryStats.TotalShoots - previousPeriodsShootsCnt;

				summaryStats.TotalGoals = teamGoalsCnt;
			}
		}

		/// <summary>
		/// Both lists are read up to the count of shootsPerPeriod, so goalsPerPeriod must be at
		/// least that long, and neither may exceed the period count. The totals are recomputed from
		/// the loaded values.
		/// </summary>
		public void LoadSummaryStats(int teamMatchId, List<int> shootsPerPeriod, List<int> goalsPerPeriod)
		{
			//Load data from previous checkpoint
			SummaryGameStats summaryStats = m_summaryGameStats[teamMatchId];
			
			int loadedPeriodsCnt = shootsPerPeriod.Count;
			int totalShootsCnt = 0;
			int totalGoalsCnt = 0;
			for (int i = 0; i < loadedPeriodsCnt; i++)
			{
				summaryStats.ShootsPerPeriod[i] = shootsPerPeriod[i];
				totalShootsCnt += summaryStats.ShootsPerPeriod[i];
				summaryStats.GoalsPerPeriod[i] = goalsPerPeriod[i];
				totalGoalsCnt += summaryStats.GoalsPerPeriod[i];
			}
			summaryStats.TotalShoots = totalShootsCnt;
			summaryStats.TotalGoals = totalGoalsCnt;
		}
		
		public SummaryGameStats[] SummaryGameStats
		{ get { return m_summaryGameStats; } }
	}
}
