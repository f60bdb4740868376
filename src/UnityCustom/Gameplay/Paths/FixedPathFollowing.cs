/*
 * Moves a target Transform along a FixedPathData route at a fixed speed, driven by outside calls
 * to UpdatePathFollowing. Init must run first. It builds the smoothed path, optionally snaps each
 * point to the ground by raycast and stores the hit normals, converts the starting key point into
 * a smoothed index, optionally places the target there, and aims at the next point. Each update
 * then spends the frame's distance across as many segments as needed, wraps or stops at the end,
 * and turns the target toward the point it is heading for.
 */
using UnityEngine;


namespace UnityCustom.Gameplay.Paths
{
	public class FixedPathFollowing : MonoBehaviour 
	{
		#region raycast snapping params

		/// <summary>
		/// If we want to snap the path points to the ground
		/// </summary>
		[Header("Raycast")]
		[SerializeField]
		private bool m_raycastToGround;
        /// <summary>
        /// The layers considered for snapping
        /// </summary>
        [SerializeField]
        private LayerMask m_raycastLayerMask;
        /// <summary>
        /// Each ray starts m_rayStartingOffset units back against m_rayDirection and travels
        /// m_rayDistance units. With the defaults, a ray goes from 2 units above a point to 8 units
        /// below it.
        /// </summary>
        [SerializeField]
		private Vector3 m_rayDirection = Vector3.down;
		[SerializeField]
		private float m_rayStartingOffset = 2f;
		[SerializeField]
		private float m_rayDistance = 10f;

		#endregion

		#region path following params

		#region constructor params

		[Header("Path")]
		[SerializeField]
		private Transform m_target;

		[SerializeField]
		private FixedPathData m_pathData;

		[System.NonSerialized]
		private Vector3[] m_smoothPath;

		/// <summary>
		/// Allocated only when ground snapping runs and null otherwise; PositionOnPathPoint uses
		/// that null to fall back to world up.
		/// </summary>
		private Vector3[] m_smoothPathNormals;

		[SerializeField]
		private int m_startingKeyPointIdx;

		/// <summary>
		/// Extra index steps past the last smoothed point before the path counts as finished.
		/// Example: with a length of 30 and an offset of 2, the path finishes when the index
		/// reaches 32, and looping wraps it to (32 - 2) % 30 = 0.
		/// </summary>
		[SerializeField]
		private int m_pathEndOffset;

		#endregion

		#region internal params

		[System.NonSerialized]
		private int m_pathLength;

		[SerializeField]
		[Header("Path following")]
		private bool m_loopMovement = true;

		/// <summary>
		/// Added to every smoothed point each time a loop completes, so the shift accumulates loop
		/// after loop.
		/// </summary>
		[SerializeField]
		private Vector3 m_pathOffsetOnLoop = Vector3.zero;

		[SerializeField]
		private bool m_positionOnPathPoint = true;

		/// <summary>
		/// The advance speed in units/second
		/// </summary>
		[SerializeField]
		private float m_advanceSpeed = 1f;

		/// <summary>
		/// If true, the target looks at the direction of the current path segment while in path
		/// </summary>
		[SerializeField]
		private bool m_rotateTarget = true;

		[SerializeField]
		private float m_rotationSpeed = 1f;

		[System.NonSerialized]
		private int m_currentPathTargetIdx;

		[System.NonSerialized]
		private Vector3 m_currentTargetPosition;

		[System.NonSerialized]
		private Vector3 m_currentDirectionToTarget;
	
		private float m_currentDistanceToNextTarget;

		#endregion

		#endregion

		#region properties

		public FixedPathData PathData												{ get{ return m_pathData; } set{ m_pathData = value; } } 
		public int StartingKeyPointIdx												{ get{ return m_startingKeyPointIdx; } set{ m_startingKeyPointIdx = value; } }
		public Transform Target														{ get{ return m_target; } set{ m_target = value; } }

		#endregion

		#region methods

		protected void OnDestroy() 
		{
			OnDestroyCommon();
		}
		
		protected void OnDestroyCommon() 
		{
			m_pathData = null;
			m_smoothPath = null;
			m_smoothPathNormals = null;
		}

		/// <summary>
		/// Only stores the values; Init has to run again for them to take effect.
		/// </summary>
		public void SetPath(FixedPathData path, int startKeyIdx)
		{
			m_pathData = path;
			m_startingKeyPointIdx = startKeyIdx;
		}

		public virtual void Init()
		{
			// we generate the array of points that we want to go through
			GenerateSmoothPath();

			if(m_smoothPath == null)
			{
				// at this point, no path was set; we should not go any further being initialized
				return;
			}

			// This index is the point the target is considered to be at; OnTargetPointChanged aims
			// at the following one.
			m_currentPathTargetIdx = m_pathData.GetPathTargetIdxFromKeyPoint(m_startingKeyPointIdx);

			if(m_positionOnPathPoint)
			{
				PositionOnPathPoint();
			}

			// Runs after the positioning so the first direction is measured from the target's
			// final start position.
			OnTargetPointChanged();
		}

		/// <summary>
		/// Will start the direction computations
		/// </summary>
		public void UpdatePathFollowing(float deltaTime)
		{
			FollowPath(deltaTime);
		}

		#region movement methods

		/// <summary>
		/// Instantiates the smooth path
		/// </summary>
		private void GenerateSmoothPath()
		{
			if(m_pathData == null)
			{
				m_smoothPath = null;
				return;
			}

			// generating the array of smooth waypoints
			m_smoothPath = m_pathData.GetSmoothPath(m_target);
			// keep the lenght of the array to optimize traversal
			m_pathLength = m_smoothPath.Length;

			if(m_raycastToGround)
			{
				// snapping the path on the ground
				RaycastPathPositions();
			}
		}

		/// <summary>
		/// Raycast the path points on the environment so that they don't float in the air
		/// </summary>
		private void RaycastPathPositions()
		{
			m_smoothPathNormals = new Vector3[m_pathLength];
			RaycastHit raycastHit;
            int layerMaskValue = m_raycastLayerMask.value;
			for(int i = 0; i < m_pathLength; i++)
			{
				// raycast to the ground
				if(Physics.Raycast(m_smoothPath[i] - m_rayDirection * m_rayStartingOffset, m_rayDirection, out raycastHit, m_rayDistance, layerMaskValue, QueryTriggerInteraction.Ignore))
				{
					m_smoothPath[i] = raycastHit.point;
					m_smoothPathNormals[i] = raycastHit.normal;
				}
			}
		}

		/// <summary>
		/// Positions the target object on the starting key point
		/// </summary>
		private void PositionOnPathPoint()
		{
			// The target faces from its start point toward the next smoothed point, using the
			// ground normal as up when snapping has filled the normals.
			m_target.position = m_smoothPath[m_currentPathTargetIdx];

			if(m_rotateTarget)
			{
				if(m_smoothPathNormals != null)
				{
					m_target.rotation = Quaternion.LookRotation((m_smoothPath[m_currentPathTargetIdx + 1] - m_smoothPath[m_currentPathTargetIdx]).normalized, m_smoothPathNormals[m_currentPathTargetIdx]);
				}
				else
				{
					m_target.rotation = Quaternion.LookRotation((m_smoothPath[m_currentPathTargetIdx + 1] - m_smoothPath[m_currentPathTargetIdx]).normalized, Vector3.up);
				}
			}
		}

		/// <summary>
		/// Advance on the path for the correct amount of distance
		/// </summary>
		private void FollowPath(float deltaTime)
		{
			// With a non-looping path and a non-negative m_pathEndOffset, the index stays at or
			// past the length once the end is reached, so later calls do nothing.
			if(m_smoothPath == null || !m_loopMovement && m_currentPathTargetIdx >= m_pathLength)
			{
				return;	
			}

			// we start advancing from the current target
			Vector3 lastPosition = m_target.position;
			Vector3 finalPosition = lastPosition;
			// Example: a speed of 2 and a deltaTime of 0.5 give 1 unit to spend this frame,
			// possibly across several segments.
			float remainingAdvance = m_advanceSpeed * deltaTime;

			// we loop until we have advanced of the proper amount
			while(remainingAdvance > 0f)
			{
				// adding the direction step for the current remaining advance
				finalPosition += m_currentDirectionToTarget * remainingAdvance;

				// check if we crossed the target key point;
				// the result of the dot product between p1p2 and p1->final position
				// will tell us if got over point p2
				if(Vector3.Dot(finalPosition - lastPosition, m_currentTargetPosition - finalPosition) <= 0f)
				{
					// we have passed the estimated position	
					finalPosition = m_currentTargetPosition;
					
					// subtracting the advance from the current position to the target position
					remainingAdvance -= (lastPosition - finalPosition).magnitude;
					// The index advances before the end check, so reaching the last point counts
					// toward m_pathLength + m_pathEndOffset.
					m_currentPathTargetIdx++;

					if(m_currentPathTargetIdx >= m_pathLength + m_pathEndOffset)
					{
						OnPathFinished(ref remainingAdvance);
					}

					// Committing the reached point here makes OnTargetPointChanged measure the
					// next direction from it, not from where the frame started.
					m_target.position = finalPosition;
					lastPosition = m_target.position;

					// sets things up for advancing to the new target position
					OnTargetPointChanged();
				}
				else
				{
					// we've covered the distance between the previous position and current position
					// performing the next check means modifying the value of finalPosition again, so we must avoid running it again
					remainingAdvance = 0f;
				}
			}
			m_target.position = finalPosition;

			if(m_rotateTarget && m_currentTargetPosition != m_target.position)
			{
				RotateToFollowPath(deltaTime);
			}
		}

		/// <summary>
		/// Callback that gets called when we reach the end of the path, via the iterative path loop above
		/// </summary>
		private void OnPathFinished(ref float remainingAdvance)
		{
			if(m_loopMovement)
			{
				// we won't start from 0 when we re-enter the loop again
				m_currentPathTargetIdx = (m_currentPathTargetIdx - m_pathEndOffset) % m_pathLength;

				if(m_pathOffsetOnLoop != Vector3.zero)
				{
					// we modify the array of points with a new offset
					for(int i = m_pathLength - 1; i > -1; i--)
					{
						// The offset is written into m_smoothPath itself, so it persists until
						// Init rebuilds the path.
						m_smoothPath[i] += m_pathOffsetOnLoop;
					}
				}
			}
			else
			{
				// we're stopping the movement
				remainingAdvance = 0f;
			}
		}
	
		/// <summary>
		/// Computes the parameters needed for smooth advancement between two consecutive key points
		/// </summary>
		private void OnTargetPointChanged()
		{
			// When looping, the modulo lets the final point aim back at index 0; with 30 points, index 29
			// targets 0. The direction is then normalised by dividing by the stored distance.
			if(!m_loopMovement && m_currentPathTargetIdx + 1 >= m_pathLength)
			{
				// the last point stays the target, along with the last direction
				return;
			}
			m_currentTargetPosition = m_smoothPath[(m_currentPathTargetIdx + 1) % m_pathLength];
            
			m_currentDirectionToTarget = m_currentTargetPosition - m_target.position;
            m_currentDistanceToNextTarget = m_currentDirectionToTarget.magnitude;
            m_currentDirectionToTarget /= m_currentDistanceToNextTarget;
		}

		private void RotateToFollowPath(float deltaTime)
		{
			Quaternion finalRotation;

			if(m_raycastToGround)
			{
				// Snapping uses the ground normal at the current index as up; otherwise the
				// target's own up is kept, so only the heading changes.
				finalRotation = Quaternion.LookRotation(m_currentTargetPosition - m_target.position, m_smoothPathNormals[m_loopMovement ? m_currentPathTargetIdx % m_pathLength : Mathf.Min(m_currentPathTargetIdx, m_pathLength - 1)]);
			}
			else
			{
				finalRotation = Quaternion.LookRotation(m_currentTargetPosition - m_target.position, m_target.up);
			}

			Quaternion initialRotation = m_target.rotation;
			float angle = Quaternion.Angle(initialRotation, finalRotation);

			// The step is a fraction of the remaining angle, which makes turning ease out. With a
			// speed of 1 and a deltaTime of 0.1, it closes 10% of the gap each frame, and a
			// product of 1 or more snaps fully.
			m_target.rotation = Quaternion.RotateTowards(initialRotation, finalRotation, angle * m_rotationSpeed * deltaTime);
		}

		#endregion
		
		#endregion
	}
}
