using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Look if a Team Mate could take the ball to pass it to the target
    /// </summary>
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class FindBetterPlacedTeammate : Conditional
    {
        /// <summary>
        /// Recipient character
        /// </summary>
        public Character m_character;

        /// <summary>
        /// More owned player is more priority to be chosen.
        /// </summary>
        public SharedCharacter m_passTarget;

        /// <summary>
        /// Minimum sqr distance to consider a character to be unmarked
        /// </summary>
        public float m_sqrDistanceToBeUnmarked = 1;

        /// <summary>
        /// Minium difference between pass provider player and recipient to consider passing pass the player.
        /// </summary>
        public float m_minDeltaDistanceToPass = 0.5f;

        /// <summary>
        /// Minium distance to goal
        /// </summary>
        public float m_minGoalDistanceRearPassing = 5;

        public float m_maxDistanceOffsetToGoal = 2;

        private Character[] m_teamMates;
        private TeamData m_team;

        /// <summary>
        /// Start monitoring play
        /// </summary>
        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }

            m_team = m_character.Team;
            m_teamMates = m_team.TeamMates;
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            // A character about to shoot is never redirected into a pass.
            if (m_character.CharacterCommands.WantsToShoot)
            {
                return TaskStatus.Failure;
            }

            int characterIdx = m_character.IdxInTeam;
            // With a clear way to goal, there is no need to pass.
            if (!m_team.AreOpponentsInGoalDirection(characterIdx))
            {
                return TaskStatus.Failure;
            }

            // The character's own position, read through the teammates array by its team index.
            float positiveCharSignedDistance = m_team.GetSignedDistanceToGoal(m_teamMates[characterIdx].Position);
            bool isCharacterUnmarked = m_team.IsUnmarked(characterIdx, m_sqrDistanceToBeUnmarked);
            // Scanned from the highest index down, so on ties the higher-index teammate wins.
            for (int teamMateIdx = m_teamMates.Length - 1; teamMateIdx > -1; teamMateIdx--)
            {
                // Only TeamMate can be teamMate and goalKeeper won't be a pass Receiver
                if (m_teamMates[teamMateIdx].IsGoalKeeper || teamMateIdx == characterIdx)
                {
                    continue;
                }

                // On team's target goal direction (between Pass Provider and Goal), shooting in far distance penalty, but less than shooting while offside
                float positiveTeamMateSignedDistance = m_team.GetSignedDistanceToGoal(m_teamMates[teamMateIdx].Position);
                bool validPlayer = false;
                if (positiveTeamMateSignedDistance > 0)
                {
                    // The receiver must be no farther from goal than the passer, and either nearer
                    // by at least 0.5 or the passer is marked.
                    validPlayer = positiveTeamMateSignedDistance <= positiveCharSignedDistance && (positiveCharSignedDistance - positiveTeamMateSignedDistance >= m_minDeltaDistanceToPass || !isCharacterUnmarked);
                    if (!validPlayer)
                    {
                        // Bonus for passing low in distance to goal, free zone for passing, even if there is no teamMate near the character.
                        if (positiveCharSignedDistance < m_minGoalDistanceRearPassing || !isCharacterUnmarked)
                        {
                            validPlayer = positiveTeamMateSignedDistance <= positiveCharSignedDistance + m_maxDistanceOffsetToGoal;
                        }
                    }
                }
                // Receiver can't shoot while in offside position
                // Characters remaining between the two teammates can catch the pass.
                if (validPlayer && !m_team.AreOpponentsLocatedBetweenTeammates(characterIdx, teamMateIdx) && m_team.IsUnmarked(teamMateIdx, m_sqrDistanceToBeUnmarked))
                {
                    m_passTarget.Value = m_teamMates[teamMateIdx];
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Failure;
        }
    }
}
