using UnityEngine;

public class PlaneRotationController : MonoBehaviour
{

    float targetAngle;
    Vector3 currentAngle;

    private void OnEnable()
    {
        RotatePlaneRight();
    }

    void RotatePlaneLeft()
    {

        targetAngle = transform.rotation.eulerAngles.z - 10;
        currentAngle = new Vector3(0, 0, targetAngle);
        transform.eulerAngles = currentAngle;

    }

    void RotatePlaneRight()
    {

        // The angle is absolute, so this turns by 10 degrees. A plane at 20 ends at 30.
        targetAngle = transform.rotation.eulerAngles.z + 10;
        currentAngle = new Vector3(0, 0, targetAngle);
        transform.eulerAngles = currentAngle;

    }
}
