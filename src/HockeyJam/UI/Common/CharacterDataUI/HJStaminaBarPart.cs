/*
 * After the base setup, gives the stamina bar, which must be an HJStaminaBar, the color intervals
 * of the character's HJCharacterStaminaComputer, so its segments are colored with them.
 */
using HockeyJam.Gameplay.Characters.CharacterCharacteristics;
using LanvaNix.DatabaseManagement;
using LanvaNix.UI.Common.CharacterDataUI;

namespace HockeyJam.UI.Common.CharacterDataUI
{
	public class HJStaminaBarPart : StaminaBarPart
	{
		#region Public

		public override void Init( CharacterRuntimeData characterRuntimeData )
		{
			base.Init( characterRuntimeData );

			HJCharacterStaminaComputer staminaComputer = characterRuntimeData.StaminaComputer as HJCharacterStaminaComputer;
			(m_staminaBar as HJStaminaBar).ColorIntervals = staminaComputer.StaminaColorIntervals;
		}

		#endregion
	}
}
