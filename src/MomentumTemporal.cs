/*
 * Holds one snapshot of position, rotation, linear velocity and angular velocity, filled by the
 * constructor; fields remain publicly writable.
 */
using UnityEngine;

public class MomentumTemporal
{
    public Vector3 posicio;
    public Quaternion rotacio;
    public Vector3 velocity, angularVelocity;

    public MomentumTemporal(Vector3 _posicio, Quaternion _rotacio, Vector3 _velocity, Vector3 _angularVelocity)
    {
        posicio = _posicio;
        rotacio = _rotacio;
        velocity = _velocity;
        angularVelocity = _angularVelocity;
    }
}
