// Stand-in for UnityEngine.Rigidbody (the engine's simulated body): it holds its velocities and
// settings, forces change its velocity, and the stand-in's Physics.Simulate moves it by its
// velocity (and gravity) each fixed step. No collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Rigidbody : Component
	{
		/// <summary>Every body created (scene bodies are stepped; assets and destroyed ones are skipped).</summary>
		internal static readonly List<Rigidbody> s_all = new List<Rigidbody>();

		private float m_mass = 1f;
		private float m_drag;
		private float m_angularDrag = 0.05f;
		private bool m_useGravity = true;
		private bool m_isKinematic;
		private RigidbodyConstraints m_constraints;
		private float m_maxAngularVelocity = 7f;
		private Vector3 m_centerOfMass = Vector3.zero;
		private Vector3 m_inertiaTensor = Vector3.one;
		private Quaternion m_inertiaTensorRotation = Quaternion.identity;
		[System.NonSerialized] private Vector3 m_velocity;
		[System.NonSerialized] private Vector3 m_angularVelocity;

		public Rigidbody()
		{
			s_all.Add(this);
		}

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }

		public Vector3 angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }

		public float mass { get { return m_mass; } set { m_mass = Mathf.Max(value, 1e-7f); } }

		public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(m_centerOfMass); } }

		public void ResetCenterOfMass() { m_centerOfMass = Vector3.zero; }

		public Vector3 inertiaTensor { get { return m_inertiaTensor; } set { m_inertiaTensor = value; } }

		public Quaternion inertiaTensorRotation { get { return m_inertiaTensorRotation; } set { m_inertiaTensorRotation = value; } }

		/// <summary>Back to the default inertia (the stand-in's shapes give none: a unit tensor).</summary>
		public void ResetInertiaTensor()
		{
			m_inertiaTensor = Vector3.one;
			m_inertiaTensorRotation = Quaternion.identity;
		}

		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }

		/// <summary>Velocity of a world point carried by the body (linear plus the turn around its center of mass).</summary>
		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return m_velocity + Vector3.Cross(m_angularVelocity, worldPoint - worldCenterOfMass);
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_isKinematic) return;
			m_velocity += VelocityChange(force, mode, m_mass);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (m_isKinematic) return;
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
			{
				// Divided by the inertia along the body's principal axes.
				Quaternion axes = transform.rotation * m_inertiaTensorRotation;
				Vector3 local = Quaternion.Inverse(axes) * torque;
				local = new Vector3(Divide(local.x, m_inertiaTensor.x), Divide(local.y, m_inertiaTensor.y), Divide(local.z, m_inertiaTensor.z));
				torque = axes * local;
			}
			m_angularVelocity += VelocityChange(torque, mode, 1f);
		}

		private static float Divide(float a, float b) { return b > 1e-7f ? a / b : 0f; }

		private static Vector3 VelocityChange(Vector3 amount, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Force: return amount * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
				case ForceMode.Impulse: return amount / mass;
				default: return amount;
			}
		}

		/// <summary>True when Physics.Simulate moves this body.</summary>
		internal bool IsSimulated
		{
			get
			{
				return !m_destroyed && m_gameObject != null && !m_gameObject.m_isAsset && m_gameObject.activeInHierarchy;
			}
		}

		/// <summary>One fixed step: gravity, drag, constraints, then the move by the velocities.</summary>
		internal void Step(float step)
		{
			if (m_isKinematic) return;
			if (m_useGravity) m_velocity += Physics.gravity * step;
			if (m_drag > 0f) m_velocity *= Mathf.Clamp01(1f - m_drag * step);
			if (m_angularDrag > 0f) m_angularVelocity *= Mathf.Clamp01(1f - m_angularDrag * step);
			if (m_maxAngularVelocity > 0f && m_angularVelocity.magnitude > m_maxAngularVelocity)
				m_angularVelocity = m_angularVelocity.normalized * m_maxAngularVelocity;

			if ((m_constraints & RigidbodyConstraints.FreezePositionX) != 0) m_velocity.x = 0f;
			if ((m_constraints & RigidbodyConstraints.FreezePositionY) != 0) m_velocity.y = 0f;
			if ((m_constraints & RigidbodyConstraints.FreezePositionZ) != 0) m_velocity.z = 0f;
			if ((m_constraints & RigidbodyConstraints.FreezeRotationX) != 0) m_angularVelocity.x = 0f;
			if ((m_constraints & RigidbodyConstraints.FreezeRotationY) != 0) m_angularVelocity.y = 0f;
			if ((m_constraints & RigidbodyConstraints.FreezeRotationZ) != 0) m_angularVelocity.z = 0f;

			Transform t = transform;
			if (m_velocity != Vector3.zero)
				t.position = t.position + m_velocity * step;
			float turn = m_angularVelocity.magnitude * step;
			if (turn > 0f)
				t.rotation = Quaternion.AngleAxis(turn * Mathf.Rad2Deg, m_angularVelocity.normalized) * t.rotation;
		}
	}
}
