using System;
using UnityEngine;

namespace UnityCustom.Sounds
{
    /// <summary>
    /// Sounds picked at random by event: each sound has one chance weight per event type, the
    /// event type being the index in its RandomChances.
    /// </summary>
    [CreateAssetMenu(fileName = "randomSoundsSettings", menuName = "UnityCustom/Sounds/RandomSoundsSettingsContainer")]
    public class RandomSoundsSettingsContainer : ScriptableObject
    {
        /// <summary>
        /// A sound with its chance weights.
        /// </summary>
        [Serializable]
        public class RandomSoundSettings : BaseSoundSettings
        {
            [SerializeField]
            private float[] m_randomChances = null;  //!< Weight of the sound for each event type.

            public float[] RandomChances
            {
                get { return m_randomChances; }
            }

            /// <summary>
            /// The sound that these chances pick: this one.
            /// </summary>
            public BaseSoundSettings SoundSettings
            {
                get { return this; }
            }
        }

        [SerializeField]
        private RandomSoundSettings[] m_soundSettings = null;

        public RandomSoundSettings[] SoundSettings
        {
            get { return m_soundSettings; }
        }
    }
}
