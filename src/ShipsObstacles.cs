/*
 * Turns the parent ship away from land while a child trigger overlaps it. The sensor is told apart
 * by its GameObject name: a "Left" sensor touching Land adds 0.5 degrees to the ship's z angle on
 * each OnTriggerStay2D call, and a "Right" sensor subtracts 0.5. Contact by the "Center" sensor or
 * with non-Land colliders turns nothing.
 */
using UnityEngine;
using DG.Tweening;

public class ShipsObstacles : MonoBehaviour
{
    public Transform Ship;
    public bool isHitLand; 
    public Collider2D myCollider;
    private bool canTurnLeft, canTurnRight;
    float increment=0f;


    void Awake()
    {
        // Overwrites any Inspector value, so this component must sit on a direct child of the
        // ship.
        Ship = transform.parent;
        myCollider = GetComponent<Collider2D>();
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Land") && (gameObject.name.Equals("Left")))
        {
            canTurnRight = true;
            canTurnLeft = false;
        }
        else if (other.CompareTag("Land") && (gameObject.name.Equals("Right")))
        {
            canTurnRight = false;
            canTurnLeft = true;
        }
        else if (other.CompareTag("Land") && (gameObject.name.Equals("Center")))
        {
        }
        if (canTurnRight){
            Ship.transform.localEulerAngles = new Vector3(Ship.transform.localEulerAngles.x , Ship.transform.localEulerAngles.y, Ship.transform.localEulerAngles.z+0.5f);

            // The flags are cleared after each turn, so rotation happens only in calls that set
            // them again.
            canTurnRight = false;
        }
        if (canTurnLeft){
            Ship.transform.localEulerAngles = new Vector3(Ship.transform.localEulerAngles.x,Ship.transform.localEulerAngles.y , Ship.transform.localEulerAngles.z-0.5f);
            canTurnLeft = false;
        }
       
    }
}
