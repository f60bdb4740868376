// Stand-in for UnityEngine.Physics' queries (Raycast, RaycastNonAlloc) and IgnoreCollision: a ray
// is tested against the live colliders' world bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics
	{
		/// <summary>Collider pairs that never touch (IgnoreCollision), by instance ids, smaller first.</summary>
		private static readonly HashSet<long> s_ignored = new HashSet<long>();

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			long key = PairKey(collider1, collider2);
			if (ignore) s_ignored.Add(key);
			else s_ignored.Remove(key);
		}

		internal static long PairKey(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { long t = x; x = y; y = t; }
			return (x << 32) | (y & 0xffffffffL);
		}

		// ---- Raycasts ------------------------------------------------------------------------
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = RaycastAllSorted(ray, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		/// <summary>Fills results with the nearest hits (as many as fit) and returns how many.</summary>
		public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = RaycastAllSorted(ray, maxDistance, layerMask, queryTriggerInteraction);
			int count = Mathf.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++)
				results[i] = hits[i];
			return count;
		}

		private static List<RaycastHit> RaycastAllSorted(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction query)
		{
			bool hitTriggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			List<RaycastHit> hits = new List<RaycastHit>();
			Collider.s_all.RemoveAll(c => c.m_destroyed);
			foreach (Collider collider in Collider.s_all.ToArray())
			{
				if (!collider.IsLive) continue;
				if (collider.isTrigger && !hitTriggers) continue;
				if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (RaycastCollider(collider, ray, maxDistance, out hit))
					hits.Add(hit);
			}
			// Hits come back sorted nearest first, an order Unity does not give RaycastNonAlloc's
			// results.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		/// <summary>The ray against one collider's world bounds (slab test); a ray starting inside hits at distance 0.</summary>
		internal static bool RaycastCollider(Collider collider, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			// The ray is tested against the collider's axis-aligned world bounds, so a sphere or
			// rotated box is hit as that box, unlike Unity, which tests the actual shape.
			Bounds box = collider.bounds;
			Vector3 min = box.min, max = box.max;
			Vector3 origin = ray.origin, direction = ray.direction;
			float enter = 0f, exit = maxDistance;
			int enterAxis = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Axis(origin, axis), d = Axis(direction, axis), lo = Axis(min, axis), hi = Axis(max, axis);
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > enter) { enter = t1; enterAxis = axis; }
				if (t2 < exit) exit = t2;
				if (enter > exit) return false;
			}
			Vector3 normal = Vector3.zero;
			if (enterAxis >= 0)
			{
				float sign = Axis(direction, enterAxis) > 0f ? -1f : 1f;
				normal = enterAxis == 0 ? new Vector3(sign, 0f, 0f) : enterAxis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			}
			else
				normal = -direction;
			hit = new RaycastHit(origin + direction * enter, normal, enter);
			return true;
		}

		internal static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}
}
