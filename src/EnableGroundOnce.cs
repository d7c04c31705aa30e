/*
 * Waits one second after start, turns on the GroundPlacer, then disables this component so it acts
 * only once.
 */
using System.Collections;
using UnityEngine;

public class EnableGroundOnce : MonoBehaviour
{

    public GroundPlacer gp;
   
	void Start ()
    {
        StartCoroutine(WaitForObjectGround(1f));
    }

    IEnumerator WaitForObjectGround(float time)
    {
        yield return Yielders.Get(time);
        gp.enabled = true;
        this.enabled = false;
    }
}
