/*
 * Represents one goal on the field. It turns zones authored in local space into world-space
 * bounds, reports a score when the ball enters its trigger, and drives the goal's light, effects,
 * sounds and post-hit statistics. Init must run first, because it stores the scoring callback,
 * builds every world zone, and initializes the shooting area containers, revolving light and sound
 * manager. OnGameStart arms the goal detector, and both a score and OnPeriodEnd disarm it until
 * OnGameStart runs again. Other code reads the world zones, the shooting area containers and the
 * offside line through the public accessors.
 */
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields.Hockey;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.ResourcesManagement;
using System;
using UnityCustom.Graphics.Fx;
using UnityCustom.MetaGame.GameStatistics;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.Gameplay.GameFields
{
    public class Goal : MonoBehaviour
    {
        [Header("General")]
        [SerializeField] private int m_goalId = 0;

        [Header("Rendering")]
        [SerializeField] private Renderer [] m_renderers = null;
        /// <summary>
        /// Index into m_renderers of the renderer whose shared material SetGoalStructureMaterial
        /// replaces, so it must be a valid index.
        /// </summary>
        [SerializeField] private int m_goalStructureRendererIdx = 1;
        [SerializeField] private ParticleSystemsContainer m_superGoalFx = null;

        [Header("Physics")]
        [SerializeField] private Collider [] m_colliders = null;
        /// <summary>
        /// Enabled state gates scoring: the trigger raises events only while enabled, and
        /// OnCollisionEnter skips post-hit statistics while it is off.
        /// </summary>
        [SerializeField] private Collider m_goalDetector = null;

        [Header("Cloth")]
        [SerializeField] private Cloth m_goalNet = null;

        [Header("Zones")]
        [SerializeField] private Bounds m_goalZone = default(Bounds);
        [SerializeField] private Bounds m_goalPatrolZone = default(Bounds);
        [SerializeField] private Bounds m_goalTargetZone = default(Bounds);
        [SerializeField] private Bounds m_goalIntersectionLine = default(Bounds);
        [SerializeField, FormerlySerializedAs("m_shootingAreas")] private ShootingAreaContainer[] m_shootingAreasContainers = null;

        [Header("Sounds")]
        [SerializeField] private GoalSoundManager m_soundManager = null;

        [Header("Hockey")]
        [SerializeField, FormerlySerializedAs("m_revolvingLigt")] private GoalRevolvingLight m_revolvingLight = null;

        [NonSerialized] private Action<int> m_onGoalScored = null;
        [NonSerialized] private Bounds m_worldGoalPatrolZone = default;
        [NonSerialized] private Bounds m_worldGoalZone = default;
        [NonSerialized] private Bounds m_worldTargetGoalZone = default;
        [NonSerialized] private Bounds m_worldGoalIntersectionLine = default;
        /// <summary>
        /// Assigned from outside through OffSideLineLocationX and read by CanGoOffside; it stays 0
        /// until something sets it.
        /// </summary>
        [NonSerialized] float m_offSideLineLocationX = 0.0f;

        public int GoalId                    => m_goalId;
        public Vector3 Position              => transform.position;
        /// <summary>
        /// Built from the local position with height zeroed, so it equals the flattened Position
        /// only when the parent transform is identity.
        /// </summary>
        public Vector3 FlatPosition
        {
            get
            {
                Vector3 v = transform.localPosition;
                v.y = 0.0f;
                return v;
            }
        }
        public Bounds GoalPatrolZone         => m_goalPatrolZone;
        public Bounds WorldGoalPatrolZone    => m_worldGoalPatrolZone;
        public ShootingAreaContainer[] ShootingAreasContainers => m_shootingAreasContainers;
        public Bounds WorldGoalZone          => m_worldGoalZone;
        public Vector3 GoalForward           => transform.forward;

        public float OffSideLineLocationX
        {
            get { return m_offSideLineLocationX; }
            set { m_offSideLineLocationX = value; }
        }


        public Bounds WorldTargetGoalZone    => m_worldTargetGoalZone;

        /// <summary>
        /// Offsets along world Vector3.forward, not GoalForward, by the zone's z half-extent times
        /// the coefficient. With center z 10, extents z 3 and coefficient 1, the top border is at z
        /// 13 and the bottom border below is at z 7.
        /// </summary>
        public Vector3 GetTopTargetZoneBorderPosition(float borderOffsetCoef = 1.0f)
        {
            return m_worldTargetGoalZone.center + m_worldTargetGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Vector3 GetBottomTargetZoneBorderPosition(float borderOffsetCoef = 1.0f)
        {
            return m_worldTargetGoalZone.center - m_worldTargetGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Vector3 GetTopZoneBorderPosition(float borderOffsetCoef = 1.0f)
        {
            return m_worldGoalZone.center + m_worldGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Vector3 GetBottomZoneBorderPosition(float borderOffsetCoef = 1.0f)
        {
            return m_worldGoalZone.center - m_worldGoalZone.extents.z * Vector3.forward * borderOffsetCoef;
        }

        public Bounds WorldGoalIntersectionLine => m_worldGoalIntersectionLine;

        public void Init(Action<int> onGoalScored, Ball ball)
        {
            m_onGoalScored = onGoalScored;

            if (m_goalNet != null)
            {
                // The ball becomes the net's only cloth sphere collider so it can push the cloth;
                // if the main collider is not a SphereCollider, the cast gives null.
                SphereCollider ballCollider = ball.MainCollider as SphereCollider;
                m_goalNet.sphereColliders = new ClothSphereColliderPair[]{ new ClothSphereColliderPair(ballCollider) };
            }

            // The size converts to a Vector4 with w of zero, so the matrix applies rotation and
            // scale but no translation. A goal turned 180 degrees about y maps size (2, 1, 4) to
            // (-2, 1, -4), and those components pass through Utils.AbsVector before the Bounds is
            // built.
            m_worldGoalPatrolZone = new Bounds(
                transform.TransformPoint(m_goalPatrolZone.center),
                Utils.AbsVector(transform.localToWorldMatrix * m_goalPatrolZone.size));

            m_worldGoalZone = new Bounds(
                transform.TransformPoint(m_goalZone.center),
                Utils.AbsVector(transform.localToWorldMatrix * m_goalZone.size));

            m_worldTargetGoalZone = new Bounds(
                transform.TransformPoint(m_goalTargetZone.center),
                Utils.AbsVector(transform.localToWorldMatrix * m_goalTargetZone.size));

            m_worldGoalIntersectionLine = new Bounds(
                transform.TransformPoint(m_goalIntersectionLine.center),
                Utils.AbsVector(transform.localToWorldMatrix * m_goalIntersectionLine.size));

            // Containers compute their areas' world centers here from the current transforms, and
            // their queries rely on those centers.
            for(int i = m_shootingAreasContainers.Length - 1; i > -1; --i )
            {
                m_shootingAreasContainers[i].Init();
            }

            if (m_revolvingLight != null)
            {
                m_revolvingLight.Init();
            }

            m_soundManager.Init(Singleton<ResourcesManager>.Instance.GameFieldFactoryCenter.GameFieldsSoundsPackContainer);
        }

        public void OnGameStart()
        {
            EnableGoalDectector(true);
        }

        public void OnPeriodEnd()
        {
            EnableGoalDectector(false);
        }

        public void OnGoalEnd()
        {
            if(m_revolvingLight != null)
            {
                m_revolvingLight.StopFx();
            }
        }

        public void OnGoalScored(bool isSuperShoot)
        {
            if (m_revolvingLight != null)
            {
                m_revolvingLight.StartFx();
            }

            if(isSuperShoot && m_superGoalFx != null)
            {
                m_superGoalFx.Play();
            }
        }

        public void SetGoalStructureMaterial(Material stadiumMaterial)
        {
            m_renderers[m_goalStructureRendererIdx].sharedMaterial = stadiumMaterial;
        }

        public void OnTriggerEnter(Collider other)
        {
            // The callback is null until Init, so a ball entering earlier scores nothing.
            if (other.GetComponentInParent<Ball>() != null && m_onGoalScored != null)
            {
                // Disabled before the callback so further trigger contacts cannot report the same
                // goal twice; only OnGameStart turns it back on.
                EnableGoalDectector(false);
                m_onGoalScored(m_goalId);
            }
        }

        public void OnCollisionEnter(Collision collision)
        {
            Ball ball = collision.gameObject.GetComponentInParent<Ball>();
            // Only a ball with no current owner counts, and it plays a collision sound even while
            // the detector is off.
            if (ball != null && ball.CurrentOwner == null)
            {
                m_soundManager.PlayBallCollisionSound();

                if(!m_goalDetector.enabled)
                {
                    return;
                }

                // The first contact's reversed normal must be within about 45.6 degrees of
                // GoalForward (cosine 0.7) to count as a post hit.
                ContactPoint contact = collision.contacts[0];
                if (Vector3.Dot(GoalForward, -contact.normal) > 0.7f)
                {
                    // Hits without a last shooter are not recorded; the statistics receive whether
                    // the shooter's team is not an AI team and whether the user controls the
                    // shooter.
                    Character goalPostHitShooter = ball.LastShooter;
                    if (goalPostHitShooter != null)
                    {
                        (Singleton<IStatisticsManager>.Instance as StatisticsManager).OnGoalPostHit(!goalPostHitShooter.Team.IsAiTeam, goalPostHitShooter.IsControlledByPlayer);
                    }
                }
            }
        }

        private void EnableGoalDectector(bool enable)
        {
            m_goalDetector.enabled = enable;
        }

        /// <summary>
        /// Compares only the z distance to each container's position. Ties keep the highest index
        /// because the loop runs backwards with a strict comparison, and the result is null when
        /// every container is excluded or the array is empty.
        /// </summary>
        public ShootingAreaContainer GetVerticallyClosestShootingArea(Vector3 position, ShootingAreaContainer excludedArea)
        {
            float minDistance = float.MaxValue;
            int resultIdx = -1;
            for (int i = m_shootingAreasContainers.Length - 1; i > -1; --i)
            {
                if(m_shootingAreasContainers[i] == excludedArea)
                {
                    continue;
                }

                float distance = Mathf.Abs(position.z - m_shootingAreasContainers[i].Center.z);
                if(distance < minDistance)
                {
                    minDistance = distance;
                    resultIdx = i;
                }
            }

            if(resultIdx > -1)
            {
                return m_shootingAreasContainers[resultIdx];
            }
            return null;
        }

        /// <summary>
        /// With GoalForward.x positive and the line at x 5, positions at x 6 or 5 return true and x
        /// 4 returns false; for a goal facing negative x this flips, and the line itself passes
        /// both ways.
        /// </summary>
        public bool CanGoOffside(Vector3 position)
        {
            if(GoalForward.x > 0.0f)
            {
                return position.x >= m_offSideLineLocationX;
            }
            return position.x <= m_offSideLineLocationX;
        }
    }
}
