/*
 * Sits between a character and its visuals: it owns the parent of the mesh renderers, an optional
 * player UI and a set of optional effect containers, and forwards gameplay events to them.
 * Mirroring is stored only in the sign of the renderers parent's x scale, and the scale and mirror
 * setters work together to keep that sign. Each frame, UpdateRendering reads the character's
 * commands and feeds the UI hold times capped by the parent character's limits, so Init must have
 * supplied that character first. Every forward and effect call checks for null, so characters
 * without a UI or without some effects still work.
 */
using System;
using UnityCustom.CustomUtils;
using UnityCustom.Graphics.Fx;
using UnityCustom.GraphicsUi;
using UnityCustom.StructUtils;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters
{
    public class CharacterRendering : MonoBehaviour
    {
        [SerializeField] [Header("Rendering")] private Transform m_renderersParent;
        [SerializeField] private RendererInfo[] m_meshRenderersInfo;

        [SerializeField] [Header("UI")] private CharacterPlayerUi m_playerUi;
        
        [Header("FX")] [SerializeField] private ParticleSystemsContainer m_superShootFx;
        [SerializeField] private ParticleSystemsContainer m_superChargeFx;
        [SerializeField] private ParticleSystemsContainer m_superGoalStopFx;
        [SerializeField] private ParticleSystemsContainer m_moveLoopFx;
        [SerializeField] private ParticleSystemsContainer m_teamBoostFx;

        [NonSerialized]
        private bool m_isVisible;

        [NonSerialized]
        protected Character m_parentCharacter;

        [SerializeField]
        private Vector3 m_renderersParentDefaultOffset = Vector3.down;

        [SerializeField]
        private bool m_removeSupershootFxParent = true;

        public void Init(Character parentCharacter)
        {
            m_parentCharacter = parentCharacter;
        }

        /// <summary>
        /// Applies a new scale but keeps the current mirroring: if the parent's x scale is -1 and
        /// (2, 2, 2) is passed, the result is (-2, 2, 2).
        /// </summary>
        public void SetRenderersParentScale(Vector3 scale)
        {
            bool isMirrored = IsMirrored(m_renderersParent.localScale);

            if (isMirrored)
            {
                scale.x *= -1;
            }
            
            m_renderersParent.localScale = scale;
        }

        public void SetMirrorSettings(bool isMirrored)
        {
            Vector3 scale = m_renderersParent.localScale;
            
            // Taking the absolute value first makes the sign depend only on the flag: an x of -3
            // with isMirrored false becomes 3, and with true it becomes -3.
            scale.x = Mathf.Abs(scale.x) * (isMirrored ? -1 : 1);

            m_renderersParent.localScale = scale;
        }

        public void ResetRenderersPosition()
        {
            // Restores the offset kept in m_renderersParentDefaultOffset, one unit below the
            // character by default, and clears any rotation.
            m_renderersParent.localPosition = RenderersParentDefaultOffset;
            m_renderersParent.localRotation = QuaternionUtils.QUATERNION_IDENTITY;
        }
        
        private bool IsMirrored(Vector3 scale)
        {
            return scale.x < 0;
        }

        public void OnGameStarted()
        {
            if(m_playerUi != null)
                m_playerUi.OnGameStarted();
        }

        public void OnGameEnd()
        {
            if(m_playerUi != null)
                m_playerUi.OnGameEnd();
        }

        public void OnPeriodEnd()
        {
            if(m_playerUi != null)
                m_playerUi.OnPeriodEnd();
        }

        /// <summary>
        /// Adopts a UI created elsewhere. SetParent keeps the world pose by default, so the next
        /// two lines zero the local pose to make the UI sit on and follow this object.
        /// </summary>
        public void AddPlayerUi(CharacterPlayerUi playerUi)
        {
            m_playerUi = playerUi;
            
            Transform t = m_playerUi.transform;
            
            t.SetParent(transform);
            t.localRotation = QuaternionUtils.QUATERNION_IDENTITY;
            t.localPosition = Vector3Utils.VECTOR3_ZERO;
        }

        public void OnVisibilityChanged(bool isVisible)
        {
            m_isVisible = isVisible;
        }

        public void UpdateRendering(CharacterControllers.CharacterCommands commands)
        {
            if (m_playerUi != null)
            {
                // Shooting takes precedence, so the charge UI only updates on frames without a
                // shoot request. Time is capped: with ShootTime 3 and MaxShootTime 2 the arrow
                // keeps the length for 2. The direction is this object's forward, not anything
                // from the commands.
                if (commands.WantsToShoot)
                {
                    m_playerUi.OnShootHolding(Mathf.Min(commands.ShootTime, m_parentCharacter.MaxShootTime), transform.forward);
                }
                else if (commands.WantsToCharge)
                {
                    m_playerUi.OnChargeHolding(Mathf.Min(commands.ChargeTime, m_parentCharacter.MaxChargeTime), transform.forward);
                }
            }
        }

        public void OnStartRunning()
        {
            if (m_moveLoopFx != null)
            {
                m_moveLoopFx.Play();
            }
        }

        public void OnStoppedRunning()
        {
            if (m_moveLoopFx != null)
            {
                m_moveLoopFx.Stop();
            }
        }

        public void OnBecameInactive()
        {
            if(m_playerUi != null)
                m_playerUi.OnBecameInactive();
        }
        
        public void OnBallReleased()
        {
            if(m_playerUi != null)
                m_playerUi.OnBallReleased();
        }

        public void OnBallTaken()
        {
            if(m_playerUi != null)
                m_playerUi.OnBallTaken();
        }
        
		/// <summary>
		/// Called once a charge has finished, and hides the charge zone through the UI's release
		/// handler.
		/// </summary>
		public void HasCharged()
		{
			if(m_playerUi != null)
				m_playerUi.OnchargeReleased();
		}

        public void OnSuperShoot()
        {
            if (m_superShootFx != null)
            {
                if (m_removeSupershootFxParent)
                {
                    // Incase of character destruction, fx detach to prevent disapear.
                    Transform t = m_superShootFx.transform;
                    
                    t.SetParent(null);
                    // With no parent, local position and rotation equal world values, so the
                    // effect is placed at the character's current position and facing. The flag is
                    // never cleared, so every later call detaches and moves the effect again.
                    t.localPosition = m_parentCharacter.Position;
                    t.localRotation = m_parentCharacter.transform.rotation;
                }
                
                m_superShootFx.Play();
            }
        }

        public void OnSuperCharge()
        {
            if (m_superChargeFx != null)
            {
                m_superChargeFx.Play();
            }
        }

        public void OnSuperGoalStop()
        {
            if (m_superGoalStopFx != null)
            {
                m_superGoalStopFx.Play();
            }
        }

        public void OnTeamBoostLaunched()
        {
            if (m_teamBoostFx != null)
            {
                m_teamBoostFx.Play();
            }
        }

        public CharacterPlayerUi PlayerUi { get { return m_playerUi; } }

        public bool IsVisible { get { return m_isVisible; } }

        public RendererInfo[] MeshRenderersInfo { get { return m_meshRenderersInfo; }}

        /// <summary>
        /// The FX setters let effect containers be replaced; assigning null turns the matching
        /// On... call into a no-op.
        /// </summary>
        public ParticleSystemsContainer SuperShootFx { get { return m_superShootFx; } set { m_superShootFx = value; } }
        
        public Transform RenderersParent
        {
            get { return m_renderersParent; }
        }

        public ParticleSystemsContainer SuperChargeFx
        {
            get { return m_superChargeFx; }
            set { m_superChargeFx = value; }
        }

        public ParticleSystemsContainer SuperGoalStopFx
        {
            get { return m_superGoalStopFx; }
            set { m_superGoalStopFx = value; }
        }

        public ParticleSystemsContainer MoveLoopFx
        {
            get { return m_moveLoopFx; }
            set { m_moveLoopFx = value; }
        }
        
        public ParticleSystemsContainer TeamBoostFx
        {
            get { return m_teamBoostFx; }
            set { m_teamBoostFx = value; }
        }

        public Vector3 RenderersParentDefaultOffset
        {
            get
            {
                return m_renderersParentDefaultOffset;
            }
        }
    }
}
