/*
 * An editor-created asset with the tunables for control assistance: the curve from vertical input
 * to aim fraction, the squared start distance, the border margin and an angle.
 * UseAssistanceManager limits assistance to player-controlled characters.
 */
namespace LanvaNix.Gameplay.Characters.CharacterControllers.ControlAssistance
{
	#region Using Directives
	using UnityEngine;
	#endregion

	[CreateAssetMenu(fileName = "controlAssistanceSettings", menuName = "LanvaNix/Characters/Control/Assistance/Control Assistance Settings")]
	public class ControlAssistanceSettings : ScriptableObject
	{
		#region Attributes
		#region Inspector
		/// <summary>
		/// Evaluated on the absolute vertical input (0 to 1); its result is the fraction of the way
		/// toward a goal border.
		/// </summary>
		[SerializeField]
		private AnimationCurve m_verticalMoveToGoalPercent = null;

		[SerializeField]
		[Header("Shoot assistance")]
		private float m_shootAssistanceMinSqrDistance = 100;

		[SerializeField]
		[Header("Goal height percent")]
		private float m_maxDistanceTargetToGoalBorder = 1f;

		[SerializeField]
		[Header("Angle")]
		private float m_maxAngle = 75;
		#endregion
		#endregion

		#region Utility functions
		public bool UseAssistanceManager(Character character)
		{
			return character.IsControlledByPlayer;
		}
		#endregion

		#region Getters / Setters
		public float ShootAssistanceMinSqrDistance { get { return m_shootAssistanceMinSqrDistance; } }

		public float MaxAngle { get { return m_maxAngle; } }

		public float MaxDistanceTargetToGoalBorder { get { return m_maxDistanceTargetToGoalBorder; } }

		public AnimationCurve VerticalMoveToGoalPercent { get { return m_verticalMoveToGoalPercent; } }
		#endregion
	}
}
