using UnityEngine;

/// <summary>
/// Shatters a destructible part: its broken pieces take its place, pushed out from its centre,
/// and the whole piece is hidden.
/// </summary>
public class SmashElement : MonoBehaviour
{
    public GameObject trossosPrefab;
    public float forçaEsmicolar = 5f;
    public float radiEsmicolar = 2f;
    bool esmicolat;

    /// <summary>
    /// A part shatters once; one without a broken version set keeps falling whole.
    /// </summary>
    public void Esmicolar()
    {
        if (!esmicolat && trossosPrefab != null)
        {
            esmicolat = true;
            GameObject trossos = Instantiate(trossosPrefab, transform.position, transform.rotation);
            foreach (Rigidbody rb in trossos.GetComponentsInChildren<Rigidbody>())
            {
                rb.AddExplosionForce(forçaEsmicolar, transform.position, radiEsmicolar, 0f, ForceMode.VelocityChange);
            }
            foreach (Renderer r in GetComponents<Renderer>())
            {
                r.enabled = false;
            }
            GetComponent<Collider>().enabled = false;
        }
    }
}
