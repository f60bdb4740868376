// Stand-in for UnityEngine.Cloth (the engine's cloth simulation) and ClothSphereColliderPair: the
// colliders the cloth reacts to are held; no cloth is simulated.
namespace UnityEngine
{
	public partial class Cloth : Component
	{
		private bool m_enabled = true;
		private ClothSphereColliderPair[] m_sphereColliders = new ClothSphereColliderPair[0];

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		public ClothSphereColliderPair[] sphereColliders
		{
			get { return m_sphereColliders; }
			set { m_sphereColliders = value ?? new ClothSphereColliderPair[0]; }
		}
	}

	public partial struct ClothSphereColliderPair
	{
		public SphereCollider first;
		public SphereCollider second;

		public ClothSphereColliderPair(SphereCollider a) { first = a; second = null; }

		public ClothSphereColliderPair(SphereCollider a, SphereCollider b) { first = a; second = b; }
	}
}
