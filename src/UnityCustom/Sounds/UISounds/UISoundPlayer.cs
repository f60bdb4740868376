using UnityEngine;

namespace UnityCustom.Sounds.UISounds
{
    /// <summary>
    /// Plays the sounds of the interface: the click sounds of the buttons and the achievement
    /// sounds. Screens play them through the static methods, which reach the player that is
    /// awake (and play nothing when there is none). Each kind of sound is a list of indices in the
    /// player's sound list, picked by the index the caller gives.
    /// </summary>
    public class UISoundPlayer : SoundPlayer
    {
        public enum AchievementSounds
        {
            UNLOCK = 0,
        }

        [SerializeField]
        [Header("UI sounds")]
        private int[] m_clickOkSoundsIdx = null;

        [SerializeField]
        private int[] m_clickErrorSoundsIdx = null;

        [SerializeField]
        private int[] m_achievementSoundsIdx = null;

        private static UISoundPlayer s_instance;

        private void Awake()
        {
            s_instance = this;
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        public static void PlayClickSoundOk(int clickSoundIdx = 0)
        {
            if (s_instance != null)
            {
                s_instance.PlaySoundOfList(s_instance.m_clickOkSoundsIdx, clickSoundIdx);
            }
        }

        public static void PlayClickSoundError(int clickSoundIdx = 0)
        {
            if (s_instance != null)
            {
                s_instance.PlaySoundOfList(s_instance.m_clickErrorSoundsIdx, clickSoundIdx);
            }
        }

        public static void PlayAchievementSound(int achievementSoundIdx)
        {
            if (s_instance != null)
            {
                s_instance.PlaySoundOfList(s_instance.m_achievementSoundsIdx, achievementSoundIdx);
            }
        }

        /// <summary>
        /// Plays the sound whose index is at this position of the list; a position the list does
        /// not have plays nothing.
        /// </summary>
        private void PlaySoundOfList(int[] soundsIdx, int positionInList)
        {
            if (soundsIdx != null && positionInList >= 0 && positionInList < soundsIdx.Length)
            {
                PlaySound(soundsIdx[positionInList]);
            }
        }
    }
}
