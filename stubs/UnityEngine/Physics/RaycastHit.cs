// Stand-in for UnityEngine.RaycastHit (what a raycast found): filled by the stand-in's Physics.
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		private Vector3 m_point;
		private Vector3 m_normal;
		private float m_distance;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance)
		{
			m_point = point;
			m_normal = normal;
			m_distance = distance;
		}

		public Vector3 point { get { return m_point; } set { m_point = value; } }

		public Vector3 normal { get { return m_normal; } set { m_normal = value; } }

		public float distance { get { return m_distance; } set { m_distance = value; } }
	}
}
