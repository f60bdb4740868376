using System;
using UnityEngine;
using UnityEngine.Audio;

namespace UnityCustom.Sounds
{
    /// <summary>
    /// A mixer group with the exposed mixer parameter that sets its volume, in decibels. A muted
    /// group is held at the mute level; unmuting gives back the last volume set.
    /// </summary>
    [Serializable]
    public class AudioMixerGroupInfo
    {
        /// <summary>
        /// Attenuation of a muted group, in decibels (silence for the mixer).
        /// </summary>
        public const float MUTED_VOLUME = -80f;

        [SerializeField]
        [AudioMixerId]
        private int m_id = 0;

        [SerializeField]
        private AudioMixerGroup m_audioMixerGroup = null;

        [SerializeField]
        private string m_volumeParameter = null;    //!< Exposed parameter of the mixer for this group's volume.

        [SerializeField]
        private float m_defaultVolume = 0f;     //!< Volume in decibels set by Init.

        [NonSerialized]
        private float m_volume = 0f;

        [NonSerialized]
        private bool m_isMuted = false;

        public void Init()
        {
            m_volume = m_defaultVolume;
            ApplyVolume();
        }

        /// <summary>
        /// Sets the volume in decibels; while muted it is kept for the unmute.
        /// </summary>
        public void SetVolume(float volume)
        {
            m_volume = volume;
            ApplyVolume();
        }

        public void Mute(bool isMuted)
        {
            m_isMuted = isMuted;
            ApplyVolume();
        }

        private void ApplyVolume()
        {
            AudioMixer audioMixer = AudioMixer;
            if (audioMixer != null)
            {
                audioMixer.SetFloat(m_volumeParameter, m_isMuted ? MUTED_VOLUME : m_volume);
            }
        }

        public int Id
        {
            get { return m_id; }
        }

        public AudioMixerGroup AudioMixerGroup
        {
            get { return m_audioMixerGroup; }
        }

        public AudioMixer AudioMixer
        {
            get { return m_audioMixerGroup != null ? m_audioMixerGroup.audioMixer : null; }
        }

        public string VolumeParameter
        {
            get { return m_volumeParameter; }
        }

        public float Volume
        {
            get { return m_volume; }
        }

        public bool IsMuted
        {
            get { return m_isMuted; }
        }
    }
}
