using UnityEngine;
using System.Collections.Generic;
using UnityCustom.StructUtils;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Saves.TeamSaves;
using LanvaNix.GameManagement.GameModes.TeamSimulation;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.Characteristics;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement.GameModes.GameModesSettings;

namespace LanvaNix.GameManagement.GameModes.MatchSimulation {
	/// <summary>
	/// Custom implementation of a <see cref="IMatchSimulator"/>.
	/// Child class of <see cref="IMatchSimulator"/> that simulate a match considering the characteristics of both teams present on it.
	/// As the team characteristics can change during the match (for example due to stamina lost), the simulation is
	/// done period by period, and the team characteristics averages are updated before each new period.
	/// Note: A instance of this script should exist in the game. It's recommended to have only one simulator per game use.
	/// </summary>
	[CreateAssetMenu(fileName = "matchSimulator", menuName = "LanvaNix/Game Management/Game Modes settings/Match simulation/Match Simulator")]
    public class MatchSimulator : IMatchSimulator {

		public class TeamInfo {
			/// <summary>
			/// Runtime config of the team whose info should be stored here.
			/// </summary>
			public RuntimeTeamConfig m_runtimeTeamConfig;
			/// <summary>
			/// Contains the saved data about the team selection, status and so on.
			/// Can be null in player match mode or if the saved data is not used in this match mode.
			/// </summary>
			public TeamSaveObject m_teamSaveObject;
			/// <summary>
			/// Teams characteristic modifiers for random stuff.
			/// </summary>
			public CharacterCharacteristicsModifiersSettings m_teamCharacteristicsModifiers;
			/// <summary>
			/// Contain the characters currently on the field, according to their position in the roster.
			/// Thanks to this list, the use of field list for computing team characteristic averages will not have an impact on the roster and vice-versa.
			/// Out-of-range values are stored at the end of the list (i.e. bench). 
			/// Note: availability is not considered here.
			/// </summary>
			public List<int> m_currentOrderedSelection;
			/// <summary>
			/// Average of team mate offensive characteristics.
			/// </summary>
			public float m_offensiveCharacteristicsAverage;
			/// <summary>
			/// Average of team mate defensive characteristics.
			/// </summary>
			public float m_defensiveCharacteristicsAverage;
			/// <summary>
			/// Average goalkeeper characteristics.
			/// </summary>
			public float m_goalCharacteristicsAverage;
			/// <summary>
			/// Add a "semi-random" factor to the team characteristics. This value remains the same for the whole match.
			/// </summary>
			public float m_randomStrengthCoef;
			/// <summary>
			/// Nb of actions missed by this team in the ongoing period.
			/// </summary>
			public int m_periodStoppedActionsCnt;

			/// <summary>
			/// Clears the save object and modifiers so no data from the previous match leaks in;
			/// SimulateMatch sets them again afterwards only when saved data is used.
			/// </summary>
			public void Init(RuntimeTeamConfig teamConfig, float strengthCoef) {
				m_runtimeTeamConfig = teamConfig;
				m_randomStrengthCoef = strengthCoef;
				m_teamSaveObject = null;
				m_offensiveCharacteristicsAverage = 0;
				m_defensiveCharacteristicsAverage = 0;
				m_goalCharacteristicsAverage = 0;
				m_teamCharacteristicsModifiers = null;
				InitSelection();
			}

			private void InitSelection() {
				if (m_currentOrderedSelection == null) {
					m_currentOrderedSelection = new List<int>();
				} else {
					m_currentOrderedSelection.Clear();
				}
			}

			public void RefreshTeamCharacteristicsAverage(ICharacterStaminaComputer staminaComputer,
				CharacterCharacteristicsSettings characterCharacteristicsSettings, CharacterPlayerTypesSettings characterPlayerTypesSettings, int playingCharacters) {
				m_offensiveCharacteristicsAverage = 0;
				m_defensiveCharacteristicsAverage = 0;
				m_goalCharacteristicsAverage = 0;
				int defensiveType = characterPlayerTypesSettings.GetMainDefensiveType();
				int offensiveType = characterPlayerTypesSettings.GetMainOffensiveType();
				int teamCnt = 0;
				for (int i = 0; i < playingCharacters; i++) {
					var teamMate = m_runtimeTeamConfig.GetTeammateRuntimeDataFromRosterIdx(m_currentOrderedSelection[i]);
					if (teamMate.IsGoalKeeper) {
						// Assigned, not summed: when several goalkeepers are in the first slots,
						// the last one wins.
						m_goalCharacteristicsAverage = staminaComputer.GetCurrentAverage(teamMate, characterCharacteristicsSettings);
					}
					else {
						m_offensiveCharacteristicsAverage += staminaComputer.GetCurrentAverage(teamMate, characterCharacteristicsSettings, offensiveType);
						m_defensiveCharacteristicsAverage += staminaComputer.GetCurrentAverage(teamMate, characterCharacteristicsSettings, defensiveType);
						if (m_teamCharacteristicsModifiers != null) {
							m_offensiveCharacteristicsAverage += characterCharacteristicsSettings.GetAverageForType(m_teamCharacteristicsModifiers.Modifiers, offensiveType);
							m_defensiveCharacteristicsAverage += characterCharacteristicsSettings.GetAverageForType(m_teamCharacteristicsModifiers.Modifiers, defensiveType);
						}
						// The match-wide random coef is added once per field player, so after the
						// division it lifts each average by exactly that coef.
						m_offensiveCharacteristicsAverage += m_randomStrengthCoef;
						m_defensiveCharacteristicsAverage += m_randomStrengthCoef;
						teamCnt++;
					}
				}
				// Divides by field players only; the goalkeeper is kept apart. With no field
				// player in the first slots, teamCnt stays 0 and the float division gives NaN or
				// infinity.
				m_offensiveCharacteristicsAverage /= teamCnt;
				m_defensiveCharacteristicsAverage /= teamCnt;
			}
		}

		#region Public
		#endregion
		#region Protected NonSerialized

		[System.NonSerialized]
		private MatchDataSaveObject m_matchDataSaveObject;
		private TeamInfo[] m_teamsInfo;
		[System.NonSerialized]
		private int m_playingCharacters;
		[System.NonSerialized]
		private CharacterCharacteristicsSettings m_characterCharacteristicsSettings;
		[System.NonSerialized]
		private CharacterPlayerTypesSettings m_characterTypesSettings;
		[System.NonSerialized]
		private ITeamSimulator m_teamSimulator;
		[System.NonSerialized]
		private ICharacterStaminaComputer m_staminaComputer;
		#endregion Protected NonSerialized

		#region Protected Serialized Normal
		[Header("Simulation data")]
		/// <summary>
		/// Define the bounds of random number generator for the nb of goal-scoring actions per period.
		/// The more goal actions per period and the higher the score will be.
		/// </summary>
		[SerializeField]
		private IntVector2 m_goalActionsPerPeriodRange = new IntVector2(10, 15);
		/// <summary>
		/// Define the boundaries of the coef that members of this team will use for the whole match.
		/// A higher coef than its counterpart will gave to a team an edge in the simulation.
		/// </summary>
		[SerializeField]
		private Vector2 m_strengthCoefRange = new Vector2(0, 1);
		/// <summary>
		/// Define the bonus for the simulated offensive characteristics average (use for a goal action) 
		/// for a single goal-scoring action.
		/// </summary>
		[SerializeField]
		private float m_offensiveBonus = 2;
		/// <summary>
		/// Multiplier for <see cref="m_offensiveBonus"/>.
		/// Temporarily increase the efficiency of a team's strike force.
		/// </summary>
		[SerializeField]
		private float m_offensiveBonusMultiplier = 1;
		/// <summary>
		/// Nb of actions with different teams a team can lose before finally de actions changes possession
		/// for this period.
		/// </summary>
		[SerializeField]
		private int m_goalTriesPerActions = 3;

		[Header("Stamina use")]
		/// <summary>
		/// A value between this range [x, y] will be picked to compute stamina lost at the end of period.
		/// </summary>
		[SerializeField]
		private Vector2 m_staminaUsedPerAction = new Vector2(0, 0.15f);

		[Header("Faceoff")]
		/// <summary>
		/// A bonus to use for the team who made the last action.
		/// </summary>
		[SerializeField]
		private float m_lastScorerFaceoffBonus = 1.2f;
		[System.NonSerialized]
		private int m_lastScorerTeamMatchId = -1;

		#endregion
		public override void SimulateMatch(MatchDataSaveObject matchDataSaveObject, GameMatchSettings matchSettings, IGameModeSettings gameModeSettings) {
			var aGlobal = Singleton<GlobalManager>.Instance;
			m_characterCharacteristicsSettings = aGlobal.CharacteristicsSettings;
			m_staminaComputer = aGlobal.StaminaComputer;
			m_characterTypesSettings = aGlobal.CharactersPlayerTypesSettings;

			var aGameModesManager = aGlobal.GameModesManager;
			m_teamSimulator = aGameModesManager.TeamSimulator;
			m_playingCharacters = aGameModesManager.PlayingCharacters;
			TeamsDatabaseManager teamsDatabaseManager = aGlobal.TeamDatabaseManager;

			// The two TeamInfo objects are built once and reused across matches; Init resets them
			// before each match.
			if (m_teamsInfo == null) {
				m_teamsInfo = new TeamInfo[2];
				m_teamsInfo[0] = new TeamInfo();
				m_teamsInfo[1] = new TeamInfo();
			}

			// Each team draws its own strength coef in the range, e.g. 0.3 for A and 0.8 for B,
			// kept for the whole match.
			TeamA.Init(teamsDatabaseManager.GetRuntimeTeamConfig(matchDataSaveObject.TeamIdA, false),
				Random.Range(m_strengthCoefRange.x, m_strengthCoefRange.y));
			TeamB.Init(teamsDatabaseManager.GetRuntimeTeamConfig(matchDataSaveObject.TeamIdB, false),
				Random.Range(m_strengthCoefRange.x, m_strengthCoefRange.y));

			if (gameModeSettings.UseSavedDataForAi) {
				var aGameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager;
				TeamA.m_teamSaveObject = aGameSavesManager.GetTeamSaveObject(matchDataSaveObject.TeamIdA);
				TeamB.m_teamSaveObject = aGameSavesManager.GetTeamSaveObject(matchDataSaveObject.TeamIdB);
				ChampionshipModeSettings championshipModeSettings = gameModeSettings as ChampionshipModeSettings;
				if (championshipModeSettings != null) {
					// Modifiers are read from the team save object, so this expects the save
					// manager to return a save for both team ids.
					TeamA.m_teamCharacteristicsModifiers = championshipModeSettings.GetCharacteristicsModifier(TeamA.m_teamSaveObject.ChampionshipCharacteristicsModifierId);
					TeamB.m_teamCharacteristicsModifiers = championshipModeSettings.GetCharacteristicsModifier(TeamB.m_teamSaveObject.ChampionshipCharacteristicsModifierId);
				}
			}

			m_matchDataSaveObject = matchDataSaveObject;
			// Scores are reset here because goals are added incrementally by SimulateWholeAction.
			m_matchDataSaveObject.TeamAScore = 0;
			m_matchDataSaveObject.TeamBScore = 0;
			m_lastScorerTeamMatchId = -1;

			for (int i = 0; i < matchSettings.PeriodsCnt; i++) {
				SimulateMatchPeriod(i);
			}

			// A draw always goes to extra time, which only ends once some action scores.
			if (m_matchDataSaveObject.TeamAScore == m_matchDataSaveObject.TeamBScore) {
				SimulateExtraTime();
			}

			m_matchDataSaveObject.TrySaveDataToMainSaver(null);
		}

		private void SimulateMatchPeriod(int periodIdx) {
			// The selection list is filled from the roster only in the first period; later periods
			// let the team simulator substitute in that same list.
			if (periodIdx == 0) {
				// Team line up for substitution only at the start of the match.
				for (int i = 0; i < 2; i++) {
					InitTeamSelection(m_teamsInfo[i]);
				}
			}
			else {
				for (int i = 0; i < 2; i++) {
					ProceedToSubstitution(m_teamsInfo[i]);
				}
			}

			for (int i = 0; i < 2; i++) {
				m_teamsInfo[i].m_periodStoppedActionsCnt = 0;
			}

			// Random.Range with ints excludes the upper bound, so the default (10, 15) gives 10 to
			// 14 actions.
			int goalActionsCnt = Random.Range(m_goalActionsPerPeriodRange.X, m_goalActionsPerPeriodRange.Y);
			for (int i = 0; i < goalActionsCnt; i++) {
				SimulateWholeAction();
			}

			LosePlayersStamina();
		}

		private void SimulateExtraTime() {
			for (int i = 0; i < 2; i++) {
				ProceedToSubstitution(m_teamsInfo[i]);
			}

			for (int i = 0; i < 2; i++) {
				m_teamsInfo[i].m_periodStoppedActionsCnt = 0;
			}

			// Repeats whole actions until one scores; each failed try still counts toward stamina
			// loss.
			while (!SimulateWholeAction()) {}

			LosePlayersStamina();
		}

		private void InitTeamSelection(TeamInfo team) {
			// The selection is filled from the roster whether or not saved data is used, and the
			// averages read the selection.
			var roster = team.m_runtimeTeamConfig.OrderedCharactersIdx;
			int rosterSize = roster.Count;
			for (int i = 0; i < rosterSize; i++) {
				team.m_currentOrderedSelection.Add(roster[i]);
			}
			team.RefreshTeamCharacteristicsAverage(m_staminaComputer,
				m_characterCharacteristicsSettings, m_characterTypesSettings, m_playingCharacters);
		}

		private void ProceedToSubstitution(TeamInfo team) {
			m_teamSimulator.ProceedToSubstitutions(team.m_runtimeTeamConfig, team.m_currentOrderedSelection);
			team.RefreshTeamCharacteristicsAverage(m_staminaComputer,
				m_characterCharacteristicsSettings, m_characterTypesSettings, m_playingCharacters);
		}

		/// <summary>
		/// Do faceoff, then try to score. If the other team wins, try to score again (if less than max amount of try).
		/// </summary>
		/// <returns>End the match if true: a team score with a "goal" action.</returns>
		private bool SimulateWholeAction() {
			int attackTeamMatchId = GetFaceoffWinningTeam();
			// The scorer bonus is consumed by the face-off above, so it applies only to the
			// face-off right after a goal.
			m_lastScorerTeamMatchId = -1;

			// A missed try hands the attack to the other team; with the default of 3 tries,
			// possession goes A, B, A before the action ends without a goal.
			for (int i = 0; i < m_goalTriesPerActions; i++) {
				if (SimulateGoalAction(attackTeamMatchId)) {
					m_lastScorerTeamMatchId = attackTeamMatchId;

					if (attackTeamMatchId == 0) {
						m_matchDataSaveObject.TeamAScore++;
					} else {
						m_matchDataSaveObject.TeamBScore++;
					}
					return true;
				} else {
					m_teamsInfo[attackTeamMatchId].m_periodStoppedActionsCnt++;
					attackTeamMatchId = (attackTeamMatchId == 0) ? 1 : 0;
				}
			}

			return false;
		}

		private bool SimulateGoalAction(int offensiveTeamMatchId) {
			TeamInfo offTeamInfo = m_teamsInfo[offensiveTeamMatchId];
			TeamInfo deffTeamInfo = m_teamsInfo[offensiveTeamMatchId == 1 ? 0 : 1];

			// The flat bonus lets an attack beat a stronger defence, e.g. bonus 2 and offence roll
			// 1.5 give 3.5 against any defence roll below it.
			float offStrength = (m_offensiveBonus + Random.Range(0f, offTeamInfo.m_offensiveCharacteristicsAverage)) * 
				m_offensiveBonusMultiplier;
			float defStrength = Random.Range(0f, deffTeamInfo.m_defensiveCharacteristicsAverage);

			// The attack must beat both the defence roll and the goalkeeper roll; ties go to the
			// attack.
			if (defStrength > offStrength) {
				return false;
			}
			float offGkStrength = Random.Range(0f, deffTeamInfo.m_goalCharacteristicsAverage);
			if (offGkStrength > offStrength) {
				return false;
			}
			return true;
		}

		private int GetFaceoffWinningTeam() {
			// Ties go to team A.
			if (GetFaceoffSuccessCoef(0) >= GetFaceoffSuccessCoef(1)) {
				return 0;
			} else {
				return 1;
			}
		}

		private float GetFaceoffSuccessCoef(int teamMatchId) {
			TeamInfo teamInfo = m_teamsInfo[teamMatchId];
			// The face-off is taken by the player in the last playing slot of the current
			// selection.
			CharacterRuntimeData lastAttacker = GetCharacterRuntimeData(teamInfo, m_playingCharacters - 1);
			CharacterCharacteristicsValues charVals = lastAttacker.CharacterData.CharacteristicValues;
			// Init is called on the character's stored values before reading the face-off
			// characteristic.
			charVals.Init();
			CharacterCharacteristicsValues.CharacteristicValue faceoffChar = charVals.FaceOff;
			float charStamina = m_staminaComputer.GetCharacModifier(lastAttacker);
			float modifierForType = teamInfo.m_randomStrengthCoef;
			if (teamInfo.m_teamCharacteristicsModifiers != null) {
				// When team modifiers exist, they replace the random strength coef instead of
				// adding to it.
				modifierForType = teamInfo.m_teamCharacteristicsModifiers.Modifiers[faceoffChar.Characteristic.CharacteristicId];
			}
			float faceoffWeightedStrength = faceoffChar.GetLinearSuccessCoef(charStamina, modifierForType);
			if (teamMatchId == m_lastScorerTeamMatchId) {
				faceoffWeightedStrength *= m_lastScorerFaceoffBonus;
			}
			return faceoffWeightedStrength;
		}

		private void LosePlayersStamina() {
			for (int i = 0; i < 2; i++) {
				TeamInfo teamInfo = m_teamsInfo[i];
				// Stamina loss scales with the failed tries counted this period, not with the
				// actions played: each counted try draws one amount per field player.
				int lostPeriods = teamInfo.m_periodStoppedActionsCnt;
				for (int j = 0; j < m_playingCharacters; j++) {
					var teamMate = GetCharacterRuntimeData(teamInfo, j);
					float lostStamina = 0;
					if (!teamMate.IsGoalKeeper) {
						// E.g. 4 failed tries with the default range (0, 0.15) cost each field
						// player between 0 and 0.6 stamina; goalkeepers lose none.
						for (int k = 0; k < lostPeriods; k++) {
							lostStamina += Random.Range(m_staminaUsedPerAction.x, m_staminaUsedPerAction.y);
						}
						teamMate.LoseStamina(lostStamina);
					}
				}
			}
		}

		/// <summary>
		/// Maps a slot of the current selection to the roster index, then to the runtime data, so
		/// substitutions never reorder the roster itself.
		/// </summary>
		private CharacterRuntimeData GetCharacterRuntimeData(TeamInfo teamInfo, int selectionIdx) {
			return teamInfo.m_runtimeTeamConfig.GetTeammateRuntimeDataFromRosterIdx(teamInfo.m_currentOrderedSelection[selectionIdx]);
		}
		#region Accessors

		public TeamInfo TeamA {
			get { return m_teamsInfo[0]; }
		}
		public TeamInfo TeamB {
			get { return m_teamsInfo[1]; }
		}
		#endregion
	}
}
