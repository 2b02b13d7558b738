using Cinemachine;
using UnityEngine;

public class CineController : MonoBehaviour
{
    public CinemachineVirtualCamera ActiveCamera;

    public void AssignarTargetGroup(Transform target) { }
    public bool FocusTarget() { return false; }
}
