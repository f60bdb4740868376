using System;
using LanvaNix.Gameplay.Characters.CharacterControllers;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.PhysicBehaviour {
    /// <summary>
    /// Applies move, brake, rotation, shoot, pass, charge and goalkeeper dive forces to the
    /// character rigidbody.
    /// </summary>
    public class CharacterPhysics : MonoBehaviour {
        /// <summary>
        /// Length of the segment tested in IsSegmentIntersectingBody, so its range extends 100
        /// units times the direction length.
        /// </summary>
        private const float C_GOAL_KEEPER_INTERSECTION_RAY_LENGTH = 100f;
        //STATIC
        //  MEMBERS
        
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Liste des collider faisant partie du corps du joueur.
        /// </summary>
        [HeaderAttribute("General")]
        [SerializeField]private Collider[]  m_bodyColliders;
        /// <summary>
        /// Terrain du jeu.
        /// </summary>
        [SerializeField]private Collider    m_stadiumCollider;
        [SerializeField]private Rigidbody   m_rigidbody;

        /// <summary>
        /// Settings du mouvement.
        /// </summary>
        
        [SerializeField, HeaderAttribute("Move settings")]private CharacterPhysicsMoveSettings   m_physicsMoveSettings;
        /// <summary>
        /// Settings du shoot.
        /// </summary>
        
        [SerializeField, HeaderAttribute("Shoot settings")]private CharacterPhysicsShootSettings   m_physicsShootSettings;
        /// <summary>
        /// Settings pour la passe.
        /// </summary>
        
        [SerializeField, HeaderAttribute("Pass settings")]private CharacterPhysicsPassSettings   m_physicsPassSettings;
        /// <summary>
        /// Settings pour la charge.
        /// </summary>
        
        [SerializeField, HeaderAttribute("Charge settings")]private CharacterPhysicsChargeSettings   m_physicsChargeSettings;
        /// <summary>
        /// Settings du goal keeper.
        /// </summary>
        [SerializeField, HeaderAttribute("Goal settings")]private GoalKeeperPhysicsSettings m_goalKeeperPhysicsSettings;
        [SerializeField, HeaderAttribute("Goal keeper raycast")]private LayerMask  m_ballRaycastLayerMask;
        [SerializeField]private int        m_maxRaycastsHits            = 1;
        
        /// <summary>
        /// Created lazily with m_maxRaycastsHits slots; hits beyond that count are dropped by
        /// RaycastNonAlloc.
        /// </summary>
        [NonSerialized]private RaycastHit[] m_raycastHits;
        /// <summary>
        /// Starts at 0, so the cached result can be returned before any raycast was made if
        /// Time.time is within the validity window.
        /// </summary>
        [NonSerialized]private float m_lastRaycastTime;
        [NonSerialized]private bool  m_lastRaycastResult;
        /// <summary>
        /// Renvoie true quand l'autorotate ne fonctionne pas.
        /// </summary>
        [NonSerialized]private bool  m_stopAutoRotate;
        /// <summary>
        /// Gère les calculs des effets des mouvements sur la physique.
        /// </summary>
        
        [NonSerialized]private CharacterPhysicMoveData m_moveData;
        /// <summary>
        /// Personnage parent dont dépend cette physique.
        /// </summary>
         
        [NonSerialized]private Character m_parentCharacter;                
        /// <summary>
        /// Multiplicateur de vitesse apporté par les bonus de déplacement.
        /// </summary>
         
        [NonSerialized]private float m_movingBonus = 0;
        [NonSerialized]private float m_movingSpeedCoef = 1f;
        /// <summary>
        /// Renvoie la vélocité en 2d
        /// </summary>
        [NonSerialized]private Vector3 m_lastFlatVelocity;
        /// <summary>
        /// Dernière mesure de la vélocité
        /// </summary>
        
        [NonSerialized]private float m_lastFlatVelocityMagnitude;
        [NonSerialized]private float m_bodyCollidersWidth;

        //GET/SET

        public Vector3 LinearVelocity {
            get{ return m_rigidbody.velocity; }
        }

        public float MaxShootTime {
            get{ return m_physicsShootSettings.MaxForceTime; }
        }

        public float MaxChargeTime {
            get{ return m_physicsChargeSettings.MaxChargeTime;}
        }

        public bool StopAutoRotate {
            get{ return m_stopAutoRotate; }
            set{ m_stopAutoRotate = value; }
        }

        public Rigidbody Rigidbody {
            get{ return m_rigidbody;}
        }

        
        public Vector3 LastFlatVelocity {
            get{ return m_lastFlatVelocity; }
        }

        public float LastFlatVelocityMagnitude {
            get{ return m_lastFlatVelocityMagnitude; }
        }

        public float MovingSpeedCoef {
            get{ return m_movingSpeedCoef; }
            set { m_movingSpeedCoef = value;}
        }

        public float BodyCollidersWidth {
            get{ return m_bodyCollidersWidth; }
        }

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED

        /// <summary>
        /// Calcule la largeur des colliders du joueur.
        /// </summary>
        private void ComputeBodyCollidersWidth() {
            // With no body colliders the width stays float.MinValue, which makes the intersection
            // radius negative.
            m_bodyCollidersWidth = float.MinValue;
            for(int i = m_bodyColliders.Length - 1; i > -1; --i) {
                // Uses the larger horizontal extent of the world bounds, so rotation of the body
                // changes the measured width.
                float maxWidth = Mathf.Max(m_bodyColliders[i].bounds.size.x, m_bodyColliders[i].bounds.size.z);
                m_bodyCollidersWidth = Mathf.Max(maxWidth, m_bodyCollidersWidth);
            }
        }

        //  PUBLIC

        /// <summary>
        /// Initialise la classe de physique.
        /// </summary>
        /// <param name="parentCharacter"></param>
        public void Init(Character parentCharacter) {
            if(m_moveData == null) {
                m_moveData = new CharacterPhysicMoveData();
            }
            m_moveData.Init(m_physicsMoveSettings, this);
            m_parentCharacter = parentCharacter;
            // Recomputed from the current colliders so that scaled or edited colliders do not
            // leave a stale center or inertia.
            m_rigidbody.ResetCenterOfMass();
            m_rigidbody.ResetInertiaTensor();
            // Measured once here; calling ScaleBodyColliders later does not update the width.
            ComputeBodyCollidersWidth();
        }

        /// <summary>
        /// Appelé lorsque la partie commence.
        /// </summary>
        public void OnGameStarted() {
            ResetVelocity();
        }

        /// <summary>
        /// Appelé lorsque la partie est mise en pause.
        /// </summary>
        public void OnGamePaused() {
        }

        /// <summary>
        /// Appelé lorsque le joeur est placé.
        /// </summary>
        public void OnCharacterPlaced() {
            m_rigidbody.velocity = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ZERO;
        }

        /// <summary>
        /// Met à jour la physique du personnage.
        /// </summary>
        /// <param name="characterCommands"></param>
        public void FixedUpdatePhysics(CharacterCommands characterCommands, bool isInactive) {
            // Read every physics step, so characteristic changes take effect without
            // reinitialising.
            m_movingBonus = m_parentCharacter.CharacteristicsManager.GetMovingValue();
            m_lastFlatVelocity = LinearVelocity;
            // Vertical speed is removed so jumps or falls do not count toward the max speed ratio.
            m_lastFlatVelocity.y = 0;
            m_lastFlatVelocityMagnitude = m_lastFlatVelocity.magnitude;
            if(isInactive) {
                // An inactive character only brakes and never turns.
                m_rigidbody.AddForce(m_moveData.GetBrakeForce(m_lastFlatVelocity, m_lastFlatVelocityMagnitude));
            } else {
                // While shooting no move force is applied, but the character can still turn at the
                // reduced shooting speed.
                if (!characterCommands.WantsToShoot) {
                    m_rigidbody.AddForce (m_moveData.GetMoveForce(characterCommands.MoveValues, characterCommands.MoveMagnitude, m_movingBonus * m_movingSpeedCoef, m_lastFlatVelocity, m_lastFlatVelocityMagnitude));
                }
                if(!m_stopAutoRotate) {
                    // A zero stick keeps the current facing; LookRotation of a zero vector would
                    // be undefined.
                    if(characterCommands.MoveValues.sqrMagnitude > 0) {
                        Quaternion targetRotation = Quaternion.LookRotation(characterCommands.MoveValuesAsVector3, Vector3.up);
                        float speedMultiplier = characterCommands.WantsToShoot ? m_physicsMoveSettings.ShootingRotationSpeedMultiplier : 1;
                        RotateTowards(targetRotation, speedMultiplier);
                    }
                }
            }
        }

        /// <summary>
        /// Fait tourner le personnage vers la rotation donnée.
        /// </summary>
        /// <param name="targetRotation"></param>
        /// <param name="rotationSpeedMultiplier"></param>
        public void RotateTowards(Quaternion targetRotation, float rotationSpeedMultiplier = 1f) {
            // Uses Time.deltaTime inside FixedUpdatePhysics, which Unity returns as the fixed step
            // there.
            m_rigidbody.MoveRotation (m_physicsMoveSettings.GetRotation(targetRotation, transform.rotation, Time.deltaTime, rotationSpeedMultiplier));
        }

        /// <summary>
        /// Active ou désactive la physique du joueur.
        /// </summary>
        /// <param name="enable"></param>
        public void EnablePhysics(bool enable) {
        }

        /// <summary>
        /// Applique le scal donné au collider.
        /// </summary>
        /// <param name="scale"></param>
        public void ScaleBodyColliders(Vector3 scale) {
            for(int i =  m_bodyColliders.Length - 1; i > -1; --i) {
                m_bodyColliders[i].transform.localScale = scale;
            }
        }

        /// <summary>
        /// Gére les collisions avec un autre collider.
        /// </summary>
        /// <param name="colliderToIgnore"></param>
        /// <param name="mustIgnore"></param>
        public void IgnoreCollisionWith(Collider colliderToIgnore, bool mustIgnore) {
            for(int i =  m_bodyColliders.Length - 1; i > -1; --i) {
                Physics.IgnoreCollision(colliderToIgnore, m_bodyColliders[i], mustIgnore);
            }
        }

        /// <summary>
        /// Effectue les modifs de physique mouvement quand le joueur possède le ballon.
        /// </summary>
        /// <param name="ownedBall"></param>
        public void OnBallTaken(Ball ownedBall) {
            m_moveData.MaxSpeedMultiplier = m_physicsMoveSettings.BallMaxSpeedPenaltyCoef;
        }

        /// <summary>
        /// Effectue les modif de mouvements quand le joueur n'a plus la ballon.
        /// </summary>
        public void OnBallReleased() {
            m_moveData.MaxSpeedMultiplier = 1;
        }

        /// <summary>
        /// Effectue les modif de physique quand le joueur shoot.
        /// </summary>
        public void ShootBall(Ball ball, Vector3 shootDirection, float shootTime, float shootPowerMultiplier, bool isSuperShoot) {
            Vector3 shootForce = m_physicsShootSettings.GetShootForce(shootTime, shootPowerMultiplier); 
            // Forward force follows shootDirection and the up force is always world up, so the
            // lift ignores the direction's own vertical part. Example: force (0, 2, 15) with
            // direction forward gives (0, 2, 15) in world space.
            ball.OnShoot(shootDirection * shootForce.z + Vector3.up * shootForce.y, shootTime, isSuperShoot);
        }



        /// <summary>
        /// Effectue les modifs de physiques quand le joueur effectue la passe.
        /// </summary>
        /// <param name="passDestination"></param>
        public void PassBall(Ball ball, Character passDestination) {
            Vector3 deltaVect = passDestination.GetPassTargetPosition() - ball.Position;
            float forceToDistance     = deltaVect.magnitude;
            // The target is led by its velocity times the anticipation time, and the force is then
            // computed for the led distance, not the raw one.
            deltaVect                               = ModifyDirectionWithAnticipation(passDestination, forceToDistance, deltaVect);
            float correctedForceToDistance         = deltaVect.magnitude;
            Vector3 shootForce                      = m_physicsPassSettings.GetPassingForce(correctedForceToDistance);
            // Divides by the corrected length; if the led target coincides with the ball this is a
            // division by zero.
            Quaternion direction                    = Quaternion.LookRotation(deltaVect / correctedForceToDistance, Vector3.up);
            // The damping term cancels part of the ball's current velocity so the pass does not
            // inherit it.
            ball.OnPass(direction * shootForce + m_physicsPassSettings.GetBallDampingForce(ball), m_parentCharacter, passDestination);
        }

        /// <summary>
        /// Modifie la direction de passe en fonction de l'anticipation.
        /// </summary>
        /// <param name="passDestination"></param>
        /// <param name="distanceToTarget"></param>
        /// <param name="deltaPos"></param>
        /// <returns></returns>
        private Vector3 ModifyDirectionWithAnticipation(Character passDestination, float distanceToTarget, Vector3 deltaPos) {
            float anticipationTime =GetPassAnticipation(distanceToTarget);
            deltaPos += passDestination.LinearVelocity * anticipationTime;
            return deltaPos;
        }

        /// <summary>
        /// Renvoie le tenmps d'anticipation pour la passe.
        /// </summary>
        /// <param name="distanceToTarget"></param>
        /// <returns></returns>
        public float GetPassAnticipation(float distanceToTarget) {
            return m_physicsPassSettings.GetAnticipationTime(distanceToTarget);
        }

        /// <summary>
        /// Charge le personnage donné.
        /// </summary>
        /// <param name="chargeTime"></param>
        public void ChargeCharacter(Character chargingCharacter, Character chargedCharacter, float chargeTime) {            
            // Normalising a zero vector gives zero, so characters at the same position receive no
            // push.
            Vector3 direction  = (chargedCharacter.Position - chargingCharacter.Position).normalized;
            Vector3 chargeForce = m_physicsChargeSettings.GetChargeForce(chargeTime) * direction;
            // Applied as an impulse to the other character's rigidbody, so it is independent of
            // the physics step length.
            chargedCharacter.CharacterPhysics.m_rigidbody.AddForce(chargeForce, ForceMode.Impulse);
        }

        /// <summary>
        /// Fait plonger le goal keeper vers la position donnée.
        /// </summary>
        /// <param name="goalTargetPos"></param>
        public void GoalDiveTo(Vector3 goalTargetPos) {
            Vector3 direction    = goalTargetPos - m_parentCharacter.Position;
            direction.y          = 0;
            // Below 0.1 units the dive is skipped to avoid a jittery impulse.
            if(direction.sqrMagnitude < 0.01f) {
                return;
            }

            Vector3 force        = m_goalKeeperPhysicsSettings.GetDiveForce(direction.magnitude) * direction.normalized;
            // Guards against a NaN produced by the settings curve or a zero denominator in
            // GetDiveForce.
            if(float.IsNaN(force.x)) {
                return;
            }
            // Removes part of the current velocity so the dive direction is not bent by existing
            // motion; a coefficient of 1 cancels it fully.
            Vector3 cancelForce  = -m_rigidbody.velocity * m_goalKeeperPhysicsSettings.CancelVelocityCoef;
            m_rigidbody.AddForce(force + cancelForce, ForceMode.Impulse);
        }

        public float GetMaxDivingDistance(float distanceToBall) {
            return m_goalKeeperPhysicsSettings.GetMaxDivingDistance(distanceToBall);
        }

        /// <summary>
        /// Appelé lorsque le personnage est considéré comme non disponible.
        /// </summary>
        public void OnBecameInactive() {
            // Disabled colliders stop body contact and also make bounds-based tests report empty
            // bounds.
            EnableBodyColliders(false);
        }

        /// <summary>
        /// Appelé lorsque le personnage est considéré comme à nouveau disponible.
        /// </summary>
        public void OnBecameActive() {
            EnableBodyColliders(true);
        }

        /// <summary>
        /// Reset le mouvement du personnage.
        /// </summary>
        public void ResetVelocity() {
            m_rigidbody.velocity = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ZERO;
            m_rigidbody.angularVelocity = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ZERO;
        }

        /// <summary>
        /// Active ou désactive les colliders de corps.
        /// </summary>
        /// <param name="enable"></param>
        private void EnableBodyColliders(bool enable) {
            for(int i = m_bodyColliders.Length - 1; i > -1; --i) {
                m_bodyColliders[i].enabled = enable;
            }
        }

        /// <summary>
        /// Test si le ray passe à intersection du collider de corps du joueur.
        /// </summary>
        /// <param name="ray"></param>
        /// <returns></returns>
        public bool DoBodyCollidersInterceptRay(Ray ray) {
            for(int i = m_bodyColliders.Length - 1; i > -1; --i) {
                if(m_bodyColliders[i].bounds.IntersectRay(ray)) {
                    return true;
                }
            }
            return false;
        }
  
        /// <summary>
        /// Test si le ray passe à intersection du collider de corps du joueur.
        /// </summary>
        /// <param name="ray"></param>
        /// <returns></returns>
        public bool DoBodyCollidersInterceptRay(Ray ray, out float distance) {
            for(int i = m_bodyColliders.Length - 1; i > -1; --i) {
                if(m_bodyColliders[i].bounds.IntersectRay(ray, out distance)) {
                    return true;
                }
            }
            // -1 marks no hit, unlike the raycast overload, which reports 0.
            distance = -1f;
            return false;
        }
        /// <summary>
        /// Create raycast's hits container.
        /// </summary>
        private void CreateRaycastHits() {
            m_raycastHits = new RaycastHit[m_maxRaycastsHits];
        }

        /// <summary>
        /// Test si le ray passe à intersection du collider de corps du joueur.
        /// Le dernier test est valide pendant la validité du dernier test. Cela permet d'éviter de faire plusieurs tests à chaque frame.
        /// </summary>
        /// <param name="ray"></param>
        /// <param name="maxDistance"></param>
        /// <param name="lastRaycastValidity"></param>
        /// <returns></returns>
        public bool RaycastAgainstBody(Ray ray, float maxDistance, float lastRaycastValidity) {
            if(m_raycastHits == null) {
                CreateRaycastHits();
            }
            // Returns the cached result while it is within lastRaycastValidity seconds, ignoring
            // the new ray and distance.
            if(Time.time - m_lastRaycastTime <= lastRaycastValidity) {
                return m_lastRaycastResult;
            }
            // Trigger colliders are ignored, and only layers in m_ballRaycastLayerMask count.
            int rayCastResult = Physics.RaycastNonAlloc(ray, m_raycastHits, maxDistance, m_ballRaycastLayerMask.value, QueryTriggerInteraction.Ignore);
            m_lastRaycastTime = Time.time;
            if(rayCastResult > 0) {
                m_lastRaycastResult = true;
            } else {
                m_lastRaycastResult = false;
            }
            return m_lastRaycastResult;
        }



        /// <summary>
        /// Test si le ray passe à intersection du collider de corps du joueur.
        /// </summary>
        /// <param name="ray"></param>
        /// <returns></returns>
        public bool RaycastAgainstBody(Ray ray, float maxDistance, out float distance) {
            if(m_raycastHits == null) {
                CreateRaycastHits();
            }
            int nbRaycastHits = Physics.RaycastNonAlloc(ray, m_raycastHits, maxDistance, m_ballRaycastLayerMask.value, QueryTriggerInteraction.Ignore);
            if(nbRaycastHits > 0) {
                m_lastRaycastResult = true;
                // RaycastNonAlloc gives no ordering, so with several hits the first slot is not
                // guaranteed to be the nearest.
                distance = m_raycastHits[0].distance;
            } else {
                m_lastRaycastResult = false;
                distance = 0;
            }
            return m_lastRaycastResult;
        }

        /// <summary>
        /// Renvoie true si le rayon intercepte le character.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public bool IsSegmentIntersectingBody(Vector3 origin, Vector3 direction, float widthCoef = 1f) {            
            // Radius is half the widest body collider scaled by widthCoef. Example: width 0.8 and
            // coef 1 give a 0.4 radius.
            return UnityCustom.CustomUtils.GeometryUtils.IsPointInSegmentRadius(m_parentCharacter.Position, origin, origin + direction * C_GOAL_KEEPER_INTERSECTION_RAY_LENGTH, m_bodyCollidersWidth * 0.5f * widthCoef);
        }
    }
}
