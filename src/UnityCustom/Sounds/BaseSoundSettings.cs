using System;
using UnityEngine;

namespace UnityCustom.Sounds
{
    /// <summary>
    /// One playable sound: the id of its clip in a sounds resource pack container, the audio
    /// source of the player it plays on, and optional settings applied to that source.
    /// </summary>
    [Serializable]
    public class BaseSoundSettings
    {
        [SerializeField]
        private int m_soundId = 0;   //!< Id of the clip in the sounds pack container.

        [SerializeField]
        private int m_audioSourceIdx = 0;    //!< Audio source of the player that plays it.

        [SerializeField]
        private AudioSourceSettings m_audioSourceSettings = null;   //!< Optional; null keeps the source's settings.

        [NonSerialized]
        private AudioClip m_audioClip = null;

        /// <summary>
        /// Loads the clip from the container. A container that does not hold the id leaves the
        /// clip unloaded, and an unloaded sound is not played.
        /// </summary>
        public void Init(ResourcePackContainer audioClipsContainer)
        {
            if (audioClipsContainer != null && audioClipsContainer.IsResourceInPackContainer(m_soundId))
            {
                m_audioClip = audioClipsContainer.GetResource<AudioClip>(m_soundId);
            }
        }

        public int SoundId
        {
            get { return m_soundId; }
        }

        public int AudioSourceIdx
        {
            get { return m_audioSourceIdx; }
        }

        public AudioSourceSettings AudioSourceSettings
        {
            get { return m_audioSourceSettings; }
        }

        public AudioClip AudioClip
        {
            get { return m_audioClip; }
        }
    }
}
