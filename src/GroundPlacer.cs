using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a ground holder and, each time it is enabled (EnableGroundOnce for the ground under the
/// start, BagroundScroll once a tile's holder is shown again empty), sets pooled ground enemies on
/// the spots, at the scale BGSetUpData gives. On a bombing level the first spot gets a target
/// instead. What is placed stays a child of the holder, scrolling with the tile, until it goes back
/// to the pool.
/// </summary>
public class GroundPlacer : MonoBehaviour
{
    /// <summary>
    /// Must not be children of this holder, or it never counts as empty.
    /// </summary>
    public List<Transform> spots;

    void OnEnable()
    {
        GameObjectPooling pool = GameObjectPooling.Instance;
        for (int i = 0; i < spots.Count; i++)
        {
            bool isTarget = i == 0 && pool.levelType == GameObjectPooling.LevelType.BombingLevel;
            GameObject placed = pool.GetObject(isTarget ? GameObjectPooling.ObjectType.Target : GameObjectPooling.ObjectType.GroundEnemy);
            placed.transform.parent = transform;
            placed.transform.position = spots[i].position;
            placed.transform.rotation = spots[i].rotation;
            placed.transform.localScale = Vector3.one * BGSetUpData.ScaleOfGroundTargets;
            // A target that was used before left its check post behind; it takes it back here.
            if (isTarget)
                placed.GetComponent<TargetScript>().post.GetComponent<TargetCheckPost>().SendBackToParent();
            placed.SetActive(true);
        }
    }
}
