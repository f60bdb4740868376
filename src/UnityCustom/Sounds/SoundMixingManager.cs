/*
 * Keeps the mixer groups that sounds are routed to and drives the music and sound fx mutes. Init
 * resets each configured group to its default volume, then reapplies the stored mute flags, so a
 * mute set before Init is not lost. Both mute calls record their flag first, then find their group
 * by id through GetAudioMixerGroupInfo, which scans the array in order.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace UnityCustom.Sounds
{
    /// <summary>
    /// Holds the mixer groups the sounds are routed to, by id, and mutes the music and sound fx
    /// groups as the game options ask.
    /// </summary>
    public class SoundMixingManager : Singleton<SoundMixingManager>
    {
        [SerializeField]
        [Header("Mixer groups")]
        private AudioMixerGroupInfo[] m_audioMixerGroups = null;

        /// <summary>
        /// Matched against AudioMixerGroupInfo.Id. An id that no group has still stores the mute
        /// flag but mutes nothing.
        /// </summary>
        [SerializeField]
        [AudioMixerId]
        private int m_musicMixerGroupId = 0;

        [SerializeField]
        [AudioMixerId]
        private int m_soundFxMixerGroupId = 1;

        /// <summary>
        /// These flags are kept here, apart from the groups, so that Init can push them to the
        /// groups again.
        /// </summary>
        [System.NonSerialized]
        private bool m_isMusicMute = false;

        [System.NonSerialized]
        private bool m_isSoundFxMute = false;

        private void OnDestroy()
        {
            OnDestroySingleton();
        }

        /// <summary>
        /// Sets every group to its default volume and applies the current mute states.
        /// </summary>
        public void Init()
        {
            if (m_audioMixerGroups != null)
            {
                for (int i = 0; i < m_audioMixerGroups.Length; i++)
                {
                    m_audioMixerGroups[i].Init();
                }
            }

            // This runs after the group Inits. With both flags false, as at start, it unmutes both
            // groups, so each keeps the default volume it was just given.
            OnMusicMute(m_isMusicMute);
            OnSoundFxMute(m_isSoundFxMute);
        }

        public void OnMusicMute(bool isMute)
        {
            m_isMusicMute = isMute;

            AudioMixerGroupInfo musicGroup = GetAudioMixerGroupInfo(m_musicMixerGroupId);
            if (musicGroup != null)
            {
                musicGroup.Mute(isMute);
            }
        }

        public void OnSoundFxMute(bool isMute)
        {
            m_isSoundFxMute = isMute;

            AudioMixerGroupInfo soundFxGroup = GetAudioMixerGroupInfo(m_soundFxMixerGroupId);
            if (soundFxGroup != null)
            {
                soundFxGroup.Mute(isMute);
            }
        }

        /// <summary>
        /// The group with this id, or null when none has it.
        /// </summary>
        public AudioMixerGroupInfo GetAudioMixerGroupInfo(int audioMixerGroupId)
        {
            if (m_audioMixerGroups != null)
            {
                for (int i = 0; i < m_audioMixerGroups.Length; i++)
                {
                    // With duplicate ids, the first group in the array wins. GetAudioMixerGroup
                    // returns that same group's AudioMixerGroup.
                    if (m_audioMixerGroups[i].Id == audioMixerGroupId)
                    {
                        return m_audioMixerGroups[i];
                    }
                }
            }
            return null;
        }

        public AudioMixerGroup GetAudioMixerGroup(int audioMixerGroupId)
        {
            AudioMixerGroupInfo groupInfo = GetAudioMixerGroupInfo(audioMixerGroupId);
            return groupInfo != null ? groupInfo.AudioMixerGroup : null;
        }

        public bool IsMusicMute
        {
            get { return m_isMusicMute; }
        }

        public bool IsSoundFxMute
        {
            get { return m_isSoundFxMute; }
        }
    }
}
