using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    public LayerMask obstacleMask;
    public float viewAngle;
}
