using UnityEngine;

namespace UnityCustom.Sounds.MusicSounds
{
    /// <summary>
    /// Plays the game's music: once its clips are loaded by Init, it starts the music at
    /// m_musicSoundIdx of its sound list and loops it.
    /// </summary>
    public class MusicPlayer : SoundPlayer
    {
        [SerializeField]
        [Header("Music")]
        private int m_musicSoundIdx = 0;

        public override void Init(ResourcePackContainer audioClipsContainer = null)
        {
            base.Init(audioClipsContainer);

            PlayMusic(m_musicSoundIdx);
        }

        /// <summary>
        /// Plays the music at this index of the sound list, looping, in place of the one playing.
        /// </summary>
        private void PlayMusic(int musicSoundIdx)
        {
            if (musicSoundIdx < 0 || m_soundsSettings == null || musicSoundIdx >= m_soundsSettings.Length)
            {
                return;
            }

            BaseSoundSettings musicSettings = m_soundsSettings[musicSoundIdx];
            PlaySound(musicSettings, musicSettings.AudioSourceIdx);

            AudioSource audioSource = GetAudioSource(musicSettings.AudioSourceIdx);
            if (audioSource != null)
            {
                audioSource.loop = true;
            }
        }
    }
}
