/*
 * Wraps a serialized Animator so callers can enable it, disable it and swap its controller. The
 * inspector lists parameter names for triggers, bools, ints and floats. Init turns each list into
 * Animator hashes held in parallel arrays, then enables the animator, and Disable switches it off.
 * OnDestroyCommon drops every reference.
 */
using UnityEngine;

namespace UnityCustom.Gameplay.Animations
{
	public class AnimationBehaviour : MonoBehaviour
	{
		#region protected Fields
		[SerializeField]
		protected Animator m_animator;
		#endregion
		#region public Fields
		public RuntimeAnimatorController AnimatorController
		{ 
			get{ return m_animator.runtimeAnimatorController; }
			set{ m_animator.runtimeAnimatorController = value; }
		}
		#endregion

		#region Editor Fields
		[Header("Animator parameters")]
		[SerializeField]
		protected string[] m_triggersNames;
		/// <summary>
		/// Each hash array lines up by index with its name array: m_triggersHashes[1] is the hash
		/// of m_triggersNames[1]. It stays null until InitHashes runs.
		/// </summary>
		protected int[] m_triggersHashes;
		[SerializeField]
		protected string[] m_boolNames;
		protected int[] m_boolsHashes;
		[SerializeField]
		protected string[] m_intNames;
		protected int[] m_intsHashes;
		[SerializeField]
		protected string[] m_floatNames;
		protected int[] m_floatsHashes;
		#endregion

		#region City API

		public virtual void Init()
		{
			InitHashes();
			m_animator.enabled = true;
		}

		#endregion

		#region Private Methods

		public void InitHashes()
		{
			// A hash array is built only when its name list is non-empty and the hashes are still
			// null. Repeated Init calls therefore keep the first hashes, and an empty name list
			// leaves its hashes null.
			if (m_triggersNames.Length != 0 && m_triggersHashes == null)
			{
				m_triggersHashes = new int[m_triggersNames.Length];
				for (int i = 0; i < m_triggersNames.Length; i++)
				{
					m_triggersHashes[i] = Animator.StringToHash(m_triggersNames[i]);
				}
			}
			if (m_boolNames.Length != 0 && m_boolsHashes == null)
			{
				m_boolsHashes = new int[m_boolNames.Length];
				for (int i = 0; i < m_boolNames.Length; i++)
				{
					m_boolsHashes[i] = Animator.StringToHash(m_boolNames[i]);
				}
			}
			if (m_intNames.Length != 0 && m_intsHashes == null)
			{
				m_intsHashes = new int[m_intNames.Length];
				for (int i = 0; i < m_intNames.Length; i++)
				{
					m_intsHashes[i] = Animator.StringToHash(m_intNames[i]);
				}
			}
			if (m_floatNames.Length != 0 && m_floatsHashes == null)
			{
				m_floatsHashes = new int[m_floatNames.Length];
				for (int i = 0; i < m_floatNames.Length; i++)
				{
					m_floatsHashes[i] = Animator.StringToHash(m_floatNames[i]);
				}
			}
		}

		protected void OnDestroyCommon()
		{
			m_animator = null;
			m_triggersNames = null;
			m_boolNames = null;
			m_intNames = null;
			m_floatNames = null;
			m_boolsHashes = null;
			m_intsHashes = null;
			m_triggersHashes = null;
			m_floatsHashes = null;
		}
		#endregion

		#region Unity Callbacks

		public virtual void Disable()
		{
			m_animator.enabled = false;
		}
		#endregion
	}
}
