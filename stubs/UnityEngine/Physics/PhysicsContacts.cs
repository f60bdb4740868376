// Stand-in for the engine's contact reports: after each physics step, live colliders whose world
// bounds overlap (at least one of them on a Rigidbody, the pair not ignored) get OnTriggerEnter/
// Stay/Exit (one of them a trigger) or OnCollisionEnter/Stay/Exit (both solid, one body not
// kinematic), sent to the collider's object and to its body's object.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics
	{
		private struct Touch
		{
			public Collider A;
			public Collider B;
			public bool Trigger;
		}

		private static Dictionary<long, Touch> s_touching = new Dictionary<long, Touch>();

		private static void UpdateContacts()
		{
			Collider.s_all.RemoveAll(c => c.m_destroyed);
			List<Collider> colliders = new List<Collider>();
			List<Bounds> bounds = new List<Bounds>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider collider in Collider.s_all)
			{
				if (!collider.IsLive) continue;
				colliders.Add(collider);
				bounds.Add(collider.bounds);
				bodies.Add(collider.attachedRigidbody);
			}

			Dictionary<long, Touch> now = new Dictionary<long, Touch>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Rigidbody bodyA = bodies[i], bodyB = bodies[j];
					if (bodyA == null && bodyB == null) continue;
					if (ReferenceEquals(bodyA, bodyB)) continue;
					if (!Overlap(bounds[i], bounds[j])) continue;
					long key = PairKey(colliders[i], colliders[j]);
					if (s_ignored.Contains(key)) continue;
					bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
					if (!trigger && !IsDynamic(bodyA) && !IsDynamic(bodyB)) continue;
					now[key] = new Touch { A = colliders[i], B = colliders[j], Trigger = trigger };
				}

			Dictionary<long, Touch> before = s_touching;
			s_touching = now;
			foreach (KeyValuePair<long, Touch> pair in before)
				if (!now.ContainsKey(pair.Key) && pair.Value.A.IsLive && pair.Value.B.IsLive)
					Report(pair.Value, "Exit");
			foreach (KeyValuePair<long, Touch> pair in now)
				Report(pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
		}

		private static bool IsDynamic(Rigidbody body) { return body != null && !body.isKinematic; }

		private static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		private static void Report(Touch touch, string phase)
		{
			if (touch.Trigger)
			{
				Send(touch.A, "OnTrigger" + phase, touch.B);
				Send(touch.B, "OnTrigger" + phase, touch.A);
				return;
			}
			Send(touch.A, "OnCollision" + phase, MakeCollision(touch.A, touch.B));
			Send(touch.B, "OnCollision" + phase, MakeCollision(touch.B, touch.A));
		}

		/// <summary>The collision as the receiver sees it: the contact's normal points from the other collider to it.</summary>
		private static Collision MakeCollision(Collider self, Collider other)
		{
			Bounds a = self.bounds, b = other.bounds;
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			Vector3 min = new Vector3(Mathf.Max(aMin.x, bMin.x), Mathf.Max(aMin.y, bMin.y), Mathf.Max(aMin.z, bMin.z));
			Vector3 max = new Vector3(Mathf.Min(aMax.x, bMax.x), Mathf.Min(aMax.y, bMax.y), Mathf.Min(aMax.z, bMax.z));
			Vector3 point = (min + max) * 0.5f;
			Vector3 depth = max - min;
			Vector3 away = a.center - b.center;
			Vector3 normal;
			float penetration;
			if (depth.x <= depth.y && depth.x <= depth.z) { normal = new Vector3(away.x >= 0f ? 1f : -1f, 0f, 0f); penetration = depth.x; }
			else if (depth.y <= depth.z) { normal = new Vector3(0f, away.y >= 0f ? 1f : -1f, 0f); penetration = depth.y; }
			else { normal = new Vector3(0f, 0f, away.z >= 0f ? 1f : -1f); penetration = depth.z; }

			Rigidbody selfBody = self.attachedRigidbody, otherBody = other.attachedRigidbody;
			Vector3 selfVelocity = selfBody != null ? selfBody.velocity : Vector3.zero;
			Vector3 otherVelocity = otherBody != null ? otherBody.velocity : Vector3.zero;
			ContactPoint contact = new ContactPoint(point, normal);
			return new Collision(other, selfVelocity - otherVelocity, new ContactPoint[] { contact });
		}

		/// <summary>Sends a contact message to the collider's object, and to its body's object when that is another one.</summary>
		private static void Send(Collider receiver, string message, object argument)
		{
			GameObject go = receiver.gameObject;
			if (go == null || go.m_destroyed) return;
			Engine.SendMessage(go, message, argument);
			Rigidbody body = receiver.attachedRigidbody;
			if (body != null && body.gameObject != go && !body.gameObject.m_destroyed)
				Engine.SendMessage(body.gameObject, message, argument);
		}
	}
}
