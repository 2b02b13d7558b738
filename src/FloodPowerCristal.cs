using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(GameEventListenerEssence))]
public class FloodPowerCristal : MonoBehaviour
{
    public bool EstaInventari { get; set; }
    public bool EstaEquipat { get; set; }
    public FloodPowerEsence esencia;

    public EsserViuController evc;
    private ObjecteSeleccionable objSel;

    Coroutine coroutineActivarPoder, coroutineRecuperarPoder;

    /// <summary>
    /// Static and bumped in every Awake, so ids run 1, 2, 3 in Awake order;
    /// FloodPowerEsenceController keys crystals by it.
    /// </summary>
    static int idGeneric;
    void Awake()
    {
        objSel = GetComponent<ObjecteSeleccionable>();
        idGeneric++;
        esencia.idCristall = idGeneric;
    }

    public void ActivarFloodiesPower()
    {
        // isActive stays true through duration and cooldown, so raises in that time are ignored.
        if (esencia.cristallEquipat && !esencia.isActive)
        {
            esencia.isActive = true;
            coroutineActivarPoder = StartCoroutine(PoderFloodieActivat());
        }
    }

    public void ActivarCristallSeleccionable(int activar)
    {
        objSel.ActivarOutline(activar);
    }

    IEnumerator PoderFloodieActivat()
    {
        float tempsActiu = 0;
        int ratioAplicat = -1;
        // The power stays with the fighter that held the crystal when it started, even if the
        // crystal is unequipped meanwhile.
        EsserViuController portador = evc;

        //Preparam les skills a mellorar
        modificadors mo = new modificadors();
        mo.idModificador = esencia.idCristall;
        mo.modificadorNom = esencia.nomCristall;
        mo.grupSkill = esencia.skillsAfectades.tGrupHabilitat;
        mo.atributSkill = esencia.skillsAfectades.tHabilitatAfectada;
        mo.nivell = 0;
        mo.valor = esencia.skillsAfectades.experienciaHabilitat;

        //Ho afegim i li diem que es tipus medieler i si es una millora permanent
        portador.atributs.AfegirModificadorMedieler(mo, true);

        while (tempsActiu < esencia.duracio)
        {
            tempsActiu += Time.deltaTime;

            //Restem floodies cada temps 
            if ((int)tempsActiu % esencia.ratioFloodies == 0)
            {
                // Charges at each whole multiple of ratioFloodies, including second 0: with 3,
                // once in each of [0,1), [3,4), [6,7); ratioAplicat holds the last second charged,
                // so each charges once. ratioFloodies must be at least 1; 0 throws
                // DivideByZeroException.
                if (ratioAplicat != (int)tempsActiu)
                {
                    ratioAplicat = (int)tempsActiu;
                    portador.GetFloodies().RestaFloodies(esencia.consumirFloodies);
                }
            }

            if (tempsActiu <= esencia.duracio)
            {
                yield return null;
            }
            else
            {
                // Past duracio the loop doesn't yield: the modifier is added again with false and
                // the cooldown starts.
                esencia.isRecovering = true;
                portador.atributs.AfegirModificadorMedieler(mo, false);
                coroutineRecuperarPoder = StartCoroutine(RecuperarPoderFloodie());
            }
        }
    }

    IEnumerator RecuperarPoderFloodie()
    {
        coroutineActivarPoder = null;
        float coolDownTime = 0;
        while (coolDownTime < esencia.coolDown)
        {
            coolDownTime += Time.deltaTime;
            if (coolDownTime <= esencia.coolDown)
            {
                yield return null;
            }
        }
        // Clearing both flags is what allows the next activation.
        esencia.isRecovering = false;
        esencia.isActive = false;
    }

    public void EquiparCristall(EsserViuController pEvc)
    {
        evc = pEvc;
        esencia.cristallEquipat = true;
        EstaEquipat = true;
    }
    public void DesequiparCristall()
    {
        evc = null;
        esencia.cristallEquipat = false;
        EstaEquipat = false;
    }
}

[System.Serializable]
public class FloodPowerEsence
{
    public AdaptativeSkillParameter skillsAfectades;
    public string nomCristall;
    public int idCristall;
    public float consumirFloodies;
    public int ratioFloodies;//Temps entre comprobacions (segons)
    public float duracio;
    public bool cristallEquipat;//Nomes pilles les essències equipades
    public bool isActive;
    public bool isRecovering;
    public float coolDown;
}
