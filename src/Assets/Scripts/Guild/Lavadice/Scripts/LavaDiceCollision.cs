/*
 * While touching another rigidbody that carries this component, moves RootObject's local position
 * against their horizontal relative velocity on every contact step.
 */
using UnityEngine;

public class LavaDiceCollision : MonoBehaviour
{
    public Transform RootObject;
    
    private void OnCollisionStay(Collision collision)
    {
        if (collision.rigidbody != null && collision.rigidbody.GetComponent<LavaDiceCollision>() != null)
        {
            Vector3 vector = collision.relativeVelocity;
            vector.y = 0.0f;
            RootObject.localPosition -= vector;
        }
    }
}
