// Stand-in for UnityEngine.Cloth (the engine's cloth simulation) and ClothSphereColliderPair: the
// collider pairs the cloth is given are held (a pair keeps nothing: nothing reads it back); no
// cloth is simulated.
namespace UnityEngine
{
	public partial class Cloth : Component
	{
		private ClothSphereColliderPair[] m_sphereColliders = new ClothSphereColliderPair[0];

		public ClothSphereColliderPair[] sphereColliders
		{
			get { return m_sphereColliders; }
			set { m_sphereColliders = value ?? new ClothSphereColliderPair[0]; }
		}
	}

	public partial struct ClothSphereColliderPair
	{
		public ClothSphereColliderPair(SphereCollider a) { }
	}
}
