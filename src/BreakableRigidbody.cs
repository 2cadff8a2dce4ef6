/*
 * Holds a force value and checks how hard each collision hits.
 */
using UnityEngine;

public class BreakableRigidbody : MonoBehaviour
{
    public float force;

    void OnCollisionEnter(Collision coll)
    {
        if (coll.relativeVelocity.magnitude > 1)
        {
        }
    }
}
