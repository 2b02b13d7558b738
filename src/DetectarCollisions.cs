/*
 * Handles collisions of an unarmed strike part with creatures and breakable objects. On Awake it
 * caches the weapon-impact helper, rigidbody and owning creature. OnCollisionEnter filters by
 * layer mask, fighting style and whether the owner is mid-attack, and records each target in the
 * owner's hit lists. It then deals armour-reduced damage scaled by strength and impact speed, lets
 * a defending target block or counter, or attacks a breakable object. Landed hits also feed skill
 * experience and charge the ultimate attack.
 */
using UnityEngine;

public class DetectarCollisions : MonoBehaviour
{
    protected ImpacteArma impacte;
    protected Animator anim;
    protected Rigidbody rbPart;

    public LayerMask esserViuLayer;
    public LayerMask collisionableObjects;

    public bool activarArma = true;

    protected EsserViuController mySelf;
    CameraShake cShake;

    private bool haImpactatArma;

    void Awake()
    {
        InicialitzaColisions();
    }
    public bool HaImpactatArma
    {
        set
        {
            haImpactatArma = value;
        }
        get
        {
            return haImpactatArma;
        }
    }

    /// <summary>
    /// Write-only; while no CameraShake is given, hits skip the shake.
    /// </summary>
    public CameraShake CamShake
    {
        set
        {
            cShake = value;
        }
    }

    protected void InicialitzaColisions()
    {
        impacte = gameObject.GetComponent<ImpacteArma>();
        anim = gameObject.GetComponentInParent<Animator>();
        rbPart = GetComponent<Rigidbody>();
        mySelf = GetComponentInParent<EsserViuController>();
    }

    /// <summary>
    /// Sums strength and dexterity and scales by precision over ten: força 10, destresa 5 and
    /// precisio 20 give 15 × 2 = 30.
    /// </summary>
    float EficaciaForça()
    {
        return 
            (mySelf.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força).ValorFinal +
            mySelf.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica,TipusAtributsEsserViu.destresa).ValorFinal) *
            (mySelf.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.precisio).ValorFinal / 10f);
    }

    private void OnCollisionEnter(Collision col)
    {
        if (activarArma)
        {
            // Layer-mask test: bit N of the mask matches a collider on layer N, e.g. layer 8 needs
            // mask bit 1 << 8 = 256.
            if ((esserViuLayer.value & (1 << col.gameObject.layer)) > 0)
            {
                // No hits while this creature is dead or it is not unarmed (Punys).
                if (!mySelf.GetRagdollController().IsDead && mySelf.GetMedielerController().EstilDeLluita().estilLluita == EnumTipusEstilLluita.Punys )//Quan l'estil de lluita sigui normal
                {
                    // Only contacts made while GetActivantArma is true count, so touches outside
                    // an attack do nothing.
                    if (mySelf.GetMedielerController().GetActivantArma())
                    {
                        EsserViuController impactat = col.gameObject.GetComponentInParent<EsserViuController>();
                        // Dashing targets are not hit; a null or dashing target falls to the else
                        // branch below.
                        if (impactat != null && !impactat.GetMedielerController().IsDashing())
                        {
                            // A creature already in the owner's hit list is skipped, so repeated
                            // contacts register once until that list changes.
                            if (!mySelf.GetMedielerController().BuscaTargetHitted(impactat))
                            {
                                mySelf.GetMedielerController().AddTargetHitted(impactat);
                                // Skips contacts with the owner's own body by comparing the
                                // target's ragdoll name with the owner's name.
                                if (impactat.GetRagdollController().name != mySelf.name)
                                {
                                    mySelf.GetMedielerController().EfecteImpactaEnemic();
                                    mySelf.GetMedielerController().SoMedielerCopPunys();
                                    mySelf.AtributController().AdquirirPuntsHabilitat(new AdaptativeSkillParameter()
                                    {
                                        tGrupHabilitat = TipusGrupSkill.Fisica, tHabilitatAfectada = TipusAtributsEsserViu.força, experienciaHabilitat = 1
                                    });

                                    // An undefended living target takes damage; a defending one
                                    // blocks in the else branch.
                                    if (!impactat.EstaDefensant())
                                    {
                                        if (!impactat.GetRagdollController().IsDead)
                                        {
                                            mySelf.GetMedielerController().GetUltimateAttack().CarregarAttackDefinitiu(1);

                                            if (cShake != null)
                                            {
                                                cShake.ShakingCamera(0.2f, 2f);
                                            }
                                            //Calculem l'eficacia de l'impacte
                                            float eficacia = EficaciaForça() * (impacte.CalcularVelocitatImpacte(col.rigidbody).magnitude / 100);

                                            //Calculem l'atac després de l'armadura
                                            float impacteArmadura = impactat.armaduraController.ImpacteArmadura(col.rigidbody, eficacia);
                                            // eficacia is strength efficacy times impact speed /
                                            // 100, e.g. 30 × 5/100 = 1.5; armour then absorbs part
                                            // of it and only a positive remainder is subtracted
                                            // from the floodies.
                                            if (impacteArmadura > 0)
                                            {
                                                impactat.GetFloodies().RestaFloodies(impacteArmadura);
                                            }
                                            // The impact reaction runs even when armour absorbed
                                            // all the damage.
                                            impacte.TargetHitted(col.rigidbody, impacte.CalcularVelocitatImpacte(col.rigidbody),
                                                impacte.CalcularRotacioImpacte(), eficacia, false);
                                        }
                                    }
                                    else
                                    {
                                        // Blocking gives the defender one point of resistencia
                                        // experience.
                                        impactat.AtributController().AdquirirPuntsHabilitat(new AdaptativeSkillParameter()
                                        {
                                            tGrupHabilitat = TipusGrupSkill.Fisica,
                                            tHabilitatAfectada = TipusAtributsEsserViu.resistencia,
                                            experienciaHabilitat = 1
                                        });
                                        //Apliquem la defensa del personatge impactat
                                        impactat.GetMedielerController().DefensaHit();

                                        // With a counter-attacking defender, TrencarDefensa gets
                                        // the first contact and the vector from it back to the
                                        // attacker, and the attacker plays a hit reaction, with a
                                        // direction set only when GetDireccioHit returns something
                                        // other than -1.
                                        if (impactat.EstaContraAtacant())
                                        {
                                            impactat.TrencarDefensa(col.GetContact(0), mySelf.transform.position - col.GetContact(0).point);
                                            int dir = mySelf.GetMedielerController().GetDireccioHit(impactat, false);
                                            if(dir != -1)
                                            {
                                                mySelf.GetRagdollController().SetPosicioCop(dir);
                                            }
                                            mySelf.GetRagdollController().RagdollHitReaction(false);
                                        }
                                    }
                                }
                            }
                        }
                        else if ((collisionableObjects.value & (1 << col.gameObject.layer)) > 0)
                        {
                            // Reached when the target is null or dashing but its layer is also in
                            // collisionableObjects: the strike counts as hitting scenery, with a
                            // smaller reward and no damage.
                            mySelf.GetMedielerController().GetUltimateAttack().CarregarAttackDefinitiu(1);
                            mySelf.GetMedielerController().EfecteImpactaEnemic();
                            mySelf.AtributController().AdquirirPuntsHabilitat(new AdaptativeSkillParameter()
                            {
                                tGrupHabilitat = TipusGrupSkill.Fisica,
                                tHabilitatAfectada = TipusAtributsEsserViu.força,
                                experienciaHabilitat = 1
                            });
                        }
                    }
                }
            }
            else if ((collisionableObjects.value & (1 << col.gameObject.layer)) > 0 && activarArma)
            {
                // Scenery on the collisionable layers: the effect and shake play on every contact
                // during an attack, while the ultimate charge of 10 and the damage happen once per
                // recorded object.
                if (mySelf.GetMedielerController().GetActivantArma())
                {
                    mySelf.GetMedielerController().EfecteImpactaEnemic();
                    DestruibleController hitted = col.gameObject.GetComponentInParent<DestruibleController>();
                    if (cShake != null)
                    {
                        cShake.ShakingCamera(0.2f, 2f);
                    }
                    if (!mySelf.GetMedielerController().BuscaObjecteHitted(hitted))
                    {
                        mySelf.GetMedielerController().AddDestruibleHitted(hitted);
                        mySelf.GetMedielerController().GetUltimateAttack().CarregarAttackDefinitiu(10);
                        // Damage, the rounded strength efficacy applied at the first contact
                        // point, goes only to a breakable that exists and is not already
                        // destroyed.
                        if (hitted != null && !hitted.alreadyDestruit)
                        {
                            impacte.AtacarObjecte(
                                hitted,
                                col.contacts[0].point,
                                Mathf.RoundToInt(EficaciaForça()), false);
                        }
                    }
                }
            }
        }
    }
}
