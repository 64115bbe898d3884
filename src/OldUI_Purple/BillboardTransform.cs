/*
 * Each frame, the object copies the main camera's rotation, then optionally tilts upright and
 * turns to face the other way.
 */
using UnityEngine;

public class BillboardTransform : MonoBehaviour
{
    public bool lockAxisY;
    public bool flipSide;
    protected Quaternion reverseY = Quaternion.AngleAxis(180.0f, Vector3.up);

    void Update()
    {
        transform.rotation = Camera.main.transform.rotation;

        if (lockAxisY)
        {
            transform.rotation = Camera.main.transform.rotation;
            Vector3 axis = Vector3.Cross(transform.up, Vector3.up);
            float angle = Vector3.Angle(transform.up, Vector3.up);
            // Rotating by the angle between local up and world up, about their cross product,
            // makes the object's up vertical.
            transform.Rotate(axis, angle, Space.World);
        }

        if (flipSide)
        {
            // Multiplying on the right turns 180 degrees about the object's own up axis.
            transform.rotation = transform.rotation * reverseY;
        }
    }
}
