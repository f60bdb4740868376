/*
 * Represents one goal on the field: a trigger collider reports goals, solid colliders report
 * free-ball hits for sound and post-hit statistics, and cached world-space zones and shooting
 * areas answer positioning queries. Init must run first, because it stores the scoring callback,
 * links the net cloth to the ball and converts the local zones to world space once. OnGameStart
 * enables the goal detector. A scored goal disables it, as does OnPeriodEnd, and it stays off
 * until the next OnGameStart. OnGoalScored and OnGoalEnd start and stop the revolving light, and
 * super shots also play the super-goal particles.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

using UnityCustom.Graphics.Fx;
using UnityCustom.MetaGame.GameStatistics;

using LanvaNix.Gameplay.GameFields.Hockey;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Audio.GameFields;
using LanvaNix.AssetsManagement.Common;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.ResourcesManagement;

namespace LanvaNix.Gameplay.GameFields {
	public class Goal : MonoBehaviour {        
		[Header("General")]

		[SerializeField]
		private int m_goalId;

        [Header("Rendering")]

		[SerializeField]
        private Renderer[] m_renderers;
        [SerializeField]
        private ParticleSystemsContainer m_superGoalFx;
    
		[Header("Physics")]
        [SerializeField]
        private Collider[] m_colliders;
        [SerializeField]
        private Collider m_goalDetector;

		[Header("Cloth")]

		[SerializeField]
		private Cloth m_goalNet;
        
        [Header("Zones")]

        [SerializeField]
        private Bounds m_goalZone;
        [SerializeField]
        private Bounds m_goalPatrolZone;
        [SerializeField]
        private Bounds m_goalTargetZone;
        [SerializeField]
        private Bounds m_goalIntersectionLine;

        [FormerlySerializedAs("m_shootingAreas")]
        [SerializeField]
        private ShootingAreaContainer[] m_shootingAreasContainers;

        [Header("Sounds")]

        [SerializeField]
        private GoalSoundManager m_soundManager;

        [Header("Hockey")]
        [SerializeField]
        [FormerlySerializedAs("m_revolvingLigt")]
        private GoalRevolvingLight m_revolvingLight;

        /// <summary>
        /// Index into m_renderers that SetGoalStructureMaterial replaces; with the default of 1 the
        /// array needs at least two renderers.
        /// </summary>
        [SerializeField]
        private int m_goalStructureRendererIdx = 1;

        /// <summary>
        /// Stays null until Init, so a trigger entry before Init reports no goal.
        /// </summary>
        [NonSerialized]
		private Action<int> m_onGoalScored      = null;      
        /// <summary>
        /// The world zones are filled once by Init and are not updated afterwards, so moving the
        /// goal later leaves them where they were.
        /// </summary>
        [NonSerialized]
        private Bounds m_worldGoalPatrolZone;
        [NonSerialized]
        private Bounds m_worldGoalZone;
        [NonSerialized]
        private Bounds m_worldTargetGoalZone;
        [NonSerialized]
        private Bounds m_worldGoalIntersectionLine;
        /// <summary>
        /// Written from outside through OffSideLineLocationX and read by CanGoOffside; it starts at
        /// zero.
        /// </summary>
        [NonSerialized]
        private float m_offSideLineLocationX;
        

		public void Init(Action<int> onGoalScored, Ball ball) {
			m_onGoalScored = onGoalScored;

			if (m_goalNet != null) {
				SphereCollider sphereCollider = ball.MainCollider as SphereCollider;
				// Replaces whatever sphere colliders the cloth had with only the ball's collider,
				// so the net deforms when the ball pushes into it.
				m_goalNet.sphereColliders = new ClothSphereColliderPair[] { new ClothSphereColliderPair(sphereCollider) };
			}
            // precompute all needed things for targeting
            m_worldGoalPatrolZone       = new Bounds(transform.TransformPoint(m_goalPatrolZone.center), Utils.AbsVector(transform.localToWorldMatrix * m_goalPatrolZone.size));
            // Each centre goes through TransformPoint, but each size is multiplied as a direction
            // (the implicit Vector4 has w of zero, so translation drops out) and then passes
            // through Utils.AbsVector, because rotation can flip signs: size (2, 1, 4) on a goal
            // turned 90 degrees about y comes out as (4, 1, -2).
            m_worldGoalZone             = new Bounds(transform.TransformPoint(m_goalZone.center), Utils.AbsVector(transform.localToWorldMatrix * m_goalZone.size));
            m_worldTargetGoalZone       = new Bounds(transform.TransformPoint(m_goalTargetZone.center), Utils.AbsVector(transform.localToWorldMatrix * m_goalTargetZone.size));
            m_worldGoalIntersectionLine = new Bounds(transform.TransformPoint(m_goalIntersectionLine.center), Utils.AbsVector(transform.localToWorldMatrix * m_goalIntersectionLine.size));
            
            for (int i = m_shootingAreasContainers.Length - 1; i > -1; i--) {
                m_shootingAreasContainers[i].Init();
            }

            if (m_revolvingLight != null) {
                m_revolvingLight.Init();
            }

            // Sounds come from the shared ResourcesManager's game-field pack, so that manager must
            // be ready before Init runs.
            m_soundManager.Init(Singleton<ResourcesManager>.Instance.GameFieldFactoryCenter.GameFieldsSoundsPackContainer);
        }
        
        public void OnGameStart() {
            EnableGoalDectector(true);
        }

        public void OnPeriodEnd() {
            EnableGoalDectector(false);
        }

        public void OnGoalEnd() {
            if (m_revolvingLight != null) {
                m_revolvingLight.StopFx();
            }
        }

        public void OnGoalScored(bool isSuperShoot) {
            if (m_revolvingLight != null) {
                m_revolvingLight.StartFx();
            }

            if (isSuperShoot && m_superGoalFx != null) {
                m_superGoalFx.Play();
            }
        }

        public void SetGoalStructureMaterial(Material stadiumMaterial) {
            m_renderers[m_goalStructureRendererIdx].sharedMaterial = stadiumMaterial;
        }

		public void OnTriggerEnter(Collider other) {
			// GetComponentInParent lets a hit on any child collider of the ball count as the ball.
			if (other.GetComponentInParent<Ball>() != null) {
                if (m_onGoalScored != null) {
                    // The detector is switched off before the callback so further trigger entries
                    // cannot report the same goal again; only OnGameStart turns it back on.
                    EnableGoalDectector(false);
					m_onGoalScored.Invoke(m_goalId);
				}
			}
		}
        
        public void OnCollisionEnter(Collision collision) {
            GameObject colGameObject = collision.gameObject;
            Ball ball = colGameObject.GetComponentInParent<Ball>();
            // Only a ball with no current owner makes a sound or can count as a post hit.
            if (ball != null && ball.CurrentOwner == null) {
                m_soundManager.PlayBallCollisionSound();

                // While the detector is off, after a goal or the end of a period, the hit still
                // makes its sound but is not counted.
                if (m_goalDetector.enabled == false) {
                    return;
                }

                ContactPoint contactPoint   = collision.contacts[0];

                // The dot is the cosine between the goal's forward and the reversed contact
                // normal; above 0.7 means within about 45 degrees, so only fairly head-on hits
                // count, and a normal exactly opposite forward gives 1.
                float dot                   = Vector3.Dot(GoalForward, -contactPoint.normal);                
                if (dot > 0.7f) {
                    Character lastShooter = ball.LastShooter;
                    // Hits with no recorded shooter are not counted; the first argument is true
                    // when the shooter's team is not AI, the second when a player controls the
                    // shooter.
                    if (lastShooter != null) {                        
                        (Singleton<IStatisticsManager>.Instance as StatisticsManager).OnGoalPostHit(!lastShooter.Team.IsAiTeam, lastShooter.IsControlledByPlayer);
                    }
                }
            }
        }

        private void EnableGoalDectector(bool enable) {
            m_goalDetector.enabled = enable;
        }

        /// <summary>
        /// Compares plain absolute z differences of container centres; looping from the end with a
        /// strict less-than lets the highest index win ties. At z 5 with centres at z 2 and 9, the
        /// distances 3 and 4 pick the first. Returns null when the array is empty or holds only
        /// excludedArea.
        /// </summary>
        public ShootingAreaContainer GetVerticallyClosestShootingArea(Vector3 position, ShootingAreaContainer excludedArea) {
            float minSqrDistance                            = float.MaxValue;
            int minSqrDistanceShootingAreaIdx               = -1;

            for (int i = m_shootingAreasContainers.Length - 1; i > -1; i--) {
                if (m_shootingAreasContainers[i] == excludedArea) {
                    continue;
                }

                float verticalDistance                      = Mathf.Abs(position.z - m_shootingAreasContainers[i].Center.z);
                if (verticalDistance < minSqrDistance) {
                    minSqrDistance                          = verticalDistance;
                    minSqrDistanceShootingAreaIdx           = i;
                }
            }

            if (minSqrDistanceShootingAreaIdx > -1) {
                return m_shootingAreasContainers[minSqrDistanceShootingAreaIdx];
            }

            return null;
        }

        public bool CanGoOffside(Vector3 position) {
			// The side that counts depends on which way the goal faces along x; positions exactly
			// on the line count on both sides. With the line at 10 and forward x positive, x 12
			// gives true and x 8 gives false.
			if (GoalForward.x > 0f) {
                return position.x >= m_offSideLineLocationX;
            } else {
                return position.x <= m_offSideLineLocationX;
            }
        }

        public int GoalId {
            get {
                return m_goalId;
            }
        }

        public Vector3 Position {
            get {
                return transform.position;
            }
        }

        public Vector3 FlatPosition { 
		    get {
				// Uses localPosition, unlike Position, so it differs from the world position when
				// the parent is moved, rotated or scaled; only y is zeroed.
				Vector3 position    = transform.localPosition;
				position.y          = 0;

				return position;
            }
        }
        
        public Bounds GoalPatrolZone {
            get { 
                // Returns the serialized local-space bounds, not the world copy that
                // WorldGoalPatrolZone gives.
                return m_goalPatrolZone;
            }
        }        

        public Bounds WorldGoalPatrolZone { 
            get { 
                return m_worldGoalPatrolZone; 
            }
        }

        public ShootingAreaContainer[] ShootingAreasContainers { 
            get { 
                return m_shootingAreasContainers; 
            }
        }

        public Bounds WorldGoalZone {
            get { 
                return m_worldGoalZone; 
            }
        }

        public Vector3 GoalForward {
            get { 
                return transform.forward;
            }
        }

        public float OffSideLineLocationX {
            get { 
                return m_offSideLineLocationX;
            }

            set {
                m_offSideLineLocationX = value;
            }
        }

        public Bounds WorldTargetGoalZone { 
            get { 
                return m_worldTargetGoalZone; 
            }
        }

        public Vector3 GetTopTargetZoneBorderPosition(float borderOffsetCoef = 1f) {
            // Offsets along world +z by the zone's z extent times the coefficient: centre z 10 and
            // extent 3 give z 13, or 11.5 with coefficient 0.5. The Bottom variants subtract
            // instead, and the last pair do the same for the goal zone.
            return m_worldTargetGoalZone.center + m_worldTargetGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Vector3 GetBottomTargetZoneBorderPosition(float borderOffsetCoef = 1f) {
            return m_worldTargetGoalZone.center - m_worldTargetGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Vector3 GetTopZoneBorderPosition(float borderOffsetCoef = 1f) {
            return m_worldGoalZone.center + m_worldGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Vector3 GetBottomZoneBorderPosition(float borderOffsetCoef = 1f) {
            return m_worldGoalZone.center - m_worldGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Bounds WorldGoalIntersectionLine { 
            get { 
                return m_worldGoalIntersectionLine; 
            }
        }
    }
}
