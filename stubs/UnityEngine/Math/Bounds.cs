// Stand-in for UnityEngine.Bounds (the engine's axis-aligned box: center and extents, extents
// being half the size): real math, only what src/ and the other stand-ins call. A JSON asset
// gives it as "center" and "size" (or "extents").
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

		/// <summary>Whether the point is inside the box or on its faces.</summary>
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		/// <summary>The point of the box closest to the given point (the point itself when inside).</summary>
		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}

		/// <summary>The squared distance from the point to the box (0 inside).</summary>
		public float SqrDistance(Vector3 point) { return (ClosestPoint(point) - point).sqrMagnitude; }

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		/// <summary>Whether the ray meets the box; distance is along the ray to where it enters the box
		/// (negative when the origin is already inside).</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				double oi = o[axis], di = d[axis], loi = lo[axis], hii = hi[axis];
				if (Math.Abs(di) < 1e-12)
				{
					if (oi < loi || oi > hii) { distance = 0f; return false; }
					continue;
				}
				double t1 = (loi - oi) / di, t2 = (hii - oi) / di;
				if (t1 > t2) { double tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tMin) tMin = t1;
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) { distance = 0f; return false; }
			}
			if (tMax < 0.0) { distance = 0f; return false; }
			distance = (float)tMin;
			return true;
		}

		public override bool Equals(object other) { return other is Bounds && Equals((Bounds)other); }
		public bool Equals(Bounds other) { return m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents); }
		public override int GetHashCode() { return m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2); }

		public override string ToString() { return "Center: " + m_Center + ", Extents: " + m_Extents; }
	}
}
