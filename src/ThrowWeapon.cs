using UnityEngine;

/// <summary>
/// Throws a weapon out of the hand: it leaves at startThrow and flies towards aimTarget with an
/// impulse of the thrower's força; while it flies its hits go to the thrower.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class ThrowWeapon : MonoBehaviour
{
    public Transform aimTarget;
    public Transform startThrow;

    public void Llençar(int força)
    {
        EquiparArma arma = GetComponent<EquiparArma>();
        if (arma.EstaEquipada())
        {
            arma.EquipantArma(null);
        }
        arma.Llençant = true;
        arma.getRecursHit().AssignarGuerrer(null);

        if (startThrow != null)
        {
            transform.position = startThrow.position;
        }
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        rb.AddForce((aimTarget.position - transform.position).normalized * força, ForceMode.Impulse);
    }

    /// <summary>
    /// The first contact ends the flight.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        GetComponent<EquiparArma>().Llençant = false;
    }
}
