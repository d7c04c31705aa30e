/*
 * Holds two public tilt flags and no behaviour of its own.
 */
using UnityEngine;

public class PlaneAnimController : MonoBehaviour
{
    public bool tiltRight;
    public bool tiltLeft;
}
