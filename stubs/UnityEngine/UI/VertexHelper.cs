// Stand-in for UnityEngine.UI.VertexHelper (the engine's builder of a UI mesh): it keeps the
// vertices and triangles added to it.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class VertexHelper
	{
		private readonly List<UIVertex> m_Verts = new List<UIVertex>();
		private readonly List<int> m_Indices = new List<int>();

		public int currentVertCount { get { return m_Verts.Count; } }

		public int currentIndexCount { get { return m_Indices.Count; } }

		public void Clear()
		{
			m_Verts.Clear();
			m_Indices.Clear();
		}

		public void AddVert(UIVertex v) { m_Verts.Add(v); }

		public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
		{
			UIVertex v = UIVertex.simpleVert;
			v.position = position;
			v.color = color;
			v.uv0 = uv0;
			m_Verts.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			m_Indices.Add(idx0);
			m_Indices.Add(idx1);
			m_Indices.Add(idx2);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }
	}
}
