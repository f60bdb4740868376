// Stand-in for UnityEngine.Shader (the engine's GPU program asset): a named object; property names
// map to stable ids as the engine's PropertyToID does.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		private static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();
		private static readonly List<string> s_propertyNames = new List<string>();

		/// <summary>A stable id for a property name: the same name always gives the same id.</summary>
		public static int PropertyToID(string name)
		{
			int id;
			if (!s_propertyIds.TryGetValue(name, out id))
			{
				id = s_propertyNames.Count + 1;
				s_propertyIds[name] = id;
				s_propertyNames.Add(name);
			}
			return id;
		}
	}
}
