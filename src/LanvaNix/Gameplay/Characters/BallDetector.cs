/*
 * A trigger volume on a character that asks the GameManager to give that character the ball when a
 * ball's collider enters or stays in it. It acts only while the component is enabled and the
 * character owns no ball. It remembers the first collider it sees and acts only on that one
 * afterwards. Init must run before any trigger event, because m_character is dereferenced.
 */
namespace LanvaNix.Gameplay.Characters
{
	#region Using Directives
	using UnityEngine;

	using LanvaNix.Gameplay.GameFields;
	#endregion

	public class BallDetector : MonoBehaviour
	{
		#region Attributes
		#region Inspector
		//Components
		[SerializeField]
		private BoxCollider m_trigger = null;
		#endregion

		//Related character
		[System.NonSerialized]
		private Character m_character;

		//Ball(s) detection
		[System.NonSerialized]
		private Collider m_lastBallCollider;
		[System.NonSerialized]
		private Ball m_lastBall;
		#endregion

		////////////////////////////////////////////////////////////////////////////
		#region Methods
		#region Messages
		private void OnTriggerEnter(Collider other)
		{
			// Unity still sends trigger messages to disabled components, so the enabled flag must
			// be checked by hand.
			if (!enabled)
			{
				return;
			}

			if (m_character.OwnedBall != null)
			{
				return;
			}

			TryOwnBall(other);
		}

		private void OnTriggerStay(Collider other)
		{
			if (!enabled)
			{
				return;
			}

			if (m_character.OwnedBall != null)
			{
				return;
			}

			TryOwnBall(other);
		}
		#endregion

		public void Init(Character character)
		{
			m_character = character;
		}

		public void Enable(bool enable)
		{
			enabled = enable;
		}

		/// <summary>
		/// Latches the first collider seen. If that collider has no Ball in its parents, m_lastBall
		/// stays null, so the next collider re-latches; the GameManager request is still made for
		/// it.
		/// </summary>
		private void TryOwnBall(Collider other)
		{
			if (m_lastBall == null)
			{
				m_lastBall = other.GetComponentInParent<Ball>();
				m_lastBallCollider = other;
			}

			if (m_lastBallCollider != other)
			{
				return;
			}

			Singleton<GameManager>.Instance.TryOwnBall(m_character);
		}

		#region Getters
		public Vector3 GetCenterPosition()
		{
			return m_trigger.transform.position;
		}

		/// <summary>
		/// Front face of the box in world space. Example: center (0,0,1) and size.z 2 give local
		/// (0,0,2), transformed by the trigger's transform.
		/// </summary>
		public Vector3 GetFrontPosition()
		{
			Vector3 localPosition = m_trigger.center + (m_trigger.size.z * Vector3.forward * 0.5f);

			return m_trigger.transform.TransformPoint(localPosition);
		}
		#endregion
		#endregion
	}
}
