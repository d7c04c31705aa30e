/*
 * Disables the intro animator and starts FollowCamera at speed 0.5. The other method sets the
 * world's move speed to 1.
 */
using UnityEngine;

public class StartFollowCamera : MonoBehaviour
{

    public FollowCamera fc;
    public Animator anim;
    public MoveWorld moveWorld;

    public void CameraFollowStart()
    {
        anim.enabled = false;
        fc.enabled = true;
        fc.speed = .5f;
    }
    public void StartWorldMove()
    {
        moveWorld.speed = 1;
    }
}
