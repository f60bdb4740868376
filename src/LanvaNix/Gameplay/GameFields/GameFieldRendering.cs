/*
 * Holds every renderer of the field and applies materials, visibility and quality choices to them.
 * Init runs once per match. It optionally moves the wall renderers' render queue, sets up the
 * reflective surface at the quality manager's resolution or falls back to a plain material, and
 * hides the crowd when quality settings demand it. GameField then drives the Set... methods from
 * team configs to swap shared materials per renderer group. The boost and display methods toggle
 * particle effects, ground and reflection at run time.
 */
using System;
using UnityEngine;
using UnityCustom.Graphics.ImageEffects;
using UnityCustom.Graphics.Fx;

namespace LanvaNix.Gameplay.GameFields
{
	/// <summary>
	/// Class that encompasses all the rendering components of a match.
	/// </summary>
	public class GameFieldRendering : MonoBehaviour 
	{
		[SerializeField, Header("Stadium")] private MeshRenderer[] m_stadiumRenderers;
        [SerializeField] private MeshRenderer[] m_stadiumWallsRenderers;
        [SerializeField] private MeshRenderer[] m_groundRenderers;
		[SerializeField] private bool m_changeWallsQueue;
		/// <summary>
		/// 2000 is Unity's Geometry queue, so the default of 1998 draws the walls just before
		/// ordinary opaque geometry.
		/// </summary>
		[SerializeField] private int m_wallsQueue = 2000 - 2;
        
        [SerializeField, Header("Reflection")] private ReflectiveSurfaceManager m_reflectiveSurfaceManager;
        [SerializeField] private MeshRenderer[] m_reflectiveRenderers;
        [SerializeField] private Material m_reflectiveFallbackMaterial;

        [SerializeField, Header("Crowd")] private MeshRenderer[] m_localSupporters;
        [SerializeField] private MeshRenderer[] m_localSupportersFlags;
        [SerializeField] private MeshRenderer[] m_visitorSupporters;
        [SerializeField] private MeshRenderer[] m_visitorSupportersFlags;
        /// <summary>
        /// Flags are hidden by deactivating these parent objects rather than the flag renderers
        /// themselves.
        /// </summary>
        [SerializeField] private GameObject [] m_flagsParents;

        /// <summary>
        /// Indexed directly by the team id passed to PlayTeamBoostFx and StopTeamBoostFx, so it
        /// needs a slot for each id used.
        /// </summary>
        [SerializeField, Header("FX")] private ParticleSystemsContainer[] m_teamBoostsFx;

		/// <summary>
		/// Set in Init from the quality manager and exposed through MustHideCrowd.
		/// </summary>
		[NonSerialized] private bool m_hideCrowd;


#region PROPERTIES

        public bool MustHideCrowd
        {
            get { return m_hideCrowd; }
        }

#endregion

#region PUBLIC_METHODS

        public virtual void Init(LanvaNix.ResourcesManagement.Teams.TeamConfig homeTeam, LanvaNix.ResourcesManagement.Teams.TeamConfig visitorTeam)
        {
			// This uses .material, which gives each wall renderer its own material instance before
			// the queue is changed.
			if(m_changeWallsQueue)
			{
				SetWallsRenderQueue();
			}

            var qualityManager = Singleton<UnityCustom.Quality.QualityManager>.Instance as LanvaNix.Quality.SportsQualityManager;

            // Without a reflective manager, the reflective renderers keep whatever materials they
            // already have.
            if (m_reflectiveSurfaceManager != null)
            {

                // A resolution of 0 skips the reflective manager's Init, so
                // reflectiveSurfaceSuccess stays false and the fallback below is used.
                int reflectiveResolution = qualityManager.GetReflectiveSurfaceResolution();

                bool reflectiveSurfaceSuccess = false;

                if (reflectiveResolution != 0)
                {
                    reflectiveSurfaceSuccess = m_reflectiveSurfaceManager.Init(reflectiveResolution);
                }

                // Reached when the resolution is 0 or the manager's Init returns false; every
                // reflective renderer then shares m_reflectiveFallbackMaterial.
                if (!reflectiveSurfaceSuccess)
                {
                    for (int i = m_reflectiveRenderers.Length - 1; i > -1; --i)
                    {
                        m_reflectiveRenderers[i].sharedMaterial = m_reflectiveFallbackMaterial;
                    }
                }
            }

            m_hideCrowd = qualityManager.MustHideCrowd();

            // Hiding happens only here; GameField skips later crowd material changes under the
            // same quality check.
            if(m_hideCrowd)
            {
                HideCrowd();
            }
        }

        public void PlayTeamBoostFx(int teamId)
        {
            // teamId must be a valid index into m_teamBoostsFx, or this throws
            // IndexOutOfRangeException.
            m_teamBoostsFx[teamId].Play();
        }

        public void StopTeamBoostFx(int teamId)
        {
            m_teamBoostsFx[teamId].Stop();
        }

        /// <summary>
        /// Virtual so a subclass can hide more. This version deactivates the flag parents and
        /// disables the local and visitor supporter renderers, leaving the flag renderer arrays
        /// untouched.
        /// </summary>
        protected virtual void HideCrowd()
        {
            for (int i = m_flagsParents.Length - 1; i > -1; --i)
            {
                m_flagsParents[i].SetActive(false);
            }

            for (int i = m_localSupporters.Length - 1; i > -1; --i)
            {
                m_localSupporters[i].enabled = false;
            }

            for (int i = m_visitorSupporters.Length - 1; i > -1; --i)
            {
                m_visitorSupporters[i].enabled = false;
            }

        }

        /// <summary>
        /// Does nothing when no reflective manager is assigned.
        /// </summary>
        public void EnableReflectiveSurface(bool enable)
        {
            if(m_reflectiveSurfaceManager != null)
            {
                m_reflectiveSurfaceManager.Enable(enable);
            }
        }

        public void DisplayGroundRenderers(bool display)
        {
            for(int i =  m_groundRenderers.Length - 1; i > -1; --i)
            {
                m_groundRenderers[i].enabled = display;
            }
        }

		private void SetWallsRenderQueue()
		{
			for(int i = m_stadiumWallsRenderers.Length - 1; i > -1; --i)
			{
				m_stadiumWallsRenderers[i].material.renderQueue = m_wallsQueue;
			}
		}

        /// <summary>
        /// sharedMaterial points each renderer at the given material without creating per-renderer
        /// copies, unlike .material in SetWallsRenderQueue.
        /// </summary>
        public void SetStadiumRenderers(Material stadiumMaterial)
        {
            for(int i = m_stadiumRenderers.Length - 1; i > -1; --i)
            {
                m_stadiumRenderers[i].sharedMaterial = stadiumMaterial;
            }
        }

        public void SetStadiumWallsRenderers(Material stadiumWallsMaterial)
        {
            for (int i = m_stadiumWallsRenderers.Length - 1; i > -1; --i)
            {
                m_stadiumWallsRenderers[i].sharedMaterial = stadiumWallsMaterial;

            }
        }

        public void SetLocalSupportersRenderers(Material localSupportersMaterial)
        {
            for (int i = m_localSupporters.Length - 1; i > -1; --i)
            {
                m_localSupporters[i].sharedMaterial = localSupportersMaterial;
            }
        }

        public void SetLocalSupportersFlagsRenderers(Material localSupportersFlagsMaterial)
        {
            for (int i = m_localSupportersFlags.Length - 1; i > -1; --i)
            {
                m_localSupportersFlags[i].sharedMaterial = localSupportersFlagsMaterial;
            }
        }

        public void SetVisitorSupportersRenderers(Material visitorSupportersMaterial)
        {
            for (int i = m_visitorSupporters.Length - 1; i > -1; --i)
            {
                m_visitorSupporters[i].sharedMaterial = visitorSupportersMaterial;
            }
        }

        public void SetVisitorSupportersFlagsRenderers(Material visitorSupportersFlagsMaterial)
        {
            for (int i = m_visitorSupportersFlags.Length - 1; i > -1; --i)
            {
                m_visitorSupportersFlags[i].sharedMaterial = visitorSupportersFlagsMaterial;
            }
        }

        #endregion
    }
}
