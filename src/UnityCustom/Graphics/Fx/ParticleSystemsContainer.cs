/*
 * A poolable component wrapping a ParticleSystemGroup. Returning it to the pool through
 * ResetObject stops and clears all particles, and m_isPlaying records the last play, stop or clear
 * request.
 */
using UnityEngine;
using UnityCustom;

namespace UnityCustom.Graphics.Fx
{
	public class ParticleSystemsContainer : PoolableMonobehaviour 
	{

		#region parameters
	
		[SerializeField]
		protected ParticleSystemGroup m_particleSystemGroup;

		#endregion

		#region attributes
	
		protected bool m_isPlaying;

		#endregion
	
		#region methods
		
		public override void ResetObject()
		{
			Clear();
		}

		public virtual void Play()
		{
	        m_particleSystemGroup.Play();
			m_isPlaying = true;
	    }

		public virtual void Stop()
		{
			m_particleSystemGroup.StopParticles();
			m_isPlaying = false;
		}

		public virtual void Clear()
		{
			m_particleSystemGroup.ClearParticles();
			m_isPlaying = false;
		}

		public ParticleSystemGroup ParticleSystemGroup													{ get{ return m_particleSystemGroup; } }

		/// <summary>
		/// Asks the particle systems themselves rather than reading m_isPlaying, so the result
		/// follows their actual state.
		/// </summary>
		public bool IsStillPlaying()
		{
			return m_particleSystemGroup.IsStillPlaying();
		}

		#endregion
	}
}
