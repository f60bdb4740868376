/*
 * Behaviour-tree condition that tells its character, as an HJCharacter, that the stick was
 * replaced, then reports success. It looks the character up on start if none is assigned.
 */
using UnityEngine;
using HockeyJam.Gameplay.Characters;

namespace HockeyJam.Gameplay.AI.BehaviourTrees
{
	[BehaviorDesigner.Runtime.Tasks.TaskCategory("HockeyJam/Broken stick")]
    public class OnStickReplaced : BehaviorDesigner.Runtime.Tasks.Conditional
    {
		public LanvaNix.Gameplay.Characters.Character m_character;


		public OnStickReplaced()
		{
		}


		public override void OnStart()
		{
			if(m_character == null)
			{
				m_character = GetComponent<LanvaNix.Gameplay.Characters.Character>();
			}
		}


		/// <summary>
		/// Always returns Success. The character must be an HJCharacter, because the as-cast yields
		/// null for any other type.
		/// </summary>
		public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
		{
			(m_character as HJCharacter).OnStickReplaced();

			return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
		}
    }
}
