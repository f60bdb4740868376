using UnityEngine;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings
{
	/// <summary>
	/// Uses only the base mode settings and rules.
	/// </summary>
	[CreateAssetMenu(fileName = "dailycupModeSettings", menuName = "LanvaNix/Game Management/Game Modes settings/Dailycup Mode Settings")]
	public class DailycupModeSettings : IGameModeSettings
	{
	}
}
