using System;
using UnityEngine;

/// ShootSpawnPositions has editor friendly Transforms
/// that are used whenever the player shoots.
[Serializable]
public class ShootSpawnPositions
{
    /// <summary>
    /// Serializable, so this array is filled in the owning component's inspector.
    /// </summary>
    public Transform[] positions;
}
