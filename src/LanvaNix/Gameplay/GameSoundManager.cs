/*
 * Plays the team boost sound through the inherited sound player, using a clip index chosen in the
 * inspector, each time a team boost starts.
 */
using UnityEngine;
using UnityCustom.Sounds;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Helpers;

namespace LanvaNix.Gameplay
{
    public class GameSoundManager : SoundPlayer
    {
        [Header("Team boost")]
        [SerializeField]
        private int m_teamBoostSoundIdx;

        public void OnTeamBoost(TeamData team)
        {
            PlaySound(m_teamBoostSoundIdx);
        }
    }
}
