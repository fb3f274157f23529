using UnityEngine;

// This script must be attached to the joystick's circle, placed at its centre in screen pixels.

public class JoystickCircle : MonoBehaviour
{
    public float radius = 100f;
    public float outputAngleRad;
    public float outputForce;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 offset = Input.mousePosition - transform.position;
            // Atan2(x, y): 0 is straight up, positive to the right.
            outputAngleRad = Mathf.Atan2(offset.x, offset.y);
            outputForce = Mathf.Min(offset.magnitude / radius, 1f);
        }
        else
        {
            outputForce = 0f;
        }
    }
}
