/*
 * Declares the team-simulation hooks a game mode calls on a team around matches. These cover
 * stamina changes at the end of a period and of a match, random teammate unlocks, building or
 * restoring the lineup for a new match, substitutions into a caller-supplied ordered list, and a
 * validity check on the current selection. As a ScriptableObject it is created as an asset, and
 * concrete subclasses supply each abstract step.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Saves.TeamSaves;
using LanvaNix.Saves;

namespace LanvaNix.GameManagement.GameModes.TeamSimulation
{
    public abstract class ITeamSimulator : ScriptableObject
    {
        public abstract void OnMatchPeriodEnd(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager);
        

        public abstract void OnMatchFinished(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager);


        public abstract bool TryUnlockTeammates(RuntimeTeamConfig runtimeTeamConfig, TeamsDatabaseManager teamsDatabaseManager);


        public abstract void UpdateNewMatchTeamSelection(RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager, bool useSavedData, bool generateSelection, bool saveTeamsSaveobject = true);


        /// <summary>
        /// After a match: a new selection is generated and kept in the saves.
        /// </summary>
        public void UpdateNewMatchTeamSelection(RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager)
        {
            // Passes true for both useSavedData and generateSelection and keeps the default
            // saveTeamsSaveobject, so the generated selection is written to the saves.
            UpdateNewMatchTeamSelection(runtimeTeamConfig, gameSavesManager, true, true);
        }


        public abstract void ProceedToSubstitutions(RuntimeTeamConfig runtimeTeamConfig, List<int> newOrderedSelection);


        public abstract bool IsTeamSelectionValid(RuntimeTeamConfig teamConfig, GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager, bool useSavedData, bool isAiTeam);
    }
}
