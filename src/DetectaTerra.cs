using UnityEngine;

/// <summary>
/// Measures the height above the ground under this object and sets it level with the ground it
/// lands on.
/// </summary>
public class DetectaTerra : MonoBehaviour
{
    public LayerMask terra;

    /// <summary>
    /// Distance straight down to the terra layers; infinite when no ground lies below.
    /// </summary>
    public float DistanciaTerra()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, terra))
        {
            return hit.distance;
        }
        return Mathf.Infinity;
    }

    /// <summary>
    /// Turns the object so its up follows the ground's normal below, keeping its heading.
    /// </summary>
    public void CorregirInclinacio()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, terra))
        {
            transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
        }
    }
}
