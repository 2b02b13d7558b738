/*
 * Runs one area blast spawned by AtacArea. AsignarRadi passes the radius to both effects,
 * SetMagiaController and impa must be set, and then Explota plays the effects and pushes what is
 * in range. Colliders on the caster's monster layers that also match colliderObject are sorted:
 * enemy parts hit living enemies through ImpacteArma once per enemy, and other rigidbodies get an
 * explosion impulse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public class AtacAreaController : MonoBehaviour
{
    public VisualEffect explosio;
    public VisualEffect onaExpansiva;

    private List<EsserViuController> llistaEnemics = new List<EsserViuController>();

    private MagiaController mc;
    private float power;
    public LayerMask colliderObject;
    public ImpacteArma impa;

    public float radi=5f;
    private void Awake()
    {
        explosio.Stop();
        onaExpansiva.Stop();

    }

    public void Explota()
    {
        explosio.Play();
        onaExpansiva.Play();
        FisicaExplosio();
        // The radius goes back to 5 after the physics has run, so AsignarRadi must be called
        // before Explota.
        radi = 5;
    }

    public void AsignarRadi(float _radi)
    {
        radi = _radi;
        explosio.SetFloat("radiArea", radi);
        onaExpansiva.SetFloat("radiArea", radi);


    }

    public void SetMagiaController(MagiaController _mc)
    {     
        mc = _mc;
    }
    private void FisicaExplosio()
    {
        Vector3 center = transform.position;
        
        Collider[] cols = Physics.OverlapSphere(center, radi, mc.EsserViu().monstresCapa);
        foreach (Collider nearbyObject in cols)
        {

            // Tests the collider's layer bit against colliderObject; layer 8, for example, checks
            // 1 << 8 = 256.
            if ((colliderObject.value & (1 << nearbyObject.gameObject.layer)) > 0)
            {
                Rigidbody Rigidbodi = nearbyObject.GetComponent<Rigidbody>();
                if (nearbyObject.GetComponentInParent<MedielerEnemicController>())
                {
                    MedielerEnemicController ec = nearbyObject.GetComponentInParent<MedielerEnemicController>();
                    // An enemy with several colliders is hit only once, since its
                    // EsserViuController stays in this list for the life of this object.
                    if (!llistaEnemics.Contains(ec.esserEnemic))
                    {
                        llistaEnemics.Add(ec.esserEnemic);
                        if (!ec.esserEnemic.GetRagdollController().IsDead)
                        {
                            impa.TargetHitted(Rigidbodi, Rigidbodi.transform.forward * 100f, Rigidbodi.angularVelocity, mc.forçaMagia * 50, true);
                        }
                    }
                    
                }
                else if (Rigidbodi != null)
                {
                    // Force is mass × 4 × radius, so at radius 10 a body of mass 2 gets 80, with
                    // an upward modifier of 20, applied as an impulse.
                    Rigidbodi.AddExplosionForce(Rigidbodi.mass * 10f * (radi * 0.4f), center, radi, 20f, ForceMode.Impulse);
                  
                }


            }
        }
    }
}
