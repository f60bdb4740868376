/*
 * Holds a route's key waypoints as an asset and turns them into a denser smoothed point array,
 * either closed into a loop or left open, and optionally transformed by a given Transform. It also
 * converts a key point index into an index in that smoothed array, which followers use to pick
 * where they start.
 */
using UnityEngine;

namespace UnityCustom.Gameplay.Paths
{
	public class FixedPathData : ScriptableObject 
	{
		/// <summary>
		/// The number of iterations used to generate the points of the spline from the keywaipoints; i.e: if there are 10 waypoints and m_smoothIterations = 3, the resulting number of points that
		/// will determine the full path will be 30
		/// </summary>
		[SerializeField]
		private int m_smoothIterations = 3;

		[SerializeField]
		private Vector3[] m_keyWayPoints;

		/// <summary>
		/// If true, the path will end up at the first key point position/rotation;
		/// </summary>
		[SerializeField]
		private bool m_isLooping = true;

		#region properties
	
		public Vector3[] KeyWayPoints												{ get{ return m_keyWayPoints; } }

		/// <summary>
		/// If true, the path will end up at the first key point position/rotation;
		/// </summary>
		public bool IsLooping														{ get{ return m_isLooping; } }

		#endregion

		#region methods
		
	    protected void OnDestroy() 
		{
			m_keyWayPoints = null;
		}

		public Vector3[] GetSmoothPath(Transform localToWorldTransform = null)
		{
			// The branch picks the looping or open Utils variant, and a null transform calls the
			// overload without one instead of passing null through.
			if(m_isLooping)
			{
				if(localToWorldTransform == null)
				{
					return Utils.GetSmoothLoopingPath(m_keyWayPoints, m_smoothIterations);
				}
				else
				{
					return Utils.GetSmoothLoopingPath(m_keyWayPoints, m_smoothIterations, localToWorldTransform);
				}
			}
			else
			{
				if(localToWorldTransform == null)
				{
					return Utils.GetSmoothPath(m_keyWayPoints, m_smoothIterations);
				}
				else
				{
					return Utils.GetSmoothPath(m_keyWayPoints, m_smoothIterations, localToWorldTransform);
				}
			}
		}

		/// <summary>
		/// Example: with m_smoothIterations = 3, key point 4 maps to smoothed index 12. This relies
		/// on the smoothed array holding m_smoothIterations entries per key point, as the field
		/// summary describes.
		/// </summary>
		public int GetPathTargetIdxFromKeyPoint(int keyPointIdx)
		{
			return keyPointIdx * m_smoothIterations;
		}

		#endregion

	}
}
