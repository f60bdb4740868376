// Stand-in for UnityEngine.Ray (the engine's half-line: an origin and a unit direction): real
// math, only what src/ and the other stand-ins call.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		/// <summary>A ray from origin along direction (normalized).</summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}
}
