/*
 * Distance helpers: from a point to the border of an axis-aligned box measured on the XZ plane,
 * and from a point to an infinite line. The line helpers return true distances only when direction
 * has unit length.
 */
using UnityEngine;

namespace UnityCustom.CustomUtils
{
	public static class GeometryUtils
	{
		public static float SqrDistanceFromBorderAABBBounds2D(Bounds bounds, Vector3 position)
		{
			// Only the excess beyond the half-extent counts, clamped at 0, so points inside the
			// box give 0; y is ignored.
			float dx = Mathf.Max(Mathf.Abs(position.x - bounds.center.x) - bounds.extents.x, 0.0f);
			float dz = Mathf.Max(Mathf.Abs(position.z - bounds.center.z) - bounds.extents.z, 0.0f);
			return dx*dx + dz*dz;
		}

		public static float DistanceFromBorderInsideAABBBounds2D(Bounds bounds, Vector3 position)
		{
			// Distance to the nearer X or Z border line. With center 0, extent 5 and x 2, dx is |2
			// - 5| = 3.
			float dx = Mathf.Abs(Mathf.Abs(position.x - bounds.center.x) - bounds.extents.x);
			float dz = Mathf.Abs(Mathf.Abs(position.z - bounds.center.z) - bounds.extents.z);
			return Mathf.Min(dx, dz);
		}

		public static float GetDistanceToLine(Vector3 direction, Vector3 lineOrigin, Vector3 point)
		{
			return Vector3.Cross(direction, point - lineOrigin).magnitude;
		}

		public static float GetSqrDistanceToLine(Vector3 direction, Vector3 lineOrigin, Vector3 point)
		{
			return Vector3.Cross(direction, point - lineOrigin).sqrMagnitude;
		}

		public static Vector3 GetClosestPointToLine(Vector3 direction, Vector3 lineOrigin, Vector3 point)
		{
			return lineOrigin + direction * Vector3.Dot(direction, point - lineOrigin);
		}

		public static bool IsPointInSegmentRadius(Vector3 point, Vector3 segmentPointA, Vector3 segmentPointB, float radius)
		{
			Vector3 dirSegment = segmentPointB - segmentPointA;
			float segmentLength = dirSegment.magnitude;
			// t is the projection length along the segment. If A equals B, the divided direction
			// is NaN, every comparison fails and the method returns false.
			float t = Vector3.Dot(point - segmentPointA, dirSegment / segmentLength);
			if (t < 0 || t > segmentLength) return false;

			float distance = GetDistanceToLine(dirSegment / segmentLength, segmentPointA, point);

			return distance <= radius;
		}
	}
}
