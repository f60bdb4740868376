/*
 * Point-in-polygon and nearest-edge queries on the first vertCnt entries of polyPoints, where each
 * vertex joins the next and the last closes back to the first. SqrDistance reports the start index
 * of the nearest edge, which the overload of GetClosestPoint that takes an edge index uses.
 */
using UnityEngine;

namespace UnityCustom.CustomUtils
{
	public static class Polygon2DUtils
	{
		public static bool ContainsPoint(Vector2[] polyPoints, Vector2 p, int vertCnt)
		{
			int j = vertCnt - 1;
			bool inside = false;
			// j trails i, so the first edge runs from the last vertex to vertex 0.
			for (int i = 0; i < vertCnt; j = i++)
			{
				// An edge counts only when it straddles p.y (half-open) and its crossing x lies
				// right of p; each crossing flips inside. Horizontal edges fail the first test, so
				// the division never meets zero.
				if (((polyPoints[i].y <= p.y && p.y < polyPoints[j].y) || (polyPoints[j].y <= p.y && p.y < polyPoints[i].y)) &&
				    (p.x < (polyPoints[j].x - polyPoints[i].x) * (p.y - polyPoints[i].y) / (polyPoints[j].y - polyPoints[i].y) + polyPoints[i].x))
					inside = !inside;
			}
			return inside;
		}

		public static float SqrDistance(Vector2[] polyPoints, Vector2 p, int vertCnt, out int closestEdgeIdx)
		{
			int i = vertCnt - 1;
			float minSqrDist = float.MaxValue;
			float sqrDist;

			closestEdgeIdx = -1;

			for(int j = 0; j < vertCnt; i = j++)
			{
				// t is p's projection on the edge, 0 at j and 1 at i. A zero-length edge gives
				// NaN, so the edge is never chosen.
				float t = Vector2.Dot(polyPoints[i] - polyPoints[j], p - polyPoints[j]);
				t /= (polyPoints[i] - polyPoints[j]).sqrMagnitude;

				if (t < 0)
				{
					sqrDist = (p - polyPoints[j]).sqrMagnitude;
				}
				else if (t > 1)
				{
					sqrDist = (polyPoints[i] - p).sqrMagnitude;
				}
				else
				{
					Vector2 projection = polyPoints[j] + t*(polyPoints[i] - polyPoints[j]);
					sqrDist = (p - projection).sqrMagnitude;
				}

				if(sqrDist < minSqrDist)
				{
					minSqrDist = sqrDist;
					// Stores the start vertex i; the edge runs from i to i + 1, wrapping.
					closestEdgeIdx = i;
				}
			}
			return minSqrDist;
		}

		public static Vector2 GetClosestPoint(Vector2[] polyPoints, Vector2 p, int vertCnt, int closestEdgeIdx, float distance)
		{
			Vector2 a = polyPoints[closestEdgeIdx];
			Vector2 b = polyPoints[(closestEdgeIdx + 1) % vertCnt];
			// distance must be unsquared. With a=(0,0), b=(4,0), p=(3,2) and d=2, the leg is
			// sqrt(13 - 4) = 3, giving (3,0).
			Vector2 closestPoint = a + (b - a).normalized * Mathf.Sqrt((p - a).sqrMagnitude - distance*distance);
			return closestPoint;
		}

		/// <summary>
		/// Returns Vector2.zero when vertCnt is 0.
		/// </summary>
		public static Vector2 GetClosestPoint(Vector2[] polyPoints, Vector2 p, int vertCnt)
		{
			int i = vertCnt - 1;
			float minSqrDist = float.MaxValue;
			float sqrDist;

			Vector2 closestPoint = Vector2.zero;

			for(int j = 0; j < vertCnt; i = j++)
			{
				Vector2 v = polyPoints[i] - polyPoints[j];
				float t = Vector2.Dot(v, p - polyPoints[j]) / v.sqrMagnitude;

				Vector2 point;
				if (t < 0)
				{
					point = polyPoints[j];
				}
				else if (t > 1)
				{
					point = polyPoints[i];
				}
				else
				{
					point = polyPoints[j] + t*v;
				}

				sqrDist = (p - point).sqrMagnitude;

				if(sqrDist < minSqrDist)
				{
					minSqrDist = sqrDist;
					closestPoint = point;
				}
			}
			return closestPoint;
		}
	}
}
