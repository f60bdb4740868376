// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (the engine's particle
// effects): a system knows whether it is playing (from Play until Stop, or until its duration has
// passed when it does not loop); Play, Stop and Clear reach the child systems too. No particle is
// simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		private float m_duration = 5f;
		private bool m_loop = true;
		[System.NonSerialized] private bool m_playing;
		[System.NonSerialized] private float m_startTime;

		public bool isPlaying
		{
			get
			{
				if (m_playing && !m_loop && Time.time - m_startTime >= m_duration)
					m_playing = false;
				return m_playing;
			}
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.m_playing = true;
				system.m_startTime = Time.time;
			}
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.m_playing = false;
		}

		/// <summary>Removes the particles alive (none are kept by the stand-in).</summary>
		public void Clear() { Clear(true); }

		public void Clear(bool withChildren) { }

		private List<ParticleSystem> Systems(bool withChildren)
		{
			List<ParticleSystem> systems = new List<ParticleSystem>();
			systems.Add(this);
			if (withChildren && m_gameObject != null)
				foreach (Transform child in transform)
					CollectSystems(child.gameObject, systems);
			return systems;
		}

		private static void CollectSystems(GameObject go, List<ParticleSystem> into)
		{
			ParticleSystem system = go.GetComponent<ParticleSystem>();
			if (system != null) into.Add(system);
			foreach (Transform child in go.transform)
				CollectSystems(child.gameObject, into);
		}
	}

	public partial class ParticleSystemRenderer : Renderer
	{
		private Mesh m_mesh;

		public Mesh mesh { get { return m_mesh; } set { m_mesh = value; } }
	}
}
