/*
 * Groups shooting spots near a goal: each ShootingArea holds a local centre, which Init turns into
 * a cached world centre, and a link back to its container. Queries then pick the nearest spot to a
 * position, a random spot far enough from a given one, or the nearest spot ahead in a direction.
 * Init must run before these queries; otherwise world centres stay at zero and ParentContainer
 * stays null.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields {
    public class ShootingAreaContainer : MonoBehaviour {
        [System.Serializable]
        public class ShootingArea {
            [SerializeField]
            private Vector3 m_localCenter;

            [System.NonSerialized]
            private Vector3 m_worldCenter;
            [System.NonSerialized]
            private ShootingAreaContainer m_parentContainer;

            public void Init(ShootingAreaContainer parentContainer) {
                m_parentContainer   = parentContainer;
                // Computed once, so moving the container afterwards leaves the cached centre
                // behind.
                m_worldCenter       = parentContainer.transform.TransformPoint(m_localCenter);

            }

            public ShootingAreaContainer ParentContainer {
                get {
                    return m_parentContainer;
                }
            }

            public Vector3 WorldCenter {
                get { 
                    return m_worldCenter;
                }
            }

            public Vector3 LocalCenter { 
                get { 
                    return m_localCenter; 
                }
            }
        }        

        [SerializeField]
        private Bounds m_bounds;
        [SerializeField]
        private ShootingArea[] m_shootingAreas;
        [SerializeField]
        private bool m_isSensitiveToOffside;
        [SerializeField]
        private int m_areaLocationType;
        
        public void Init() {            
            if (m_shootingAreas != null) {
                for (int i = m_shootingAreas.Length - 1; i > -1; i--) {
                    m_shootingAreas[i].Init(this);
                }
            }
        }

        public ShootingArea GetClosestArea(Vector3 position) {            
            float minSqrDistance            = float.MaxValue;
            int minSqrDistanceShootingAreaIdx = -1;
            
            for (int i = m_shootingAreas.Length - 1; i > -1; i--) {                
                // Squared distances keep the same ordering without a square root. The highest
                // index wins ties, and null is returned only when the array is empty.
                float sqrDistance           = (m_shootingAreas[i].WorldCenter- position).sqrMagnitude;

                if (sqrDistance < minSqrDistance) {
                    minSqrDistance          = sqrDistance;
                    minSqrDistanceShootingAreaIdx = i;
                }
            }

            if (minSqrDistanceShootingAreaIdx < 0) {
                return null;
            }

            return m_shootingAreas[minSqrDistanceShootingAreaIdx];
        }
        
        public ShootingArea GetRandomOtherShotingArea(ShootingArea shootingArea, float minSqrDistance) {
            int shootingAreaCnt                 = m_shootingAreas.Length;
            // The search starts at a random index and wraps with modulo: with four areas and
            // offset 2 the order is 2, 3, 0, 1. The first area other than the given one whose
            // squared distance reaches minSqrDistance is returned.
            int randomOffset                    = Random.Range(0, shootingAreaCnt);

            Vector3 shootingAreaPosition        = shootingArea.WorldCenter;

            for (int i = 0; i < shootingAreaCnt; i++) {
                if (m_shootingAreas[(i + randomOffset) % shootingAreaCnt] != shootingArea) {
                    if ((shootingAreaPosition - m_shootingAreas[(i + randomOffset) % shootingAreaCnt].WorldCenter).sqrMagnitude >= minSqrDistance) {
                        return m_shootingAreas[(i + randomOffset) % shootingAreaCnt];
                    }
                }
            }
            
            // If no area qualifies, the area at the random start index is returned, and that can
            // be the given area itself.
            return m_shootingAreas[randomOffset];
        }

        public ShootingArea GetClosestShootingAreaInDirection(ShootingArea currentShootingArea, Vector3 currentPosition, Vector3 searchDirection) {
            float minSqrDistance                = float.MaxValue;            
            ShootingArea closestShootingArea    = currentShootingArea;

            for (int i = m_shootingAreas.Length - 1; i > -1; i--) {
                if (m_shootingAreas[i] == currentShootingArea) {
                    continue;
                }

                Vector3 shootingAreaVector      = (m_shootingAreas[i].WorldCenter - currentPosition);                

                // The dot product measures how far ahead along searchDirection each area lies,
                // scaled by the direction's length. Only areas strictly ahead count, and the
                // smallest positive value wins, even if that area sits well off to the side. With
                // nothing ahead, currentShootingArea is returned.
                float dotProduct                = Vector3.Dot(shootingAreaVector, searchDirection);
                if (dotProduct > 0 && dotProduct < minSqrDistance) {
                    minSqrDistance = dotProduct;
                    closestShootingArea = m_shootingAreas[i];
                }
            }

            return closestShootingArea;
        }
        
        public Vector3 Center {
            get { 
                return transform.position; 
            }
        }

        public bool IsSensitiveToOffside {
            get {
                return m_isSensitiveToOffside;
            }
        }

        public int AreaLocationType {
            get { 
                return m_areaLocationType; 
            }
        }
    }
}
