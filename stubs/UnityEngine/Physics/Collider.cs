// Stand-in for UnityEngine.Collider and its shapes (BoxCollider, SphereCollider): each holds its
// shape and gives its world bounds, which the stand-in's Physics uses for raycasts and for the
// trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		/// <summary>Every collider created (assets and destroyed ones are skipped by Physics).</summary>
		internal static readonly List<Collider> s_all = new List<Collider>();

		private bool m_enabled = true;
		private bool m_isTrigger;

		public Collider()
		{
			s_all.Add(this);
		}

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

		/// <summary>The body this collider moves with: the nearest Rigidbody on its object or a parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get { return m_gameObject == null ? null : m_gameObject.GetComponentInParent<Rigidbody>(); }
		}

		/// <summary>The axis-aligned world box around the shape.</summary>
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		/// <summary>True when Physics takes this collider into account now.</summary>
		internal bool IsLive
		{
			get
			{
				return m_enabled && !m_destroyed && m_gameObject != null && !m_gameObject.m_isAsset
					&& !m_gameObject.m_destroyed && m_gameObject.activeInHierarchy;
			}
		}

		/// <summary>World bounds of a local box (center, size) under a transform.</summary>
		internal static Bounds TransformBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 half = size * 0.5f;
			Vector3 first = t.TransformPoint(center - half);
			Bounds result = new Bounds(first, Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
				result.Encapsulate(t.TransformPoint(center + corner));
			}
			return result;
		}

		internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }
	}

	public partial class BoxCollider : Collider
	{
		private Vector3 m_center = Vector3.zero;
		private Vector3 m_size = Vector3.one;

		public Vector3 center { get { return m_center; } set { m_center = value; } }

		public Vector3 size { get { return m_size; } set { m_size = value; } }

		internal override Bounds WorldBounds() { return TransformBox(transform, m_center, m_size); }
	}

	public partial class SphereCollider : Collider
	{
		private Vector3 m_center = Vector3.zero;
		private float m_radius = 0.5f;

		internal override Bounds WorldBounds()
		{
			float r = m_radius * MaxAbs(transform.lossyScale);
			return new Bounds(transform.TransformPoint(m_center), new Vector3(2f * r, 2f * r, 2f * r));
		}
	}
}
