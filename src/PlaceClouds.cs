/*
 * Shows cloud objects one at a time. Each cycle waits 4 seconds, moves the first listed cloud to a
 * random point in the zone, gives it a random turn about z, shows it and removes it from the list.
 * So each cloud is used once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaceClouds : MonoBehaviour
{
    public List<GameObject> clouds;
    public Zone zone;

    private void OnEnable()
    {
        StartCoroutine(StartPlacingClouds());
    }

    private IEnumerator StartPlacingClouds()
    {
        if (clouds.Count != 0)
        {
            yield return Yielders.Get(4f);

            ActivateCloud();
        }
        // Integer Random.Range leaves out the maximum, so this waits 3, 4 or 5 seconds. The loop
        // keeps going after the list is empty.
        yield return Yielders.Get(UnityEngine.Random.Range(3, 6));
        StartCoroutine(StartPlacingClouds());
    }

    void ActivateCloud()
    {
        clouds[0].transform.position = zone.ReturnRandomPoint();
        clouds[0].transform.RotateAround(clouds[0].transform.position, Vector3.forward, (float)UnityEngine.Random.Range(-180, 180));
        clouds[0].SetActive(true);
        clouds.RemoveAt(0);
    }
}
