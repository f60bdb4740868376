// Stand-in for UnityEngine.MeshFilter (the component that gives a renderer its mesh): sharedMesh
// is the asset; mesh is this object's own copy, made on first use as in the engine.
namespace UnityEngine
{
	public sealed partial class MeshFilter : Component
	{
		private Mesh m_sharedMesh;
		[System.NonSerialized] private bool m_ownsMesh;

		public Mesh sharedMesh
		{
			get { return m_sharedMesh; }
			set { m_sharedMesh = value; m_ownsMesh = false; }
		}

		public Mesh mesh
		{
			get
			{
				if (m_sharedMesh != null && !m_ownsMesh)
				{
					Mesh copy = Object.Instantiate(m_sharedMesh);
					copy.name = m_sharedMesh.name + " Instance";
					m_sharedMesh = copy;
					m_ownsMesh = true;
				}
				return m_sharedMesh;
			}
			set { m_sharedMesh = value; m_ownsMesh = value != null; }
		}
	}
}
