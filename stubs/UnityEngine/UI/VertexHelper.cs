// Stand-in for UnityEngine.UI.VertexHelper (the engine's builder of a UI mesh): nothing is drawn,
// so the vertices and triangles added to it are not kept.

namespace UnityEngine.UI
{
	public partial class VertexHelper
	{
		public void Clear() { }

		public void AddVert(UIVertex v) { }

		public void AddTriangle(int idx0, int idx1, int idx2) { }
	}
}
