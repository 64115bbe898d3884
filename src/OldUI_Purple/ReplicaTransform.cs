/*
 * Each frame copies target's world position, its rotation, or both onto this object, and does
 * nothing while target is unassigned or destroyed.
 */
using UnityEngine;

public class ReplicaTransform : MonoBehaviour
{
    public Transform target;
    public bool replicatePosition = true;
    public bool replicateRotation = true;

    void Update()
    {
        if (target)
        {
            if (replicatePosition)
            {
                transform.position = target.position;
            }

            if (replicateRotation)
            {
                transform.rotation = target.rotation;
            }
        }
    }
}
