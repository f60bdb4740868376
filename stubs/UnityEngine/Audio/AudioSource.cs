// Stand-in for UnityEngine.AudioSource (the engine's sound player component): it holds its clip
// and settings and knows whether it is playing: from Play until Stop, or until its clip's length
// has passed when the clip has a length and does not loop. Nothing is heard.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0 }

	public partial class AudioSource : Behaviour
	{
		private AudioClip m_clip;
		private float m_volume = 1f;
		private float m_pitch = 1f;
		private bool m_loop;
		private float m_spatialBlend;
		private AudioRolloffMode m_rolloffMode = AudioRolloffMode.Logarithmic;
		private float m_minDistance = 1f;
		private float m_maxDistance = 500f;
		private Audio.AudioMixerGroup m_outputAudioMixerGroup;
		[System.NonSerialized] private bool m_playing;
		[System.NonSerialized] private float m_startTime;

		public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_pitch; } set { m_pitch = value; } }
		public bool loop { get { return m_loop; } set { m_loop = value; } }
		public float spatialBlend { get { return m_spatialBlend; } set { m_spatialBlend = Mathf.Clamp01(value); } }
		public AudioRolloffMode rolloffMode { get { return m_rolloffMode; } set { m_rolloffMode = value; } }
		public float minDistance { get { return m_minDistance; } set { m_minDistance = value; } }
		public float maxDistance { get { return m_maxDistance; } set { m_maxDistance = value; } }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get { return m_outputAudioMixerGroup; } set { m_outputAudioMixerGroup = value; } }

		public bool isPlaying
		{
			get
			{
				if (!m_playing) return false;
				float length = m_clip != null ? m_clip.length : 0f;
				if (!m_loop && length > 0f && (Time.time - m_startTime) * Mathf.Abs(m_pitch) >= length)
					m_playing = false;
				return m_playing;
			}
		}

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.time;
		}

		public void Stop()
		{
			m_playing = false;
		}
	}
}
