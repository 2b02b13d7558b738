/*
 * Adapts the shared fighter controller to an enemy. The input and player-movement hooks do
 * nothing, and attacks chain up to a per-enemy combo length that drains stamina. Objects whose
 * name contains DESMEMBRAT start as dead ragdolls and are destroyed after five seconds; all others
 * get random armour.
 */
using System.Collections;
using UnityEngine;

public class MedielerEnemicController : MedielerController
{
    public GameObject target;
    FieldOfView visio;
    public TipusMonstre tMonstre;
    public EsserViuController esserEnemic;
    SpawnArmadures sa;
    protected virtual void Awake()
    {
        visio = GetComponentInChildren<FieldOfView>();
        InicialitzarVariables();
        esserEnemic.AssignarSkinnedMeshAlNeixerEnemic();
        esserEnemic.LoadSkinnedMeshPartCos();
        if (gameObject.name.ToUpper().Contains("DESMEMBRAT"))
        {
            ragDoll.ActivarFloodies = true;
            MediepolysAnalytics.AnalisiKills();
            ragDoll.EnableRagdollDead();
            StartCoroutine(EliminarRagdoll());
        }
        else
        {
            sa = GetComponent<SpawnArmadures>();
            sa.IniciaSpawnArmadures();
            sa.GenerarArmaduraRandom();
        }

        if (comboEnemic == 0)
            comboEnemic = Random.Range(3, 6);
    }

    private IEnumerator EliminarRagdoll()
    {
        yield return new WaitForSeconds(5);
        Destroy(this.gameObject);
    }

    protected override void InicialitzarVariables()
    {
        base.InicialitzarVariables();
        anim.speed = 20;
    }

    protected override void TeclesPolsades()
    {
        return;
    }

    protected override void MoureJugador()
    {
        return;
    }

    protected override void CheckComboChain(int encadena)
    {
        if (encadena == 0)
        {
            // With encadena 0, stamina at or below zero is clamped to 0, breath restore is flagged
            // and EstaCansat(1) is called.
            if (esserEnemic.AtributController().SkillsMedieler().EstatPersonatge.Aguante <= 0)
            {
                esserEnemic.AtributController().SkillsMedieler().EstatPersonatge.Aguante = 0;
                esserEnemic.AtributController().SkillsMedieler().EstatPersonatge.restoreBreath = true;
                EstaCansat(1);
                return;
            }
        }
        else
        {
            if (comboAttack < comboEnemic)
            {
                comboAttack++;
                encadenarCombo = false;
                anim.SetInteger("ComboLluita", comboAttack);
                // Each combo step costs 20 minus the final resistencia value; for example, a
                // resistencia of 5 takes 15 stamina.
                esserEnemic.AtributController().SkillsMedieler().EstatPersonatge.Aguante = esserEnemic.AtributController().SkillsMedieler().EstatPersonatge.Aguante -
                (20 - esserEnemic.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.resistencia).ValorFinal);
                // The counter wraps to 0 after the last step, so the next chain starts over; with
                // comboEnemic 3 the animator sees 1, 2 and then 3.
                if (comboAttack == comboEnemic)
                    comboAttack = 0;
            }
        }
    }

    public override void SetMovimentMedieler(EnumEstatMoviment estat)
    {
        base.SetMovimentMedieler(estat);

        base.ComprovarEstatMoviment();

        // Eases MovimentNormal toward caminarJugador + trotarJugador + esprintarJugador, and
        // velocitatMoviment carries the damping velocity between calls.
        movimentMedieler = Mathf.SmoothDamp(movimentMedieler, caminarJugador + trotarJugador + esprintarJugador, ref velocitatMoviment, Time.smoothDeltaTime);
        anim.SetFloat("MovimentNormal", movimentMedieler);
    }

    private void Update()
    {
        // Once the ragdoll reports death, the object is scheduled for destruction five seconds
        // later.
        if (ragDoll.IsDead)
        {
            StartCoroutine(EliminarRagdoll());
        }
    }
}
