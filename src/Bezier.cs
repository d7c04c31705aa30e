/*
 * Evaluates 2D quadratic and cubic Bezier curves from their control points. Each gives either the
 * point on the curve or its first derivative (the unnormalised tangent) at parameter t. The point
 * methods clamp t to 0..1 first.
 */
using UnityEngine;

/**
 * Bezier Curve class
 */
public static class Bezier {
    /// <summary>
    /// Weights the three control points by (1-t)², 2(1-t)t and t². At t = 0.5 that gives 0.25·p0 +
    /// 0.5·p1 + 0.25·p2.
    /// </summary>
    public static Vector2 GetPoint (Vector2 p0, Vector2 p1, Vector2 p2, float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * p0 +
            2f * oneMinusT * t * p1 +
            t * t * p2;
    }

    public static Vector2 GetFirstDerivative (Vector2 p0, Vector2 p1, Vector2 p2, float t) {
        return
            2f * (1f - t) * (p1 - p0) +
            2f * t * (p2 - p1);
    }

    /// <summary>
    /// Same idea for four control points, with weights (1-t)³, 3(1-t)²t, 3(1-t)t² and t³.
    /// </summary>
    public static Vector2 GetPoint (Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * oneMinusT * p0 +
            3f * oneMinusT * oneMinusT * t * p1 +
            3f * oneMinusT * t * t * p2 +
            t * t * t * p3;
    }

    public static Vector2 GetFirstDerivative (Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * t * (p2 - p1) +
            3f * t * t * (p3 - p2);
    }
}
