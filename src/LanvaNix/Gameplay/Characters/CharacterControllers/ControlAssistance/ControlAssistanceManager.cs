/*
 * Bends a player's shot toward the target goal. On the same frame a shoot press begins, if the
 * character is close enough and on the field side of the goal, it caches the goal's center and
 * border points. Then, on each call while shoot is held, it rewrites the move values to aim
 * between those borders according to the vertical input. Assistance ends when shoot is released or
 * the ball passes the goal center. TryAssistControl must run in the frame StartShoot was called
 * for assistance to begin.
 */
using LanvaNix.Gameplay.GameFields;

namespace LanvaNix.Gameplay.Characters.CharacterControllers.ControlAssistance
{
	#region Using Directives
	using UnityEngine;
	#endregion

	public class ControlAssistanceManager
	{
		#region Attributes
		private ControlAssistanceSettings m_assistanceSettings;

		private Character m_parentCharacter;

		#region Shoot assistance
		private bool m_isAssistingShoot;
		/// <summary>
		/// Cached by OnShootAssistStart, flattened to y = 0, and reused until assistance ends.
		/// </summary>
		private Goal m_targetGoal;
		private Vector3 m_directionToTargetGoal;
		private Vector3 m_targetGoalPosition;
		private Vector3 m_topGoalBorderPosition;
		private Vector3 m_bottomGoalBorderPosition;
		#endregion
		#endregion

		public ControlAssistanceManager(Character parentCharacter, ControlAssistanceSettings settings)
		{
			m_parentCharacter = parentCharacter;

			m_assistanceSettings = settings;
		}

		#region Assist commands by modifying the character's move values
		public void TryAssistControl()
		{
			if (m_parentCharacter.CharacterCommands.WantsToShoot)
			{
				if (m_isAssistingShoot)
				{
					TryAssistShoot();
				}
				else
				{
					if (TryStartShootAssistance(m_parentCharacter.CharacterCommands))
					{
						TryAssistShoot();
					}
				}
			}
			else if (m_isAssistingShoot)
			{
				OnShootAssistEnd();
			}
		}

		#region Shoot assistance
		private void TryAssistShoot()
		{
			//On test d'abord si l'on n'a pas dépassé le but
			Vector3 ownedBallPosition = m_parentCharacter.OwnedBall.Position;
			// Positive dot means the ball is still short of the goal center along the direction to
			// the goal; negative means it has passed it.
			Vector3 distanceToGoal = m_targetGoalPosition - ownedBallPosition;
			distanceToGoal.y = 0;

			//dot = dot product = produit scalaire
			float dot = Vector3.Dot(distanceToGoal, m_directionToTargetGoal);

			if (dot < 0)
			{//On a dépassé le but
				OnShootAssistEnd();
				return;
			}

			CharacterCommands commands = m_parentCharacter.CharacterCommands;
			// The curve takes the absolute vertical input and the sign is restored: y = -0.5 with
			// curve(0.5) = 0.8 gives -0.8.
			float verticalPercent = m_assistanceSettings.VerticalMoveToGoalPercent.Evaluate(Mathf.Abs(commands.MoveValues.y)) * Mathf.Sign(commands.MoveValues.y);
			Vector3 targetGoalPosition = m_targetGoalPosition;
			// With no vertical input the aim point is the goal center slid to the ball's z,
			// clamped between the borders, which gives a straight shot.
			targetGoalPosition.z = Mathf.Clamp(ownedBallPosition.z, m_bottomGoalBorderPosition.z, m_topGoalBorderPosition.z);
			Vector3 targetPosition;

			// Example: 0.8 aims 80% of the way from the aim point to the top border; -0.8 gives t
			// = 0.2, 20% of the way from the bottom border toward the aim point.
			if (verticalPercent > 0)
			{
				targetPosition = Vector3.Lerp(targetGoalPosition, m_topGoalBorderPosition, verticalPercent);
			}
			else
			{
				targetPosition = Vector3.Lerp(m_bottomGoalBorderPosition, targetGoalPosition, 1 + verticalPercent);
			}

			Vector3 targetPositionDistance = targetPosition - ownedBallPosition;
			targetPositionDistance.y = 0;

			// Keeps the player's own magnitude; only the direction is replaced.
			Vector3 finalDirection = targetPositionDistance.normalized * commands.MoveMagnitude;

			// SetMoveValues also shifts the previous values, so the last values then hold whatever
			// was set before this call.
			commands.SetMoveValues(finalDirection.x, finalDirection.z);
		}

		/// <summary>
		/// Can start only on the frame the shoot began; later frames while shoot is held never
		/// start assistance.
		/// </summary>
		private bool TryStartShootAssistance(CharacterCommands commands)
		{
			if (commands.ShootStartTime == Time.time)
			{//If the command was called during the current frame...

				// Measured from the character, not the ball. The dot test requires the goal to lie
				// along -GoalForward from the character.
				Vector3 distance = m_parentCharacter.Team.TargetGoal.Position - m_parentCharacter.Position;
				//d'abord, on regarde si le joueur est assez proche et s'il tire correctement (oriente) vers le bon but
				bool matchesConditions = distance.sqrMagnitude < m_assistanceSettings.ShootAssistanceMinSqrDistance &&
					Vector3.Dot(distance, -m_parentCharacter.Team.TargetGoal.GoalForward) >= 0;

				if (matchesConditions)
				{
					OnShootAssistStart();

					return true;
				}
			}

			return false;
		}

		private void OnShootAssistStart()
		{
			m_isAssistingShoot = true;

			m_targetGoal = m_parentCharacter.Team.TargetGoal;
			m_directionToTargetGoal = -m_targetGoal.GoalForward;
			m_targetGoalPosition = m_targetGoal.WorldGoalZone.center;
			m_targetGoalPosition.y = 0;
			// Borders are pushed outward along world z by MaxDistanceTargetToGoalBorder, widening
			// the aim range beyond the goal zone.
			m_topGoalBorderPosition = m_targetGoal.GetTopZoneBorderPosition(1) + (Vector3.forward * m_assistanceSettings.MaxDistanceTargetToGoalBorder);
			m_topGoalBorderPosition.y = 0;
			m_bottomGoalBorderPosition = m_targetGoal.GetBottomZoneBorderPosition(1) - (Vector3.forward * m_assistanceSettings.MaxDistanceTargetToGoalBorder);
			m_bottomGoalBorderPosition.y = 0;
		}

		private void OnShootAssistEnd()
		{
			m_isAssistingShoot = false;
		}
		#endregion
		#endregion
	}
}
