/*
 * Steers a homing missile through four states driven from Update. InitialMovement heads toward
 * Plane_1.myExitPoint for half a second, then hands over to FollowingTarget. That state turns
 * toward the object named PlayerShip and moves at it until followDuration has elapsed.
 * FindingEndPoint then raycasts along the missile's heading against the mask, and MissesTarget
 * flies straight to the hit point and destroys the missile on arrival. The default state is
 * FollowingTarget, so the initial phase runs only if state is set to InitialMovement before the
 * first Update.
 */
using UnityEngine;

public class RocketController : MonoBehaviour
{
    GameObject PlayerShip;
    public LayerMask mask;
    RaycastHit2D hit;

    public float speed;
    public float followDuration;
    float currentTime;
    bool canFindExitPoint;
    Vector3 exitPoint;

    public enum State
    {
        FollowingTarget,
        InitialMovement,
        FindingEndPoint,
        MissesTarget
    }

    public State state = State.FollowingTarget;

    void Awake()
    {
        // Looked up once by name; if no active object is named PlayerShip at Awake,
        // FollowingTarget fails with a null reference.
        PlayerShip = GameObject.Find("PlayerShip"); 
    }

    void Update()
    {
        switch (state)
        {
            case State.InitialMovement:
                {
                    currentTime += Time.deltaTime;
                    if (currentTime < 0.5f)
                    {
                        Vector3 p = new Vector3(0, 0, 0);
                        p = Plane_1.myExitPoint - this.transform.position;
                        // Atan2 measures from +x, and subtracting 90 degrees points transform.up
                        // at the target: for a target straight above, p = (0, 1), Atan2 gives 90
                        // and the z rotation is 0.
                        transform.rotation = Quaternion.Euler(new Vector3(0, 0, (Mathf.Atan2(p.y, p.x) * Mathf.Rad2Deg - 90)));
                        transform.position = Vector3.MoveTowards(transform.position, Plane_1.myExitPoint, Time.deltaTime * speed);
                    }
                    else
                    {
                        // Resetting the timer lets FollowingTarget count its own followDuration
                        // from zero.
                        currentTime = 0;
                        state = State.FollowingTarget;
                    }
                    break;
                }

            case State.FollowingTarget:
                {
                    currentTime += Time.deltaTime;
                    if (currentTime < followDuration)
                    {
                        Vector3 p = new Vector3(0, 0, 0);
                        p = PlayerShip.transform.position - this.transform.position;
                        transform.rotation = Quaternion.Euler(new Vector3(0, 0, (Mathf.Atan2(p.y, p.x) * Mathf.Rad2Deg - 90)));
                        transform.position = Vector3.MoveTowards(transform.position, PlayerShip.transform.position, Time.deltaTime * speed);
                    }
                    else
                    {
                        state = State.FindingEndPoint;
                    }
                    break;
                }
            case State.FindingEndPoint:
                {
                    // Casts 100 units along the last heading; if nothing in the mask is hit, the
                    // missile stays still and the cast repeats next frame.
                    hit = Physics2D.Raycast(transform.position, transform.up, 100, mask);
                    if (hit.collider != null)
                    {
                        exitPoint = hit.point;
                        state = State.MissesTarget;
                    }
                    break;
                }
            case State.MissesTarget:
                {
                    transform.position = Vector3.MoveTowards(transform.position, exitPoint, Time.deltaTime * speed);
                    // MoveTowards returns exactly the target once it is within one step, so this
                    // exact comparison becomes true on arrival.
                    if (transform.position.Equals(exitPoint))
                    {
                        Destroy(this.gameObject);
                    }
                    break;
                }
        }
    }
}
