using System;
using UnityEngine;

/// Boundary has fields to make it possible to clamp movements
/// with a simple 2D "rectangle" inside the world.
[Serializable]
public class Boundary
{
    //both are clamped by both X-Y
    public float xMin, xMax, yMin, yMax;
}
