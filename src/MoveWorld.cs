using UnityEngine;

/// <summary>
/// Sits on the World object and moves it down at speed units per second, so the ground scrolls
/// under the player. The speed stays 0 until the opening animation calls
/// StartFollowCamera.StartWorldMove.
/// </summary>
public class MoveWorld : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Translate(Vector3.down * speed * Time.deltaTime);
    }
}
