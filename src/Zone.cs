using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// returns a random point inside the area marked by the corner points
/// </summary>
public class Zone : MonoBehaviour
{
    public List<Transform> points;

    public Vector3 ReturnRandomPoint()
    {
        // Needs at least four corners: 0 and 3 span x, and 1 and 0 span y. The 0.1 to 0.9 range
        // keeps the point off the outer tenth of each side. z is always 0.
        float a = Random.Range(.1f, .9f);
        float b = Random.Range(.1f, .9f);

        return new Vector3(points[0].position.x + (points[3].position.x - points[0].position.x) * a, points[1].position.y + (points[0].position.y - points[1].position.y) * b);
    }
}
