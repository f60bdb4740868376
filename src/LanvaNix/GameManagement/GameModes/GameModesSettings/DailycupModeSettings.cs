using UnityEngine;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings
{
	/// <summary>
	/// Uses only the base mode settings and rules.
	/// </summary>
	[CreateAssetMenu(fileName = "dailycupModeSettings", menuName = "LanvaNix/Game Management/Game Modes settings/Dailycup Mode Settings")]
	public class DailycupModeSettings : IGameModeSettings
	{
		/// <summary>
		/// Phases of the daily cup series: a single phase holding all the cup's matches.
		/// </summary>
		public enum GamePhases
		{
			DAILYCUP_SERIES = 0
		}
	}
}
