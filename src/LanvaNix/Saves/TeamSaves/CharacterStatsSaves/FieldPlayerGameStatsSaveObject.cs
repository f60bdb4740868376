using System.Collections.Generic;

using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves
{
	/// <summary>
	/// Game stats of one field player of a saved game.
	/// </summary>
	public class FieldPlayerGameStatsSaveObject : ICharacterGameStatsSaveObject
	{
		public FieldPlayerGameStatsSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
		:base(metaSaveObject, indexesData)
		{}
	}
}
