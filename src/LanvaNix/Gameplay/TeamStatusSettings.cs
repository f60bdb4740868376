/*
 * Holds team-status tuning values in an asset created from the editor menu. Each value is set in
 * the inspector and exposed read-only to code.
 */
namespace LanvaNix.Gameplay
{
    using UnityEngine;

    /// <summary>
    /// Adds an Assets &gt; Create entry that makes a file named teamStatusSettings by default.
    /// </summary>
    [CreateAssetMenu(fileName="teamStatusSettings" , menuName="LanvaNix/Gameplay/Teams/Team Status Settings")]
    public class TeamStatusSettings : ScriptableObject
    {
        [SerializeField]
        private float m_shootingAreaCheckFreq = 0.5f;
        [SerializeField]
        private float m_targetOpponentCheckFreq = 0.5f;
        [SerializeField]
        private float m_ballTakerCheckFreq = 0.5f;

        [SerializeField]
        [Header("Marking")]
        private float m_markingChoiceSpeedInfluenceCoef = 0.2f;

        public float ShootingAreaCheckFreq
        {
            get
            {
                return this.m_shootingAreaCheckFreq;
            }
        }

        public float TargetOpponentCheckFreq
        {
            get
            {
                return this.m_targetOpponentCheckFreq;
            }
        }

        public float BallTakerCheckFreq
        {
            get
            {
                return this.m_ballTakerCheckFreq;
            }
        }

        public float MarkingChoiceSpeedInfluenceCoef
        {
            get
            {
                return this.m_markingChoiceSpeedInfluenceCoef;
            }
        }
    }
}
