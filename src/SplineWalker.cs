using UnityEngine;

/// <summary>
/// get any useful points from the provided spline to create a flying path
/// </summary>
public class SplineWalker : MonoBehaviour
{
    /// <summary>
    /// spline is set up by the spawn machine
    /// duration denotes the time of flight across the path
    /// loopmode used in case plane was not supposed to die after path
    /// </summary>
    public BezierSpline spline;
    public float duration;
    public bool lookForward;
    public SplineWalkerMode mode;
    /// <summary>
    /// max is set to 1. 
    /// 1 is end of path
    /// 0 is the starting of the path
    /// </summary>
    public float progress;

    bool goingForward = true;

    void Update()
    {
        if (goingForward)
        {
            // duration must be above zero. Progress gains 1/duration per second, so the whole path
            // takes duration seconds.
            progress += Time.deltaTime / duration;

            if (progress > 1f)
            {
                if (mode == SplineWalkerMode.Once)
                {
                    progress = 1f;
                }
                else if(mode == SplineWalkerMode.Loop)
                {
                    progress -= 1f;
                }
                else
                {
                    // Any mode other than Once and Loop reflects the overshoot and reverses. For
                    // example, 1.03 becomes 0.97.
                    progress = 2f - progress;
                    goingForward = false;
                }
            }
        }
        else
        {
            progress -= Time.deltaTime / duration;

            if (progress < 0f)
            {
                // Reflects at the start in the same way, so -0.02 becomes 0.02 and the walker
                // heads forward again.
                progress = -progress;
                goingForward = true;
            }
        }
        Vector2 position = spline.GetPoint(progress);
        transform.localPosition = position;

        // Zeroed every frame so physics cannot push the plane off its spline position.
        if(GetComponent<Rigidbody2D>())
        {
            //freezig them cause we want to move them on our own
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }

        //rotate the plane towards the forward
        if (lookForward)
        {
            Vector3 point = position + spline.GetDirection(progress);
            Vector2 direction = (point - transform.localPosition).normalized;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // Atan2 measures from +x, and subtracting 90 turns the local up axis to face the
            // direction of travel.
            transform.rotation = Quaternion.Euler(0f, 0f, angle - 90);
        }

        //if end of path, then destroy
        if (progress >= 1f)
        {
            Destroy(this.gameObject);
        }
    }
}
