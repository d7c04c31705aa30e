using UnityEngine;

/// <summary>
/// Follows the player's x at speed units per second (StartFollowCamera enables it after the opening
/// animation). ifShake shakes the view until isB17 reports the B-17 or the squadron reaching the
/// boundary, which ends the shake and clears both flags.
/// </summary>
public class FollowCamera : MonoBehaviour
{
    public static FollowCamera Instance;

    public float speed;
    public float shakeAmount = 0.1f;
    public bool ifShake;
    public bool isB17;

    Vector3 steadyPosition;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        steadyPosition = transform.position;
    }

    void Update()
    {
        Vector3 player = PlayerController.Instance.transform.position;
        steadyPosition = Vector3.MoveTowards(steadyPosition, new Vector3(player.x, steadyPosition.y, steadyPosition.z), speed * Time.deltaTime);
        if (isB17)
        {
            ifShake = false;
            isB17 = false;
        }
        transform.position = ifShake ? steadyPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f) : steadyPosition;
    }
}
