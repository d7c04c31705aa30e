/*
 * Recycles a background segment: when its trigger meets a "RestartWorld" collider, it hides its
 * background objects, disables GroundPlacer and jumps to the top spawn point. A coroutine then
 * waits, shows the backgrounds again, and re-enables GroundPlacer only once the world child has no
 * children, waiting again until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BagroundScroll : MonoBehaviour {
    public float scrollSpeed;
    public Transform topBgSpwanPostion;
    public GameObject worldChildGamObject;
    public int sequenceNo;
    public List<GameObject> bgObj;
    bool isFirst = true;

    void Start() {
        worldChildGamObject.SetActive(false);
    }

    private void OnEnable() {
        // Only segment 1 acts on its first enable; the others skip it, and any later enable waits
        // using sequenceNo as the delay.
        if (isFirst && sequenceNo != 1) {
            isFirst = false;
            return;
        }
        StartCoroutine(WaitForObjectGround(sequenceNo));
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "RestartWorld") {
            Debug.Log(other.gameObject.name + "  NAME");
            Debug.Log(other.transform.parent.name);
            foreach (var bg in bgObj) {
                bg.SetActive(false);
            }

            worldChildGamObject.GetComponent<GroundPlacer>().enabled = false;

            transform.position = topBgSpwanPostion.position;
            StartCoroutine(WaitForObjectGround(2));
        }
    }

    IEnumerator WaitForObjectGround(float time) {
        yield return Yielders.Get(time);
        foreach (var bg in bgObj) {
            bg.SetActive(true);
        }

        if (worldChildGamObject.transform.childCount != 0) {
            StartCoroutine(WaitForObjectGround(2));
        }
        else {
            worldChildGamObject.GetComponent<GroundPlacer>().enabled = true;
        }
    }
}
