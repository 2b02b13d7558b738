/*
 * Pickup that changes the floodies of a living Player on contact, then removes itself.
 */
using UnityEngine;

public class Sorra : MonoBehaviour
{

    public int vida = 500;

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponentInParent<EsserViuController>())
        {
            if(other.gameObject.GetComponentInParent<EsserViuController>().tag == "Player")
            {
                EsserViuController esserViu = other.gameObject.GetComponentInParent<EsserViuController>();
                if(!esserViu.GetRagdollController().IsDead)
                {
                    if(esserViu.GetFloodies() != null && esserViu.GetFloodies().GetCurrentFloodies() > 0)
                    {
                        // A positive vida heals by that amount; zero or negative vida damages by
                        // its absolute value, so −200 calls RestaFloodies(200).
                        if(vida > 0)
                        {
                            esserViu.GetFloodies().SumaFloodies(vida);
                        }
                        else
                        {
                            esserViu.GetFloodies().RestaFloodies(vida * -1);
                        }
                        // The pickup is destroyed only after a transfer. Contact with anything
                        // else, or with a dead or emptied Player, leaves it in place.
                        Destroy(this.gameObject);
                    }
                }
            }
        }

    }
}
