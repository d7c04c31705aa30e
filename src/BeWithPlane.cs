/*
 * Copies the player's position onto this transform every frame through a coroutine started once in
 * Start.
 */
using System.Collections;
using UnityEngine;

public class BeWithPlane : MonoBehaviour
{

    public Transform player;

    private void Start()
    {
        StartCoroutine(UpdatePostion());
    }

    IEnumerator UpdatePostion()
    {
        while(true)
        {
            transform.position = player.position;
            yield return 0;
        }
    }
}
