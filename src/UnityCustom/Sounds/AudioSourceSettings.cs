using UnityEngine;

namespace UnityCustom.Sounds
{

    /// <summary>
    /// Contains settings to apply ta an audio source. 
    /// </summary>
    [CreateAssetMenu(fileName = "audioSourceSettings", menuName = "UnityCustom/Sounds/AudioSourceSettings")]
    public class AudioSourceSettings : ScriptableObject
    {

        [SerializeField]
        private bool m_loop = false;   //!< Should the sound loop?

        [SerializeField]
        [Header("3D settings")]
        private AudioRolloffMode m_rollofMode = AudioRolloffMode.Logarithmic;    //!< The type of drop calculation for 3D sounds.

        [SerializeField]
        [Header("Audio mixer")]
        private bool m_changeAudioMixerGroup = false;   //!< Should we change the mixer group?

        [SerializeField]
        [AudioMixerId]
        private int m_audioMixerGroupId = 0;   //!< The mixer id.

        [Header("Sound settings")]
        [SerializeField]
        private float m_volume = 1f;  //!< The volume for the clip.

        [SerializeField]
        private float m_pitch = 1f;   //!< The pitch for the clip.

        /// <summary>
        /// Range is 0 to 1: 0 is fully 2D, 1 is fully 3D.
        /// </summary>
        [SerializeField]
        private float m_spatialBlend = 1f;    //!< 0 = 2D, 1 = 3D.      

        [SerializeField]
        private float m_minDistance = 1f;     //!< The 3D volume will not decrease in minDistance.

        [SerializeField]
        private float m_maxDistance = 100f;   //!< The 3D volume will not decrease after maxDistance.

        /// <summary>
        /// Set the settings to the audio source.
        /// </summary>
        /// <param name="audioSource">The audio source on which we will apply settings.</param>
        public void SetAudioSourceParams(AudioSource audioSource, SoundMixingManager soundMixingManager = null)
        {

            audioSource.volume = m_volume;
            audioSource.pitch = m_pitch;
            audioSource.spatialBlend = m_spatialBlend;
            audioSource.loop = m_loop;

            // The 3D settings are left alone for pure 2D sources, because they have no effect at
            // spatial blend 0.
            if (m_spatialBlend != 0f)
            {
                audioSource.rolloffMode = m_rollofMode;
                audioSource.minDistance = m_minDistance;
                audioSource.maxDistance = m_maxDistance;
            }

            // The mixer group is changed last, so an early return below still leaves the volume,
            // pitch and 3D values applied.
            if (m_changeAudioMixerGroup)
            {
                if (soundMixingManager == null)
                {
                    soundMixingManager = SoundMixingManager.Instance;

                    if (soundMixingManager == null)
                    {
                        // With no mixing manager, the current output group stays as it is.
                        return;
                    }
                }

                audioSource.outputAudioMixerGroup = soundMixingManager.GetAudioMixerGroup(m_audioMixerGroupId);
            }
        }

        /// <summary>
        /// Getter on m_volume.
        /// </summary>
        public float Volume
        {
            get { return m_volume; }
        }

        /// <summary>
        /// Getter on m_pitch
        /// </summary>
        public float Pitch
        {
            get { return m_pitch; }
        }

        /// <summary>
        /// Getter on m_spatialBlend
        /// </summary>
        public float SpatialBlend
        {
            get { return m_spatialBlend; }
        }

        /// <summary>
        /// Getter on m_loop.
        /// </summary>
        public bool Loop
        {
            get { return m_loop; }
        }

        /// <summary>
        /// Getter on m_rollofMode
        /// </summary>
        public AudioRolloffMode RollofMode
        {
            get { return m_rollofMode; }
        }

        /// <summary>
        /// Getter on m_minDistance.
        /// </summary>
        public float MinDistance
        {
            get { return m_minDistance; }
        }

        /// <summary>
        /// Getter on m_maxDistance
        /// </summary>
        public float MaxDistance
        {
            get { return m_maxDistance; }
        }
    }

}
