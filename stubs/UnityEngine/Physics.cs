// Stand-in for UnityEngine.Physics (the engine's physics scene): stepped by the stand-in's Engine
// after each FixedUpdate. Each step moves every simulated Rigidbody by its velocity (and gravity),
// then sends the trigger and collision messages of the colliders whose world bounds overlap.
// Raycasts test the colliders' world bounds. No collision response.
namespace UnityEngine
{
	public static partial class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>Whether raycasts hit triggers when asked with QueryTriggerInteraction.UseGlobal.</summary>
		public static bool queriesHitTriggers { get; set; } = true;

		/// <summary>Advances the physics scene by step seconds.</summary>
		public static void Simulate(float step)
		{
			Rigidbody.s_all.RemoveAll(body => body.m_destroyed);
			foreach (Rigidbody body in Rigidbody.s_all.ToArray())
				if (body.IsSimulated)
					body.Step(step);
			UpdateContacts();
		}
	}
}
