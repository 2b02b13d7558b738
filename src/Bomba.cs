/*
 * Sets off a one-shot explosion around the bomb's position. Colliders within a third of radi have
 * their DesmembrarController flagged with esmicolar. Living player or enemy Medieler characters
 * within radi are thrown into ragdoll with an impulse from the blast centre. radi is set from
 * outside, for example by ControlBomba in Start, and haExplotat blocks further explosions until
 * ReArmarBomba clears it.
 */
using UnityEngine;

public class Bomba : MonoBehaviour
{
    private bool haExplotat;
    private ImpacteArma imp;

    void Start()
    {
        imp = GetComponentInParent<ImpacteArma>();
    }

    public void ReArmarBomba()
    {
        haExplotat = false;
    }

    /// <summary>
    /// Returns true once exploded.
    /// </summary>
    public bool HaExplotat()
    {
        return haExplotat;
    }

    public float radi { get; set; }
    public void Explotar(float velocitatCaiguda) {

        if (!haExplotat)
        {
            Vector3 myPos = transform.position;
            // Inner radius used for dismemberment; for example, radi 9 gives 3.
            float rPetit = radi / 3;
            Collider[] colsPetits = Physics.OverlapSphere(myPos, rPetit);

            foreach (Collider nearbyPetits in colsPetits)
            {
                if (nearbyPetits.GetComponent<DesmembrarController>())
                {
                    nearbyPetits.GetComponent<DesmembrarController>().esmicolar = true;
                }
            }

            Collider[] cols = Physics.OverlapSphere(myPos, radi);
            foreach (Collider nearby in cols)
            {
                if (!nearby.GetComponent<ExplosioFum>())
                {
                    // Any collider with MedielerController or MedielerEnemicController is expected
                    // to also carry a RagdollController, which is read without a null check.
                    if(nearby.GetComponent<MedielerController>() && !nearby.GetComponent<RagdollController>().IsDead)
                    { 
                        nearby.GetComponent<RagdollController>().EnableRagdollWithExplosion(velocitatCaiguda, myPos, radi, 15f, ForceMode.Impulse);
                    }


                    if (nearby.GetComponent<MedielerEnemicController>() && !nearby.GetComponent<RagdollController>().IsDead)
                    {
                        nearby.GetComponent<RagdollController>().EnableRagdollWithExplosion(velocitatCaiguda, myPos, radi, 15f, ForceMode.Impulse);
                    }
                }
            }
            haExplotat = true;
        }
    }
}
