using UnityEngine;

/// <summary>
/// A path of cubic Bezier curves (see Bezier) that enemy formations fly along. The control points
/// are local to this transform: points 0-3 make the first curve, 3-6 the next, and so on, so each
/// curve shares its end point with the next.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    public Vector3[] points;

    /// <summary>
    /// The world point at t, from 0 (start of the path) to 1 (end); t is clamped to 0..1.
    /// </summary>
    public Vector3 GetPoint(float t)
    {
        int i = GetCurve(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    /// <summary>
    /// The unit direction of flight at t, in world space.
    /// </summary>
    public Vector2 GetDirection(float t)
    {
        int i = GetCurve(ref t);
        Vector3 velocity = transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
        return velocity.normalized;
    }

    /// <summary>
    /// Turns t along the whole path into the first point index of its curve, leaving t along that
    /// curve. For example, with two curves t 0.75 gives index 3 and t 0.5.
    /// </summary>
    int GetCurve(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }
        t = Mathf.Clamp01(t) * ((points.Length - 1) / 3);
        int curve = (int)t;
        t -= curve;
        return curve * 3;
    }
}
