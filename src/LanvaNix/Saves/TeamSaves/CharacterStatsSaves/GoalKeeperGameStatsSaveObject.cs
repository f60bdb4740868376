using System.Collections.Generic;

using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves
{
	/// <summary>
	/// Game stats of one goal keeper of a saved game.
	/// </summary>
	public class GoalKeeperGameStatsSaveObject : ICharacterGameStatsSaveObject
	{
		public GoalKeeperGameStatsSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
		:base(metaSaveObject, indexesData)
		{}
	}
}
