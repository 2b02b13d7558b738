/*
 * Each LateUpdate casts a ray backward from CamPos, up to maxDistance, against the
 * destruibleParets layers. It then eases this object toward the hit point, or toward the full
 * distance behind CamPos when nothing is hit.
 */
using UnityEngine;

public class CameraCollisions : MonoBehaviour
{
    public float maxDistance = 25;
    public Transform target;
    public Transform CamPos;
    RaycastHit r;
    public LayerMask destruibleParets;

    void LateUpdate()
    {
        Debug.DrawRay(CamPos.position, -CamPos.forward);
        if (Physics.Raycast(CamPos.position, -CamPos.forward, out r, maxDistance, destruibleParets))
        {
            // The object stops 0.75 units off the hit surface along its normal. Unscaled time
            // keeps the easing going when Time.timeScale is 0, and at 0.02 s per frame the factor
            // is 1, which is an instant snap.
            transform.position = Vector3.Lerp(transform.position, r.point + r.normal * .75f, Time.unscaledDeltaTime * 50);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, CamPos.position - CamPos.forward * maxDistance, Time.unscaledDeltaTime * 50);
        }
    }
}
