using UnityEngine;

/// <summary>
/// What a being can see: targets within half of viewAngle either side of its forward, with no
/// obstacle of obstacleMask between.
/// </summary>
public class FieldOfView : MonoBehaviour
{
    public LayerMask obstacleMask;
    [Range(0, 360)]
    public float viewAngle = 120f;
}
