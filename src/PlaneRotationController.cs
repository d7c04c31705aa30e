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
        transform.Rotate(currentAngle);

    }

    void RotatePlaneRight()
    {

        // Rotate is relative, so this turns by z+10 degrees. A plane at 20 ends at 50.
        targetAngle = transform.rotation.eulerAngles.z + 10;
        currentAngle = new Vector3(0, 0, targetAngle);
        transform.Rotate(currentAngle);

    }
}
