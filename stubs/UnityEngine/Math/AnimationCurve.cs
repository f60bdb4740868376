// Stand-in for UnityEngine.AnimationCurve, Keyframe and WrapMode (the engine's curves of
// keyframes): Evaluate interpolates between keys with cubic Hermite splines from their in/out
// tangents (an infinite tangent steps), clamps outside the keys (or loops / ping-pongs as the
// wrap mode says). Key weights are not kept (the curve is evaluated unweighted).
// A JSON asset gives a curve as {"keys": [{"time": 0, "value": 0, "inTangent": 1, "outTangent": 1}, ...]}.
using System;

namespace UnityEngine
{
	public enum WrapMode
	{
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	[Serializable]
	public partial struct Keyframe
	{
		private float m_Time;
		private float m_Value;
		private float m_InTangent;
		private float m_OutTangent;

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	[Serializable]
	public partial class AnimationCurve : IEquatable<AnimationCurve>
	{
		private Keyframe[] m_Curve;
		private WrapMode m_PreInfinity = WrapMode.ClampForever;
		private WrapMode m_PostInfinity = WrapMode.ClampForever;

		public AnimationCurve() { m_Curve = new Keyframe[0]; }

		/// <summary>A copy of the keys; setting them sorts them by time.</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])Keys.Clone(); }
			set
			{
				Keyframe[] copy = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
				m_Curve = copy;
			}
		}

		private Keyframe[] Keys { get { return m_Curve ?? (m_Curve = new Keyframe[0]); } }

		/// <summary>The curve's value at a time.</summary>
		public float Evaluate(float time)
		{
			Keyframe[] k = Keys;
			int n = k.Length;
			if (n == 0) return 0f;
			if (n == 1) return k[0].value;
			// Keys are kept sorted by time; a curve set field by field is sorted on first use.
			if (!IsSorted(k)) { keys = k; k = m_Curve; }

			float first = k[0].time, last = k[n - 1].time, span = last - first;
			if (time < first)
			{
				if (span > 0f && m_PreInfinity == WrapMode.Loop) time = first + Mathf.Repeat(time - first, span);
				else if (span > 0f && m_PreInfinity == WrapMode.PingPong) time = first + Mathf.PingPong(time - first, span);
				else return k[0].value;
			}
			else if (time > last)
			{
				if (span > 0f && m_PostInfinity == WrapMode.Loop) time = first + Mathf.Repeat(time - first, span);
				else if (span > 0f && m_PostInfinity == WrapMode.PingPong) time = first + Mathf.PingPong(time - first, span);
				else return k[n - 1].value;
			}

			// The segment [i, i + 1] holding time.
			int lo = 0, hi = n - 1;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (k[mid].time <= time) lo = mid;
				else hi = mid;
			}
			return EvaluateSegment(k[lo], k[lo + 1], time);
		}

		private static bool IsSorted(Keyframe[] k)
		{
			for (int i = 1; i < k.Length; i++)
				if (k[i].time < k[i - 1].time) return false;
			return true;
		}

		/// <summary>Cubic Hermite between two keys, the tangents scaled by the segment's length.</summary>
		private static float EvaluateSegment(Keyframe a, Keyframe b, float time)
		{
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (time - a.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		public bool Equals(AnimationCurve other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			Keyframe[] a = Keys, b = other.Keys;
			if (a.Length != b.Length || m_PreInfinity != other.m_PreInfinity || m_PostInfinity != other.m_PostInfinity) return false;
			for (int i = 0; i < a.Length; i++)
				if (!a[i].Equals(b[i])) return false;
			return true;
		}
		public override bool Equals(object o) { return Equals(o as AnimationCurve); }
		public override int GetHashCode() { return Keys.Length.GetHashCode() ^ m_PreInfinity.GetHashCode(); }
	}
}
