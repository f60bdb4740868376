// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup (the engine's mixing assets): a
// mixer holds its exposed parameters' values; a group knows its mixer. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public partial class AudioMixer : Object
	{
		[System.NonSerialized] private Dictionary<string, float> m_values = new Dictionary<string, float>();

		/// <summary>Sets an exposed parameter; false when the name is empty.</summary>
		public bool SetFloat(string name, float value)
		{
			if (string.IsNullOrEmpty(name)) return false;
			m_values[name] = value;
			return true;
		}

		/// <summary>An exposed parameter's value; false when it was never set.</summary>
		public bool GetFloat(string name, out float value)
		{
			return m_values.TryGetValue(name ?? "", out value);
		}
	}

	public partial class AudioMixerGroup : Object
	{
		private AudioMixer m_audioMixer;

		public AudioMixer audioMixer { get { return m_audioMixer; } set { m_audioMixer = value; } }
	}
}
