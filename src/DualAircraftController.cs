/*
 * Flies a group of planes as one unit. Each enable spawns a fresh plane as a child at every slot
 * in planePositions and picks one random point in zone. A coroutine then turns the group toward
 * that point and moves it there at 5 units per second. Disabling returns the group to where it
 * stood when enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//<summary>
//Dynamic plane creation and mobility.
//<summary>

public class DualAircraftcontroller : MonoBehaviour
{
    public Zone zone;
    public List<Transform> planePositions;

    public GameObject plane;
    Vector2 startPosition;

    Vector2 destination;
    List<GameObject> planes = new List<GameObject>();

    void OnEnable()
    {
        startPosition = this.gameObject.transform.position;
        // Every enable puts a fresh plane at each slot in place of the planes of its last use.
        foreach (GameObject oldPlane in planes)
            Destroy(oldPlane);
        planes.Clear();
        for (int i = 0; i < planePositions.Count; i++)
        {
            GameObject currentPlane = Instantiate(plane);
            currentPlane.transform.parent = this.gameObject.transform;
            currentPlane.transform.position = planePositions[i].position;
            planes.Add(currentPlane);
        }
        destination = zone.ReturnRandomPoint();
        StartCoroutine(MoveToPoint());
    }

    IEnumerator MoveToPoint()
    {
        while (true)
        {
            Vector3 endPosition = new Vector3(destination.x, destination.y, 0f), dir = endPosition - transform.position;

            // Subtracting 90 degrees points the object's up axis, rather than its right axis, at
            // the destination.
            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90));
            transform.position = Vector3.MoveTowards(transform.position, endPosition, Time.deltaTime * 5);
            yield return Yielders.Get(0f);
        }
    }

    void OnDisable()
    {
        // Puts the group back at its enable-time position, so the next use starts from the same
        // place.
        this.gameObject.transform.position = startPosition;
    }
}
