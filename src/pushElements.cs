using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blast of the ultimate attack's last charge level: every loose body within radi on the
/// pushed layers, other than the fighter's own, is thrown away from this point, harder the nearer
/// it is.
/// </summary>
public class pushElements : MonoBehaviour
{
    public float radi = 5f;
    public float força = 20f;
    public float empentaAmunt = 1f;
    public LayerMask capesEmpeses = ~0;

    public void ChargeForce()
    {
        List<Rigidbody> empesos = new List<Rigidbody>();
        foreach (Collider col in Physics.OverlapSphere(transform.position, radi, capesEmpeses))
        {
            Rigidbody rb = col.attachedRigidbody;
            if (rb != null && !rb.isKinematic && rb.transform.root != transform.root && !empesos.Contains(rb))
            {
                empesos.Add(rb);
                rb.AddExplosionForce(força, transform.position, radi, empentaAmunt, ForceMode.Impulse);
            }
        }
    }
}
