using UnityEngine;

/// <summary>
/// The marker over the enemy being targeted: it keeps above its target each frame, and stays
/// where it was once the target is gone.
/// </summary>
public class FollowTargetEnemic : MonoBehaviour
{
    public float alçada = 2.5f;
    private Transform target;

    public void InitializeTarget(EsserViuController enemic)
    {
        target = enemic.transform;
        SeguirTarget();
    }

    private void LateUpdate()
    {
        if (target != null)
        {
            SeguirTarget();
        }
    }

    private void SeguirTarget()
    {
        transform.position = target.position + Vector3.up * alçada;
    }
}
