// Stand-in for UnityEngine.Collision and ContactPoint (what the engine passes to OnCollisionEnter):
// made by the stand-in's Physics from two overlapping colliders' world bounds.
namespace UnityEngine
{
	public partial class Collision
	{
		private readonly Collider m_collider;
		private readonly Vector3 m_relativeVelocity;
		private readonly ContactPoint[] m_contacts;

		/// <summary>A collision as seen by the receiver: collider is the other one.</summary>
		internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			m_collider = other;
			m_relativeVelocity = relativeVelocity;
			m_contacts = contacts;
		}

		public Collider collider { get { return m_collider; } }

		public GameObject gameObject { get { return m_collider != null ? m_collider.gameObject : null; } }

		public Vector3 relativeVelocity { get { return m_relativeVelocity; } }

		public ContactPoint[] contacts { get { return m_contacts; } }
	}

	public partial struct ContactPoint
	{
		private readonly Vector3 m_point;
		private readonly Vector3 m_normal;

		internal ContactPoint(Vector3 point, Vector3 normal)
		{
			m_point = point;
			m_normal = normal;
		}

		public Vector3 point { get { return m_point; } }

		/// <summary>Points from the other collider towards this one.</summary>
		public Vector3 normal { get { return m_normal; } }
	}
}
