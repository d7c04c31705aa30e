using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One map's list of spawn points, kept in an array on BGSetUpData.
/// </summary>
[System.Serializable]
public class MapPositions
{
    public List<Transform> positions;
}
