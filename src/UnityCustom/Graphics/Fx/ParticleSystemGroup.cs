/*
 * A serializable set of particle systems driven as one unit: play, stop, stop-and-clear, and a
 * playing check that is true while any member still plays. Every call passes false for children,
 * so only the listed systems are affected.
 */
using UnityEngine;
using System;
using UnityCustom;

namespace UnityCustom.Graphics.Fx
{
	[Serializable]
	public class ParticleSystemGroup 
	{
		#region parameters

		[SerializeField]
		private ParticleSystem[] m_particleSystems;

		#endregion
	
		#region methods
		
		public void ClearParticles()
		{
			for(int i = m_particleSystems.Length - 1; i > -1; i--)
			{
				m_particleSystems[i].Stop(false);
				// Stopping first halts emission before the existing particles are removed.
				m_particleSystems[i].Clear(false);
			}
		}

		public void StopParticles()
		{
			for(int i = m_particleSystems.Length - 1; i > -1; i--)
			{
				m_particleSystems[i].Stop(false);
			}
		}

		public void Play()
	    {
	        for(int i = m_particleSystems.Length - 1; i > -1; i--)
	        {
				m_particleSystems[i].Play(false);
	        }
	    }

		public bool IsStillPlaying()
		{
			for(int i = m_particleSystems.Length - 1; i > -1; i--)
			{
				if(m_particleSystems[i].isPlaying)
				{
					// one particle system is still playing
					return true;
				}
			}

			// all particle systems stopped
			return false;
		}

		#endregion

		#region properties

		public ParticleSystem[] ParticleSystems											{ get{ return m_particleSystems; } set{ m_particleSystems = value; } }
		
		#endregion
	}
}
