using UnityEngine;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameManagement.GameModes.GameModesSettings;

namespace LanvaNix.GameManagement.GameModes.MatchSimulation {
	/// <summary>
	/// Interface for a class allowing to simulate a match.
	/// Note: A instance of this script should exist in the game. It's recommended to have only one simulator per game use.
	/// </summary>
	public abstract class IMatchSimulator : ScriptableObject {
		/// <summary>
		/// Implementations write the final scores into the given save object and store it through
		/// its main saver.
		/// </summary>
		public abstract void SimulateMatch(MatchDataSaveObject matchDataSaveObject, GameMatchSettings matchSettings, IGameModeSettings gameModeSettings);
	}
}
