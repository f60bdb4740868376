/*
 * Connects a character to a BehaviorDesigner behaviour tree. It writes the team's target and own
 * goals into named tree variables and enables or disables the tree along with the controller's
 * lifecycle. UpdateController does nothing, so all per-frame decisions live in the tree.
 */
namespace LanvaNix.Gameplay.Characters.CharacterControllers
{
	#region Using Directives
	using UnityEngine;

	using BehaviorDesigner.Runtime;
	#endregion

	public class AICharacterController : ICharacterController
	{
		#region Attributes
		#region Inspector
		[SerializeField]
		[Header("Behaviour tree variables")]
		private BehaviorTree m_behaviorTree = null;
		/// <summary>
		/// Must match the variable names defined in the tree; SetVariableValue looks them up by
		/// these strings.
		/// </summary>
		[SerializeField]
		private string m_targetGoalVariableName = "TargetGoal";
		[SerializeField]
		private string m_teamGoalVariableName = "TeamGoal";
		#endregion
		#endregion

		public override void Init(Character parentCharacter)
		{
			base.Init(parentCharacter);

			RefreshBehaviourTreeVariables();
			m_behaviorTree.EnableBehavior();
		}

		public override void UpdateController()
		{

		}

		public override void DisableController()
		{
			m_behaviorTree.DisableBehavior();
		}

		public override void EnableController()
		{
			// EnableController can be reached before Init, so the parent character is looked up if
			// it is missing.
			if (m_parentCharacter == null)
			{
				m_parentCharacter = GetComponentInParent<Character>();
			}

			RefreshBehaviourTreeVariables();
			m_behaviorTree.EnableBehavior();
		}

		public override void OnNewGamePeriod()
		{
			RefreshBehaviourTreeVariables();
		}

		/// <summary>
		/// Does nothing while the character has no team. It is called on Init, on enable and on
		/// each new period.
		/// </summary>
		public void RefreshBehaviourTreeVariables()
		{
			if (m_parentCharacter.Team != null)
			{
				m_behaviorTree.SetVariableValue(m_targetGoalVariableName, m_parentCharacter.Team.TargetGoal);
				m_behaviorTree.SetVariableValue(m_teamGoalVariableName, m_parentCharacter.Team.TeamGoal);
			}
		}

		public override void OnBecameInactive()
		{
			// Passes true, unlike DisableController, which disables the tree with no argument.
			m_behaviorTree.DisableBehavior(true);
		}

		public override void OnBecameActive()
		{
			m_behaviorTree.EnableBehavior();
		}
	}
}
