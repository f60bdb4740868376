// Stand-in for UnityEngine.Mesh (the engine's geometry asset): holds its vertices, triangles and
// uvs, and works out its bounds. Nothing is drawn; a blank mesh is empty.
namespace UnityEngine
{
	public sealed partial class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private Vector2[] m_uv = new Vector2[0];
		private int[] m_triangles = new int[0];
		private Bounds m_bounds;

		public Mesh() { }

		/// <summary>Copies come out of the getters, as in the engine: change them and set them back.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); }
		}

		public int vertexCount { get { return m_vertices.Length; } }

		public Vector2[] uv
		{
			get { return (Vector2[])m_uv.Clone(); }
			set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public int[] triangles
		{
			get { return (int[])m_triangles.Clone(); }
			set { m_triangles = value != null ? (int[])value.Clone() : new int[0]; }
		}

		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0)
			{
				m_bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds bounds = new Bounds(m_vertices[0], Vector3.zero);
			for (int i = 1; i < m_vertices.Length; i++)
				bounds.Encapsulate(m_vertices[i]);
			m_bounds = bounds;
		}
	}
}
