using UnityEngine;

/// <summary>
/// each point of a spline is made up of a bunch of lines
/// each line has 2 control points.
/// these control points are used to control path of object moving acroos the path
/// </summary>
public class Line : MonoBehaviour
{

    /// <summary>
    /// This class only stores the two control points and has no behaviour.
    /// </summary>
    public Vector2 p0;
    public Vector2 p1;

}
