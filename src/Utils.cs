using UnityEngine;

/// <summary>
/// Small vector helpers and the smoothing of key waypoints into a path (Catmull-Rom spline).
/// A smoothed path holds smoothIterations points per key segment, the first of them on the key
/// point itself, so key point k sits at index k * smoothIterations.
/// </summary>
public static class Utils
{
    public static Vector3 AbsVector(Vector3 vector)
    {
        return new Vector3(Mathf.Abs(vector.x), Mathf.Abs(vector.y), Mathf.Abs(vector.z));
    }

    public static Vector2 FloorVector2(Vector2 vector)
    {
        return new Vector2(Mathf.Floor(vector.x), Mathf.Floor(vector.y));
    }

    /// <summary>
    /// Divides component by component.
    /// </summary>
    public static Vector2 DivVector2(Vector2 dividend, Vector2 divisor)
    {
        return new Vector2(dividend.x / divisor.x, dividend.y / divisor.y);
    }

    /// <summary>
    /// A closed path: the last key point leads back to the first one.
    /// </summary>
    public static Vector3[] GetSmoothLoopingPath(Vector3[] keyPoints, int smoothIterations, Transform localToWorldTransform = null)
    {
        int keyPointsCnt = keyPoints.Length;
        int iterations = Mathf.Max(1, smoothIterations);
        Vector3[] path = new Vector3[keyPointsCnt * iterations];
        for (int i = 0; i < keyPointsCnt; ++i)
        {
            Vector3 p0 = keyPoints[(i - 1 + keyPointsCnt) % keyPointsCnt];
            Vector3 p1 = keyPoints[i];
            Vector3 p2 = keyPoints[(i + 1) % keyPointsCnt];
            Vector3 p3 = keyPoints[(i + 2) % keyPointsCnt];
            for (int j = 0; j < iterations; ++j)
            {
                path[i * iterations + j] = CatmullRom(p0, p1, p2, p3, (float)j / iterations);
            }
        }
        return ToWorld(path, localToWorldTransform);
    }

    /// <summary>
    /// An open path: it starts on the first key point and ends on the last one.
    /// </summary>
    public static Vector3[] GetSmoothPath(Vector3[] keyPoints, int smoothIterations, Transform localToWorldTransform = null)
    {
        int keyPointsCnt = keyPoints.Length;
        if (keyPointsCnt < 2)
        {
            return ToWorld((Vector3[])keyPoints.Clone(), localToWorldTransform);
        }

        int iterations = Mathf.Max(1, smoothIterations);
        Vector3[] path = new Vector3[(keyPointsCnt - 1) * iterations + 1];
        for (int i = 0; i < keyPointsCnt - 1; ++i)
        {
            Vector3 p0 = keyPoints[Mathf.Max(i - 1, 0)];
            Vector3 p1 = keyPoints[i];
            Vector3 p2 = keyPoints[i + 1];
            Vector3 p3 = keyPoints[Mathf.Min(i + 2, keyPointsCnt - 1)];
            for (int j = 0; j < iterations; ++j)
            {
                path[i * iterations + j] = CatmullRom(p0, p1, p2, p3, (float)j / iterations);
            }
        }
        path[path.Length - 1] = keyPoints[keyPointsCnt - 1];
        return ToWorld(path, localToWorldTransform);
    }

    private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    private static Vector3[] ToWorld(Vector3[] path, Transform localToWorldTransform)
    {
        if (localToWorldTransform != null)
        {
            for (int i = path.Length - 1; i > -1; --i)
            {
                path[i] = localToWorldTransform.TransformPoint(path[i]);
            }
        }
        return path;
    }
}
