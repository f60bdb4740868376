/*
 * Plays a random ball collision sound; the integer Random.Range excludes its upper bound, so
 * indices run from m_ballCollisionSoundIdx through that index plus the count minus one.
 */
using UnityCustom.Sounds;
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields
{
    public class GoalSoundManager : SoundPlayer
    {
        [SerializeField, Header("Goal")] private int m_ballCollisionSoundIdx = 0;
        [SerializeField] private int m_ballCollisionSoundsCnt = 1;

        public void PlayBallCollisionSound()
        {
            PlaySound(Random.Range(m_ballCollisionSoundIdx, m_ballCollisionSoundIdx + m_ballCollisionSoundsCnt));
        }
    }
}
