/*
 * Charges and releases an area attack for the object that also carries a MagiaController.
 * CalcularRadi starts at the base radius, plays the charging effect and starts a coroutine that
 * grows the radius each frame up to onaExpansivaMax. Explotar must come after CalcularRadi, since
 * it stops that coroutine, keeps the reached radius and resets the charge. For air magic the
 * release spawns atacAreaAire at Center, hands it the radius, MagiaController and ImpacteArma,
 * makes it explode and destroys it three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public class AtacArea : MonoBehaviour
{
    public float onaExpansiva = 5f, onaExpansivaSteps = 0.1f, onaExpansivaMax = 25f;
    public GameObject atacAreaAire;
    public Transform Center;
    private float onaExpansivaCalculada, onaExpansivaCalculadaFinal;
    private bool ampliarRadi;
    private Coroutine calculOnaExpansiva;
    private MagiaController mc;
    private GameObject explosioObj;
    private AtacAreaController aac;
    public ImpacteArma im;

    public VisualEffect prepararAttackArea;



    private void Awake()
    {
        mc = GetComponent<MagiaController>();
        prepararAttackArea.Stop();
    }
    public void Explotar()
    {
        // The reached radius is saved before the charge resets to the base, so the blast uses the
        // charged size.
        onaExpansivaCalculadaFinal = onaExpansivaCalculada;
        ampliarRadi = false;
        // Stopping the coroutine here keeps its closing lines from running after a release; they
        // run only when the radius reaches the maximum.
        StopCoroutine(calculOnaExpansiva);
        onaExpansivaCalculada = onaExpansiva;
        AtacarArea();
    }
    private void ModificarParametresPreparacioArea(float radi, float quant, float drag)
    {
        prepararAttackArea.SetFloat("radi", radi);
        prepararAttackArea.SetFloat("Quantitat", quant);
        prepararAttackArea.SetFloat("DragForce", drag);
    }
    private void AtacarArea()
    {
        switch (mc.currentMagia)
        {
            case EnumTipusMagia.Aire:
                prepararAttackArea.Stop();
                explosioObj = Instantiate(atacAreaAire, Center.position, Quaternion.identity);
                aac = explosioObj.GetComponent<AtacAreaController>();
                aac.AsignarRadi(onaExpansivaCalculadaFinal);
                aac.SetMagiaController(mc);
                aac.impa = im;
                aac.Explota();
                
                Destroy(explosioObj, 3);
                break;
            case EnumTipusMagia.Foc:
                break;
            case EnumTipusMagia.Gel:
                break;
            case EnumTipusMagia.Llamp:
                break;
            case EnumTipusMagia.Veri:
                break;
            default:
                explosioObj = Instantiate(atacAreaAire, Center.position, Quaternion.identity);
                break;
        }




    }
    public void CalcularRadi()
    {
        onaExpansivaCalculada = onaExpansiva;
        ampliarRadi = true;
        ModificarParametresPreparacioArea(onaExpansiva, onaExpansiva, 2);
        prepararAttackArea.Play();
        calculOnaExpansiva = StartCoroutine(OnaExpansivaAmpliant());
    }
    private IEnumerator OnaExpansivaAmpliant()
    {
        while (ampliarRadi)
        {
            if (onaExpansivaCalculada < onaExpansivaMax)
            {
                onaExpansivaCalculada += onaExpansivaSteps;
                // Amount is 15 times the radius and drag equals it, so radius 10 gives 150 and 10;
                // with defaults the radius needs about 200 frames to go from 5 to 25.
                ModificarParametresPreparacioArea(onaExpansivaCalculada, onaExpansivaCalculada * 15, onaExpansivaCalculada);
            }
            else
            {
                ampliarRadi = false;

            }
            yield return null;
        }
        // Reached only at the maximum radius: the sign of alterarMagia flips and the new value
        // goes to AlterarAtacMagic.
        mc.alterarMagia *= -1;
        mc.AlterarAtacMagic(mc.alterarMagia);
    }
}
