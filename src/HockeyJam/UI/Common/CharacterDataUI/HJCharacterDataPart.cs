using LanvaNix.UI.Common.CharacterDataUI;

namespace HockeyJam.UI.Common.CharacterDataUI
{
	/**
	 * Character panel UI part
	 */
	public class HJCharacterDataPart : CharacterDataPart
	{
	}
}
