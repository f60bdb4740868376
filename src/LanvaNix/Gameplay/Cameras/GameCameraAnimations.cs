/*
 * Drives animator parameters for camera states, such as faceoff, intro, goal, period interlude and
 * hat trick, for GameCamera. Each enum value is cast to an index into the hash arrays inherited
 * from AnimationBehaviour, so enum order must match the order of those arrays. Init(GameCamera)
 * stores the camera before the base Init runs. The hat trick can also ask the camera to glide to a
 * fixed local pose.
 */
namespace LanvaNix.Gameplay.Cameras
{
	#region Using Directives
	using UnityEngine;

	using UnityCustom.Gameplay.Animations;
	#endregion

	public class GameCameraAnimations : AnimationBehaviour
	{
		#region Misc
		#region Enums
		/// <summary>
		/// Member order is the index into m_boolsHashes; reordering changes which parameter gets
		/// set.
		/// </summary>
		public enum BaseAnimBools
		{
			FACEOFF,
			INTRO,
			GOAL_SCORED,
			PERIOD_INTERLUDE,
		}

		public enum BaseAnimTriggers
		{
			HAT_TRICK,
		}
		#endregion
		#endregion

		#region Attributes
		[System.NonSerialized]
		private GameCamera m_gameCamera;

		#region Inspector
		[SerializeField]
		[Header("Hat trick")]
		private bool m_centerCameraParentOnHAtTrick = true;
		/// <summary>
		/// Local pose and duration that PlayHattrickAnim passes to GameCamera.CenterCameraOnAsync.
		/// </summary>
		[SerializeField]
		private Vector3 m_hatTrickCenterPosition = new Vector3(0, 15, -15);
		[SerializeField]
		private Vector3 m_hatTrickCenterRotation = new Vector3(45, 0, 0);
		[SerializeField]
		private float m_centeringTotalTime = 1;
		#endregion
		#endregion

		public void Init(GameCamera gameCamera)
		{
			m_gameCamera = gameCamera;

			//We init here to make sure the GameCamera is not null in overridden Init
			Init();
		}

		#region Faceoff
		/// <summary>
		/// Also clears the goal flag and any pending hat-trick trigger, so neither carries over
		/// into the faceoff.
		/// </summary>
		public void OnFaceoffStart()
		{
			m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.GOAL_SCORED], false);
			m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.FACEOFF], true);

			m_animator.ResetTrigger(m_triggersHashes[(int)BaseAnimTriggers.HAT_TRICK]);
		}

		public void OnFaceoffEnd()
		{
			m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.FACEOFF], false);
		}
		#endregion

		#region Goal
		public void OnGoal()
		{
			m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.GOAL_SCORED], true);
		}

		/// <summary>
		/// The trigger fires once. Centering needs Init(GameCamera) to have run, since m_gameCamera
		/// is dereferenced.
		/// </summary>
		public void PlayHattrickAnim()
		{
			m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.HAT_TRICK]);

			if (m_centerCameraParentOnHAtTrick)
			{
				m_gameCamera.CenterCameraOnAsync(m_hatTrickCenterPosition, m_hatTrickCenterRotation, m_centeringTotalTime);
			}
		}
		#endregion

		#region Intro
		public void PlayIntro(bool play)
		{
			m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.INTRO], play);
		}
		#endregion

		#region Period interlude
		public void PlayPeriodInterludeAnim(bool play)
		{
			m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.PERIOD_INTERLUDE], play);
		}
		#endregion
	}
}
