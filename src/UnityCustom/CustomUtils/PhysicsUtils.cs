using UnityEngine;

namespace UnityCustom.CustomUtils
{
	public struct CustomCollision
	{
		private Vector3 m_normal;
		public Vector3 Normal
		{
			get { return m_normal; }
			set { m_normal = value; }
		}

		private Vector3 m_point;
		public Vector3 Point
		{
			get { return m_point; }
			set { m_point = value; }
		}

		private Vector3 m_relativeVelocity;
		public Vector3 RelativeVelocity
		{
			get { return m_relativeVelocity; }
			set { m_relativeVelocity = value; }
		}

		public Rigidbody OtherRigidBody
		{
			get { return m_otherCollider.attachedRigidbody; }
		}
		
		private Collider m_otherCollider;
		public Collider OtherCollider
		{
			get { return m_otherCollider; }
			set { m_otherCollider = value; }
		}
	}
	
	public static class PhysicsUtils
	{
		public static CustomCollision GetTriggerApproximateCollisionData(Collider collider1, Collider collider2)
		//collider1 is the analysed collider
		//First idea: The collision point is the point of the bounds of the first collider intersecting with a ray starting at the center of the second collider and going towards the direction between the first and second one
		{
			CustomCollision collisionData;
			collisionData = new CustomCollision();
			collisionData.OtherCollider = collider2;

			Vector3 posCollider1 = collider1.transform.position;
			Vector3 posCollider2 = collider2.transform.position;

			Vector3 diff = (posCollider1 - posCollider2);
			collisionData.Normal = diff.normalized;
			float rayLength;
			if(collider1.bounds.IntersectRay(new Ray(posCollider2, collisionData.Normal), out rayLength))
			{
				collisionData.Point = posCollider2 + collisionData.Normal * rayLength;
			}
			else
			{
				collisionData.Point = posCollider2 + diff * 0.5f;
			}

			collisionData.RelativeVelocity = GetRelativeVelocity(collider2.attachedRigidbody, collider1.attachedRigidbody);

			return collisionData;
		}

		public static Vector3 GetRelativeVelocity(Rigidbody body, Rigidbody other)
		{
			return (body != null ? body.velocity : Vector3.zero) - (other != null ? other.velocity : Vector3.zero);
		}
		
		public static Vector3 GetRelativeVelocityAtPoint(Rigidbody body, Rigidbody other, Vector3 point)
		{
			return body.GetPointVelocity(point) - other.GetPointVelocity(point);
		}

		public static bool IsLayerInMask(int layer, LayerMask mask)
		{
			return (mask.value & (1 << layer)) != 0;
		}
	}
}
