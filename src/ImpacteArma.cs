using UnityEngine;

/// <summary>
/// The striking part of a fist, weapon, spell or trap. It follows its own motion each frame (a
/// trap's part, each physics step), so a hit knows how fast and how spun it landed, and it hands its
/// hits on to the fighters and props it strikes; a trap's part deals its hits itself.
/// </summary>
public class ImpacteArma : MonoBehaviour
{
    public EsserViuController mySelf;
    public LayerMask trampaLayer;

    Vector3 darreraPosicio;
    Quaternion darreraRotacio;
    Vector3 velocitat;
    Vector3 velocitatAngular;

    void Awake()
    {
        if (mySelf == null)
        {
            mySelf = GetComponentInParent<EsserViuController>();
        }
        darreraPosicio = transform.position;
        darreraRotacio = transform.rotation;
    }

    /// <summary>
    /// A trap's part is moved in physics steps, so it strikes with the motion of its last step.
    /// </summary>
    void FixedUpdate()
    {
        if (trampaLayer.value != 0)
        {
            MesurarMoviment();
        }
    }

    /// <summary>
    /// Runs after the animation has placed the part, so the motion is that of the last frame. For
    /// example, 3.33 units in a 1/60 s frame is a speed of 200.
    /// </summary>
    void LateUpdate()
    {
        if (trampaLayer.value == 0)
        {
            MesurarMoviment();
        }
    }

    void MesurarMoviment()
    {
        if (Time.deltaTime > 0f)
        {
            velocitat = (transform.position - darreraPosicio) / Time.deltaTime;
            (transform.rotation * Quaternion.Inverse(darreraRotacio)).ToAngleAxis(out float angle, out Vector3 eix);
            if (angle > 180f)
            {
                angle -= 360f;
            }
            velocitatAngular = eix * (angle * Mathf.Deg2Rad / Time.deltaTime);
        }
        darreraPosicio = transform.position;
        darreraRotacio = transform.rotation;
    }

    /// <summary>
    /// A trap's part strikes a living being on trampaLayer as hard as it moves: for example, a
    /// blade sweeping at 100 takes 100 floodies, less armour.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if ((trampaLayer.value & (1 << col.gameObject.layer)) > 0 && col.rigidbody != null)
        {
            EsserViuController impactat = col.gameObject.GetComponentInParent<EsserViuController>();
            if (impactat != null && !impactat.GetRagdollController().IsDead)
            {
                Vector3 velocitatImpacte = CalcularVelocitatImpacte(col.rigidbody);
                TargetHitted(col.rigidbody, velocitatImpacte, CalcularRotacioImpacte(), velocitatImpacte.magnitude, true);
            }
        }
    }

    /// <summary>
    /// The speed of this part against the body it struck.
    /// </summary>
    public Vector3 CalcularVelocitatImpacte(Rigidbody rb)
    {
        return rb != null ? velocitat - rb.velocity : velocitat;
    }

    /// <summary>
    /// The spin of this part, in radians per second.
    /// </summary>
    public Vector3 CalcularRotacioImpacte()
    {
        return velocitatAngular;
    }

    /// <summary>
    /// A fighter's body part was struck. When danyar is set (spells and traps, which have no damage
    /// step of their own) the efficacy is the damage, less armour. The target reels from the side the
    /// attacker stands on, and a loose body part is thrown along the hit by the efficacy and spun.
    /// </summary>
    public void TargetHitted(Rigidbody rb, Vector3 velocitat, Vector3 rotacio, float eficacia, bool danyar)
    {
        EsserViuController impactat = rb.GetComponentInParent<EsserViuController>();
        if (danyar)
        {
            float dany = impactat.armaduraController.ImpacteArmadura(rb, eficacia);
            if (dany > 0)
            {
                impactat.GetFloodies().RestaFloodies(dany);
            }
        }
        if (mySelf != null)
        {
            impactat.GetRagdollController().SetPosicioCop(
                impactat.GetMedielerController().GetDireccioHit(mySelf, !impactat.GetFloodies().StillFloodiesIn()));
        }
        impactat.GetRagdollController().RagdollHitReaction(false);
        rb.AddForce(velocitat.normalized * eficacia, ForceMode.Impulse);
        rb.AddTorque(rotacio, ForceMode.Impulse);
    }

    /// <summary>
    /// A destructible prop was struck at puntImpacte: it loses dany durability, or breaks at once
    /// when trencar is set.
    /// </summary>
    public void AtacarObjecte(DestruibleController objecte, Vector3 puntImpacte, int dany, bool trencar)
    {
        if (trencar)
        {
            objecte.DestruirObjecte();
        }
        else
        {
            objecte.HittingObjecte(dany, puntImpacte);
        }
    }
}
