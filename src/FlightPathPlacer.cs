using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <Summary>
///  game object spawn inside a cirle and will host the pattern of plane
///  to move and destroy themsleve after pattern end
/// </Summary>
public class FlightPathPlacer : MonoBehaviour
{
    public enum PlanePlacerType
    {
        SmallPlane,
        BigPlane
    }
    
    public PlanePlacerType planetype;
    public int noOfPlanes;
    public float planeGap;
    public List<GameObject> plane;
    [HideInInspector]
    public List<GameObject> allPlanes;
    int totalplanes;
    int finishedPlaneCount;
    Sprite planeSkin;
    bool arePlanesThere;
    public Transform planeHolder;

    private void OnEnable()
    {
        // PreparePatterns overwrites noOfPlanes with a random count, so the inspector value is
        // kept here. OnDisable restores it, so every enable rolls from the same maximum.
        totalplanes = noOfPlanes;
        arePlanesThere = false;
        PreparePatterns();
        arePlanesThere = true;
    }

    private void OnDisable()
    {
        noOfPlanes = totalplanes;
        allPlanes.Clear();
    }

    /// <Summary>
    /// Check if every plane in spawned hole finished the cycle
    /// once done deactivate self
    /// </Summary>
    private void Update()
    {
        // Unity's == reports destroyed objects as null, so this counts the planes that have
        // finished their path.
        finishedPlaneCount = 0;
        
        foreach (var spawnedPlane in allPlanes)
        {
            if (spawnedPlane == null)
            {
                finishedPlaneCount++;
            }
        }

        // Once every entry is null, the pattern turns itself off and clears the pool's pattern
        // flag.
        if (arePlanesThere && finishedPlaneCount >= allPlanes.Count)
        {
            this.gameObject.SetActive(false);
            GameObjectPooling.Instance.isPatternActive = false;
        }
    }

    /// <summary>
    /// Turns the planes on one by one, planeGap seconds apart, in list order.
    /// </summary>
    IEnumerator CreateGap()
    {  
        foreach (var waitingPlane in allPlanes)
        {   
            yield return Yielders.Get(planeGap);
            waitingPlane.SetActive(true);
        }
        yield return Yielders.Get(0);
    }

    /// <Summary>
    /// Place all the object as per the circle inside which they are spawned and their drop data is filled here
    /// </Summary>
    void PreparePatterns()
    {

        int min = 0;
        int skinIndex = 0;

        if (planetype != PlanePlacerType.BigPlane)
        {
            
            // Small planes roll 2..noOfPlanes and big planes roll 1..noOfPlanes. The int
            // Random.Range excludes its max, hence the +1. For example, noOfPlanes 4 with small
            // planes gives 2, 3 or 4. skinIndex only picks the plane skin.
            min = 2;
            skinIndex = 1;
            planeSkin = GameObjectPooling.Instance.planeSkinPool[skinIndex];
            noOfPlanes = Random.Range(min, noOfPlanes + 1);
        }
        else
        {
            
            min = 1;
            skinIndex = 0;
            planeSkin = GameObjectPooling.Instance.planeSkinPool[skinIndex];
            noOfPlanes = Random.Range(min, noOfPlanes + 1);
        }


        // The skin is set on the prefabs, so every copy made below inherits it.
        foreach (var prefab in plane)
        {
            prefab.GetComponent<Enemy>().myRenderer.sprite = planeSkin;
        }

        // Each round clones every prefab once. Rounds with even j (0, 2, ...) are set to drop a
        // medal and a power-up.
        for (int j = 0; j < noOfPlanes; j++)
        {
            for (int i = 0; i < plane.Count; i++)
            {
                var newPlane = Instantiate(plane[i]);

                newPlane.transform.parent = planeHolder;
                // Starts each plane at the beginning of its spline, so it does not jump when its
                // walker first moves it.
                Vector2 position = newPlane.GetComponent<SplineWalker>().spline.GetPoint(0);
                newPlane.transform.localPosition = position;

                if (j % 2 == 0)
                {
                    newPlane.GetComponent<Enemy>().dropType = GameObjectPooling.ObjectType.Medal;
                    newPlane.GetComponent<Enemy>().shouldDropPower = true;
                }

                allPlanes.Add(newPlane);
            }
        }

        StartCoroutine(CreateGap());
    }
}
