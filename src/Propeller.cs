/*
 * Spins the propeller transform around its local Z axis at speed degrees per second. A coroutine
 * that starts each time the object is enabled does the turning.
 */
using UnityEngine;
using System.Collections;

public class Propeller : MonoBehaviour
{
    public Transform propeller;
    public float speed;

    // Use this for initialization
    void OnEnable()
    {
        StartPropeller();
    }

    public void StartPropeller()
    {
        StartCoroutine(RotatePropeller());
    }

    IEnumerator RotatePropeller()   //propeller handling
    {
        while(true)
        {
            Debug.Log("Rotating Propeller");
            Vector3 propellerRot = propeller.eulerAngles;

            // Scaling by deltaTime keeps the turn rate the same whatever the frame rate. For
            // example, speed 360 at 60 FPS adds 6 degrees per frame.
            Vector3 temp = Time.deltaTime * speed * Vector3.forward;

            propeller.eulerAngles = propellerRot + temp;

            yield return null;
        }
    }
}
