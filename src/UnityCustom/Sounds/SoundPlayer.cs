using System;
using UnityEngine;

namespace UnityCustom.Sounds
{
    /// <summary>
    /// Plays sounds, by index in its sound list, on its audio sources. Init loads the clips from
    /// the sounds resource pack container it is given; a player with no audio source set gets one
    /// on its own object.
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        [Serializable]
        public class AudioSourceData
        {
            [SerializeField]
            private AudioSource m_audioSource = null;

            public AudioSourceData()
            {
            }

            public AudioSourceData(AudioSource audioSource)
            {
                m_audioSource = audioSource;
            }

            public AudioSource AudioSource
            {
                get { return m_audioSource; }
            }
        }

        [SerializeField]
        [Header("Sound player")]
        protected AudioSourceData[] m_audioSourcesData = null;

        [SerializeField]
        protected BaseSoundSettings[] m_soundsSettings = null;

        [NonSerialized]
        protected ResourcePackContainer m_audioClipsContainer = null;

        public virtual void Init(ResourcePackContainer audioClipsContainer = null)
        {
            m_audioClipsContainer = audioClipsContainer;

            if (m_audioSourcesData == null || m_audioSourcesData.Length == 0)
            {
                m_audioSourcesData = new AudioSourceData[] { new AudioSourceData(gameObject.AddComponent<AudioSource>()) };
            }

            if (m_soundsSettings != null)
            {
                for (int i = 0; i < m_soundsSettings.Length; i++)
                {
                    m_soundsSettings[i].Init(audioClipsContainer);
                }
            }
        }

        /// <summary>
        /// Plays the sound at this index of the list; an index with no sound plays nothing.
        /// </summary>
        public void PlaySound(int soundIdx)
        {
            if (m_soundsSettings == null || soundIdx < 0 || soundIdx >= m_soundsSettings.Length)
            {
                return;
            }

            BaseSoundSettings soundSettings = m_soundsSettings[soundIdx];
            if (soundSettings != null)
            {
                PlaySound(soundSettings, soundSettings.AudioSourceIdx);
            }
        }

        /// <summary>
        /// Plays the sound on the audio source at this index, replacing what that source played.
        /// The source's volume is set anew on each play (the sound's settings, or full volume).
        /// A sound whose clip is not loaded is not played.
        /// </summary>
        public void PlaySound(BaseSoundSettings soundSettings, int audioSourceIdx)
        {
            AudioSource audioSource = GetAudioSource(audioSourceIdx);
            if (soundSettings == null || audioSource == null || soundSettings.AudioClip == null)
            {
                return;
            }

            audioSource.Stop();

            if (soundSettings.AudioSourceSettings != null)
            {
                soundSettings.AudioSourceSettings.SetAudioSourceParams(audioSource);
            }
            else
            {
                audioSource.volume = 1f;
            }

            audioSource.clip = soundSettings.AudioClip;
            audioSource.Play();
        }

        /// <summary>
        /// The audio source at this index, or null when there is none.
        /// </summary>
        protected AudioSource GetAudioSource(int audioSourceIdx)
        {
            if (m_audioSourcesData == null || audioSourceIdx < 0 || audioSourceIdx >= m_audioSourcesData.Length)
            {
                return null;
            }
            return m_audioSourcesData[audioSourceIdx].AudioSource;
        }
    }
}
