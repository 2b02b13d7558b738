/*
 * On Awake, pushes every child rigidbody away from this object's position with an instant velocity
 * change, within a radius of 150 and with an upward lift.
 */
using UnityEngine;

public class explotar : MonoBehaviour
{
    Rigidbody[] rb;

    void Awake()
    {
        rb = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody r in rb)
        {
            r.AddExplosionForce(80, transform.position, 150, 50, ForceMode.VelocityChange);          
        }
    }
}
