// Stand-in for UnityEngine.Shader (the engine's GPU program asset): a named object; property names
// map to stable ids as the engine's PropertyToID does.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();
		private static readonly List<string> s_propertyNames = new List<string>();

		/// <summary>The shader of that name (made once; no program is compiled).</summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader shader;
			if (!s_found.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				s_found[name] = shader;
			}
			return shader;
		}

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

		public bool isSupported { get { return true; } }
	}
}
