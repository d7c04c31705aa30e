/*
 * Drives the plane's tilt animation from named trigger zones. Entering a zone sets its tilt bool
 * true and clears the other one, so at most one tilt is on. Leaving a zone clears only that zone's
 * own bool.
 */
using UnityEngine;

public class PlayerAimation : MonoBehaviour
{

    public Animator planeAnim;

    private void OnTriggerEnter2D(Collider2D hit)
    {
        switch (hit.name)
        {
            case "RightAnim":
                planeAnim.SetBool("tiltRight", true);
                planeAnim.SetBool("tiltLeft", false);
                break;

            case "LeftAnim":
                planeAnim.SetBool("tiltRight", false);
                planeAnim.SetBool("tiltLeft", true);
                break;
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {

        switch (hit.name)
        {
            case "RightAnim":
                planeAnim.SetBool("tiltRight", false);
                break;

            case "LeftAnim":
                planeAnim.SetBool("tiltLeft", false);
                break;
        }
    }

}
