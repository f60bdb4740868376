/*
 * A stateless helper for game modes that moves per-teammate data between a runtime team
 * configuration, the saves and the teams database. It applies the between-match stamina
 * regeneration and forwards team work to an ITeamSimulator. Each loop visits the selected
 * teammates from the last to the first. For the player's team, only the stamina regeneration is
 * applied, and the simulator is used for AI teams only in the period-end and match-end steps.
 */
using System.Collections.Generic;

using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement.CharactersStamina;
using LanvaNix.GameManagement.GameModes.TeamSimulation;
using LanvaNix.Saves;
using LanvaNix.Saves.TeamSaves;

using UnityCustom.Saves;

namespace LanvaNix.GameManagement.GameModes.GameModesModule
{
	public class TeamsManagementModule
	{
		/// <summary>
		/// Writes each selected teammate's match data into its save object. A save object must
		/// exist for every selected character id, because the lookup result is used without a null
		/// check.
		/// </summary>
		public void SaveTeamData(RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager)
		{
			for (int i = runtimeTeamConfig.GetSelectedCharactersCnt() - 1; i > -1; i--)
			{
				CharacterRuntimeData characterRuntimeData = runtimeTeamConfig.GetSelectionTeammateRuntimeData(i);

				int characterId = characterRuntimeData.CharacterId;
				PlayingCharacterSaveObject playingCharacterSaveObject = gameSavesManager.GetPlayingCharacterSaveObject(characterId);
				playingCharacterSaveObject.UpdateMatchData(characterRuntimeData);
			}
		}

		/// <summary>
		/// The inverse of SaveTeamData: fills each selected teammate's runtime data from its save
		/// object.
		/// </summary>
		public void LoadTeammatesData(RuntimeTeamConfig teamConfiguration, GameSavesManager gameSavesManager)
		{
			for (int i = teamConfiguration.GetSelectedCharactersCnt() - 1; i > -1; i--)
			{
				CharacterRuntimeData characterRuntimeData = teamConfiguration.GetSelectionTeammateRuntimeData(i);

				PlayingCharacterSaveObject playingCharacterSaveObject = gameSavesManager.GetPlayingCharacterSaveObject(characterRuntimeData.CharacterId);
				characterRuntimeData.LoadData(playingCharacterSaveObject);
			}
		}

		/// <summary>
		/// Resets each selected teammate to the database defaults and ignores any saved data.
		/// </summary>
		public void LoadDefaultTeammatesData(RuntimeTeamConfig teamConfiguration, TeamsDatabaseManager teamsDatabaseManager)
		{
			for (int i = teamConfiguration.GetSelectedCharactersCnt() - 1; i > -1; i--)
			{
				CharacterRuntimeData characterRuntimeData = teamConfiguration.GetSelectionTeammateRuntimeData(i);
				teamsDatabaseManager.SetCharacterDataDefaultValues(characterRuntimeData);
			}
		}

		/// <summary>
		/// Period-end simulation happens only for AI teams.
		/// </summary>
		public void OnTeamPeriodEnd(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager, ITeamSimulator teamSimulator, bool isPlayerTeam)
		{
			if (!isPlayerTeam)
			{
				teamSimulator.OnMatchPeriodEnd(runtimeTeamConfig, teamsDatabaseManager);
			}
		}

		/// <summary>
		/// Both teams regain the same fixed stamina after every match. For AI teams, the simulator
		/// then finishes the match, tries unlocks, and picks the next selection, in that order.
		/// </summary>
		public void OnTeamFinishedMatch(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager, ITeamSimulator teamSimulator, bool isPlayerTeam)
		{
			CharactersStaminaManager staminaManager = GlobalManager.Instance.StaminaManager;
			float staminaRegeneration = staminaManager.StaminaRegenerationSettings.IntermatchRegeneration;
			for (int i = runtimeTeamConfig.GetSelectedCharactersCnt() - 1; i > -1; i--)
			{
				runtimeTeamConfig.GetSelectionTeammateRuntimeData(i).AddStamina(staminaRegeneration);
			}

			if (!isPlayerTeam)
			{
				teamSimulator.OnMatchFinished(runtimeTeamConfig, teamsDatabaseManager);
				teamSimulator.TryUnlockTeammates(runtimeTeamConfig, teamsDatabaseManager);
				teamSimulator.UpdateNewMatchTeamSelection(runtimeTeamConfig, IGameSavesManager.Instance as GameSavesManager);
			}
		}

		/// <summary>
		/// The remaining methods pass their arguments straight through to the simulator.
		/// </summary>
		public void UpdateTeamSelection(ITeamSimulator teamSimulator, RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager, bool useSavedData, bool generateSelection, bool saveTeamsSaveobject = true)
		{
			teamSimulator.UpdateNewMatchTeamSelection(runtimeTeamConfig, gameSavesManager, useSavedData, generateSelection, saveTeamsSaveobject);
		}

		public void ProceedToSubstitutions(ITeamSimulator teamSimulator, RuntimeTeamConfig runtimeTeamConfig, List<int> newOrderedSelection)
		{
			teamSimulator.ProceedToSubstitutions(runtimeTeamConfig, newOrderedSelection);
		}
		
		public bool IsTeamSelectionValid(ITeamSimulator teamSimulator, RuntimeTeamConfig teamConfig,
			GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager, bool useSavedData, bool isAiTeam)
		{
			return teamSimulator.IsTeamSelectionValid(teamConfig, gameSavesManager, teamsDatabaseManager, useSavedData, isAiTeam);
		}
	}
}
