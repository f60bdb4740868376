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
		public void SetBool(int id, bool value) { m_numbers[id] = value ? 1f : 0f; }

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { m_numbers[id] = value; }

		/// <summary>A trigger stays set (GetBool reads it) until reset: no transition consumes it here.</summary>
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_numbers[id] = 1f; }
		public void ResetTrigger(int id) { m_numbers[id] = 0f; }
	}

	public partial struct AnimatorStateInfo
	{
		private readonly float m_normalizedTime;

		public float normalizedTime { get { return m_normalizedTime; } }
	}

	/// <summary>Stand-in for UnityEngine.RuntimeAnimatorController (an animator's state machine asset): a named asset.</summary>
	public partial class RuntimeAnimatorController : Object { }
}
