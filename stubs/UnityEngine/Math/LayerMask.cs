// Stand-in for UnityEngine.LayerMask (the engine's 32-bit set of layers), converting implicitly to
// and from int; layer names come from the engine's built-in layers. A JSON asset gives it as
// {"value": bits}.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct LayerMask
	{
		private int m_Mask;

		// The engine's built-in layers; the others are unnamed.
		private static readonly string[] s_layerNames =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
		};

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask mask = new LayerMask(); mask.m_Mask = intVal; return mask; }

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < s_layerNames.Length ? s_layerNames[layer] : "";
		}

		/// <summary>The index of a named layer, or -1.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < s_layerNames.Length; i++)
				if (s_layerNames[i] == layerName) return i;
			return -1;
		}

		/// <summary>The mask of the named layers (unknown names are left out).</summary>
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null) throw new ArgumentNullException("layerNames");
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}

		public override string ToString() { return m_Mask.ToString(); }
	}
}
