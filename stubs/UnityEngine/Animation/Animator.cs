// Stand-in for UnityEngine.Animator (the engine's animation state machine player): it keeps the
// parameters set on it (bools, ints, floats, triggers) by their hashes; no clip is evaluated and no
// state machine runs. AnimatorStateInfo is what a state's scripts are given.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		private RuntimeAnimatorController m_runtimeAnimatorController;
		[System.NonSerialized] private Dictionary<int, float> m_numbers = new Dictionary<int, float>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_runtimeAnimatorController; }
			set { m_runtimeAnimatorController = value; }
		}

		/// <summary>The engine's hash of a state or parameter name (CRC-32 of its UTF-8 bytes).</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xffffffffu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xedb88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}

		// ---- Parameters ------------------------------------------------------------------------
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_numbers[id] = value ? 1f : 0f; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return GetNumber(id) != 0f; }

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { m_numbers[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return (int)GetNumber(id); }

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { m_numbers[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return GetNumber(id); }

		/// <summary>A trigger stays set (GetBool reads it) until reset: no transition consumes it here.</summary>
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_numbers[id] = 1f; }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { m_numbers[id] = 0f; }

		private float GetNumber(int id)
		{
			float value;
			return m_numbers.TryGetValue(id, out value) ? value : 0f;
		}
	}

	public partial struct AnimatorStateInfo
	{
		private readonly int m_nameHash;
		private readonly float m_normalizedTime;
		private readonly float m_length;
		private readonly float m_speed;

		/// <summary>Made by the host or the tests to drive a state's scripts (the engine makes it itself).</summary>
		public AnimatorStateInfo(int nameHash, float normalizedTime, float length, float speed)
		{
			m_nameHash = nameHash;
			m_normalizedTime = normalizedTime;
			m_length = length;
			m_speed = speed;
		}

		public int shortNameHash { get { return m_nameHash; } }

		public int fullPathHash { get { return m_nameHash; } }

		public float normalizedTime { get { return m_normalizedTime; } }

		public float length { get { return m_length; } }

		public float speed { get { return m_speed; } }

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_nameHash;
		}
	}

	/// <summary>Stand-in for UnityEngine.RuntimeAnimatorController (an animator's state machine asset): a named asset.</summary>
	public partial class RuntimeAnimatorController : Object { }
}
