/*
 * Holds inspector settings for a wheeled vehicle: a list of axles, each pairing left and right
 * WheelColliders with motor and steering flags, plus torque and steering limits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarroControl : MonoBehaviour
{
    public List<AxleInfo> axleInfos;
    public float maxMotorTorque;
    public float maxSteeringAngle;

    public void FixedUpdate()
    {
    }
}

[Serializable]
public class AxleInfo
{
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    public bool motor;
    public bool steering;
}
