/*
 * Stores preset placements for a match. Each configuration holds positions for team A and team B
 * characters and, for actors, a ball position. A parallel array holds substitute positions.
 * Configurations are chosen by index. The face-off and game intro getters pass their stored index
 * to the general getters, so each index must be valid in both arrays.
 */
using UnityEngine;
using LanvaNix.Gameplay.Characters;
using LanvaNix.GameConfiguration;

namespace LanvaNix.Gameplay.Settings
{
    [CreateAssetMenu(fileName = "gameActorsLocations", menuName = "LanvaNix/Gameplay/Settings/Game Actors Locations")]
    public class GameActorsLocations : UnityEngine.ScriptableObject
    {

        /// <summary>
        /// Index into both m_actorsPositionsConfig and m_substitutesPositionsConfig. It defaults to
        /// 0.
        /// </summary>
        [SerializeField]
        [Header ("General")]
        private int m_faceoffPositionIdx;

        // Characters actors
        [SerializeField]
        [Header("Playing characters")]
        private ActorsPositionsConfig[] m_actorsPositionsConfig;


        public ActorsPositionsConfig GetFaceoffActorsPositionsConfig()
        {
            return GetActorsPositionsConfig(m_faceoffPositionIdx);
        }

        public CharactersPositionsConfig GetFaceoffSubstitutesPositionsConfig()
        {
            return GetSubstitutesPositionsConfig(m_faceoffPositionIdx);
        }

        /// <summary>
        /// Defaults to 1, so the intro getters need at least two entries in each array.
        /// </summary>
        [SerializeField]
        private int m_gameIntroPositionIdx = 1;
        public ActorsPositionsConfig GetGameIntroActorsPositionsConfig()
        {
            return GetActorsPositionsConfig(m_gameIntroPositionIdx);
        }
        public CharactersPositionsConfig GetGameIntroSubstitutesPositionsConfig()
        {
            return GetSubstitutesPositionsConfig(m_gameIntroPositionIdx);
        }

        /// <summary>
        /// Returns the stored object itself. An index outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ActorsPositionsConfig GetActorsPositionsConfig(int configIdx = 0)
        {
            return m_actorsPositionsConfig[configIdx];
        }

        /// <summary>
        /// Adds a ball position to the per-team character positions of its base class.
        /// </summary>
        [System.Serializable]
        public class ActorsPositionsConfig : CharactersPositionsConfig
        {
            [SerializeField]
            private Vector3 m_ballPosition;
            public Vector3 BallPosition
            {
                get
                {
                    return m_ballPosition;
                }
            }
        }

        [SerializeField]
        [Header("Substitutes")]
        private CharactersPositionsConfig[] m_substitutesPositionsConfig;

        public CharactersPositionsConfig GetSubstitutesPositionsConfig(int configIdx = 0)
        {
            return m_substitutesPositionsConfig[configIdx];
        }

        [System.Serializable]
        public class CharactersPositionsConfig
        {
            [SerializeField]
            private Vector3 [] m_charactersPositionsTeamA, m_charactersPositionsTeamB;
            
            public Vector3 [] CharactersPositionsTeamA
            {
                get
                {
                    return m_charactersPositionsTeamA;
                }
            }

            public Vector3[] CharactersPositionsTeamB
            {
                get
                {
                    return m_charactersPositionsTeamB;
                }
            }
        }
    }

}
