/*
 * Adds nothing to the base settings and only gives quick matches their own creatable asset type.
 */
using UnityEngine;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings
{
	[CreateAssetMenu(fileName = "quickMatchModeSettings", menuName = "LanvaNix/Game Management/Game Modes settings/Quick Match Mode Settings")]
	public class QuickMatchModeSettings : IGameModeSettings
	{
		
	}
}
