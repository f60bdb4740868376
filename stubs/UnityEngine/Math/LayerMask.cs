// Stand-in for UnityEngine.LayerMask (the engine's 32-bit set of layers): its bits. A JSON asset
// gives it as {"value": bits}.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct LayerMask
	{
		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public override string ToString() { return m_Mask.ToString(); }
	}
}
