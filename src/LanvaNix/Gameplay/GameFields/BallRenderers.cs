/*
 * Switches the ball's visuals between an idle mode and a super-shoot mode, each made of a particle
 * container and a trail. Ball drives it through Init, the faceoff hook and the super-shoot begin
 * and end calls, and each switch turns one mode on and the other off.
 */
namespace LanvaNix.Gameplay.GameFields
{
    using UnityCustom.Graphics.Fx;
    using UnityEngine;

    public class BallRenderers : MonoBehaviour
    {
        [SerializeField]
        [Header("Renderers")]
        private Renderer[] m_renderers;
        [SerializeField]
        [Header("Fx")]
        private ParticleSystemsContainer m_idleFx;
        [SerializeField]
        private ParticleSystemsContainer m_visibleBehindWallsFx;
        [SerializeField]
        private TrailRenderer m_idleTrailRenderer;
        [SerializeField]
        private ParticleSystemsContainer m_superShootFx;
        [SerializeField]
        private TrailRenderer m_superShootTrailRenderer;
        /// <summary>
        /// Plays the behind-walls effect if it is assigned, the only optional reference, then
        /// leaves idle effects on and super-shoot effects off.
        /// </summary>
        public void Init()
        {
            if(this.m_visibleBehindWallsFx != null)
            { 
                this.m_visibleBehindWallsFx.Play();
            }
            PlayIdleFx();
            HideSuperShootFx();
        }

        public void OnFaceoffPreparationStarted()
        { 
            // Wipes trail points without toggling the idle trail, which stays enabled.
            ClearIdleTrailRenderer();
            ClearSuperShootFx();
        }

        public void OrientSuperShootFx(Vector3 velocity)
        {
            // Skips a zero velocity, which has no direction to face.
            if(velocity.sqrMagnitude != 0)
            {
                m_superShootFx.transform.forward = velocity.normalized;
            }
        }

        private void PlayIdleFx()
        { 
            m_idleFx.Play();
            // The trail is cleared before it is enabled, so points left from before it was hidden
            // are not drawn.
            m_idleTrailRenderer.Clear();
            m_idleTrailRenderer.enabled = true;
        }
        private void ClearIdleTrailRenderer()
        {
            m_idleTrailRenderer.Clear();
        }

        private void HideIdletFx()
        { 
            m_idleFx.Stop();
            m_idleTrailRenderer.enabled = false;
        }

        public void OnSuperShootBegin()
        {
            PlaySuperShootFx();
            HideIdletFx();
        }

        public void OnSuperShootEnd()
        {
            HideSuperShootFx();
            PlayIdleFx();
        }

        private void PlaySuperShootFx()
        { 
            m_superShootFx.Play();
            m_superShootTrailRenderer.Clear();
            m_superShootTrailRenderer.enabled = true;
        }

        private void HideSuperShootFx()
        { 
            m_superShootFx.Stop();
            m_superShootTrailRenderer.enabled = false;
        }

        /// <summary>
        /// Unlike HideSuperShootFx, this also wipes the trail's stored points.
        /// </summary>
        private void ClearSuperShootFx()
        {
            m_superShootFx.Stop();
            m_superShootTrailRenderer.Clear();
            m_superShootTrailRenderer.enabled = false;
        }
    }
}
