using Cinemachine;
using Scripts;
using UnityEngine;

/// <summary>
/// The player's camera rig: the follow camera and the focus camera, which frames the target
/// group of the player and the enemy targeted. The active camera is raised through
/// VirtualCameraSwitcher (priority 10, the rest 0).
/// </summary>
public class CineController : MonoBehaviour
{
    public CinemachineVirtualCamera cameraMedieler;
    public CinemachineVirtualCamera cameraFocus;
    public CinemachineTargetGroup targetGroup;

    private Transform targetActual;

    public CinemachineVirtualCamera ActiveCamera { get; private set; }

    private void OnEnable()
    {
        VirtualCameraSwitcher.Register(cameraMedieler);
        VirtualCameraSwitcher.Register(cameraFocus);
    }

    private void OnDisable()
    {
        VirtualCameraSwitcher.Unregister(cameraMedieler);
        VirtualCameraSwitcher.Unregister(cameraFocus);
    }

    private void Start()
    {
        ActivarCamera(cameraMedieler);
    }

    /// <summary>
    /// The group keeps the player and only the latest target: the one before leaves it.
    /// </summary>
    public void AssignarTargetGroup(Transform target)
    {
        if (targetActual != null)
        {
            targetGroup.RemoveMember(targetActual);
        }
        targetActual = target;
        targetGroup.AddMember(target, 1f, 1f);
    }

    /// <summary>
    /// Toggles the focus camera. Focusing fails (false) while no target is in the group (none yet,
    /// or destroyed); leaving the focus always succeeds.
    /// </summary>
    public bool FocusTarget()
    {
        if (ActiveCamera == cameraFocus)
        {
            ActivarCamera(cameraMedieler);
            return true;
        }
        if (targetActual == null)
        {
            return false;
        }
        ActivarCamera(cameraFocus);
        return true;
    }

    private void ActivarCamera(CinemachineVirtualCamera camera)
    {
        VirtualCameraSwitcher.SwitchCamera(camera);
        ActiveCamera = camera;
    }
}
