using UnityEngine;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Gameplay.Settings;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.GameManagement.GameModes.GameModesSettings;

namespace LanvaNix.GameManagement.GameModes.MatchSimulation {
	/// <summary>
	/// Custom implementation of a <see cref="IMatchSimulator"/>.
	/// Child class of <see cref="IMatchSimulator"/> that simulate a match as a combination of random algorithms.
	/// Note: A instance of this script should exist in the game. It's recommended to have only one simulator per game use.
	/// </summary>
	[CreateAssetMenu(fileName = "simpleMatchSimulator", menuName = "LanvaNix/Game Management/Game Modes settings/Match simulation/Simple Match Simulator")]
    public class SimpleMatchSimulator : IMatchSimulator {

		#region Public
		#endregion
		#region Protected NonSerialized
		#endregion
		
		#region Protected Serialized Normal
		[Header("Stamina lost")]
		/// <summary>
		/// Range of the stamina lost by each available team mate after a simulated match.
		/// </summary>
		[SerializeField]
		private Vector2 m_lostStaminaRange = new Vector2(0, 4);
		#endregion
		public override void SimulateMatch(MatchDataSaveObject matchDataSaveObject, GameMatchSettings matchSettings, IGameModeSettings gameModeSettings) {
			int points = 0;
			int pointsB = 0;
			bool usedExtraTime = false;
			for (int i = 0; i < matchSettings.PeriodsCnt; i++) {
				// Nested ranges skew each period toward low scores: the inner draw gives 0 to 4,
				// and the outer draw stays below it, so 0 to 3 points per period.
				points += Random.Range(0, Random.Range(0, 5));
				pointsB += Random.Range(0, Random.Range(0, 5));
			}

			// The extra-time flag is set for any draw when extra time is enabled, though points
			// are added only with the golden ball; otherwise the draw stands.
			if (points == pointsB && matchSettings.UseExtratimeIfDraw) {
				usedExtraTime = true;
				if (matchSettings.UseGoldenBallForExtraTime) {
					// The golden ball gives the extra point to one side on a coin flip.
					bool addPointsA = Random.Range(0f, 1f) < 0.5f;
					if (addPointsA) {
						points++;
					}
					else {
						pointsB++;
					}
				}
				else {

				}
			}

			matchDataSaveObject.TeamAScore = points;
			matchDataSaveObject.TeamBScore = pointsB;
			matchDataSaveObject.PlayedExtraTime = usedExtraTime;
			matchDataSaveObject.TrySaveDataToMainSaver(null);
			TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			// Stamina is applied only when saved AI data is used, after the scores are saved.
			if (gameModeSettings.UseSavedDataForAi) {
                LoseTeamStamina(matchDataSaveObject.TeamIdA, teamsDatabaseManager);
				LoseTeamStamina(matchDataSaveObject.TeamIdB, teamsDatabaseManager);
			}
		}

		private void LoseTeamStamina(int teamId, TeamsDatabaseManager teamsDatabaseManager) {
			var teamConfig = teamsDatabaseManager.GetTeamConfig(teamId);
			int rosterCnt = teamConfig.GetRosterSize();
			for (int i = rosterCnt - 1; i > -1; i--) {
				int teamMateIdx = teamConfig.TeamRoster[i];
				var teamMate = teamsDatabaseManager.GetCharacterRuntimeData(teamMateIdx);
				// Only roster members that can lose stamina and are available to play get tired;
				// each draws its own amount from the range.
				if (teamMate.CanLoseStamina() && teamMate.IsAvailableToPlay()) {
					teamMate.LoseStamina(Random.Range(m_lostStaminaRange.x, m_lostStaminaRange.y));
				}
			}
		}
	}	
}
