/*
 * Drains and refills a sand-timer shader on the tic's skinned mesh depending on floodies view.
 * Awake finds the material whose shader name contains Floodies, sizes the pool from the
 * constitution skill and fills the sand. On each physics step in view, a fixed wear is added to
 * the accumulated damage and the sand eases toward the matching level, and FloodSandTimeFin is
 * raised once the pool reaches the minimum. Out of view, the same amount is taken off the damage
 * until the sand is refilled.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class FloodSandTime : MonoBehaviour
{
    public float maxFloodiesLevel = 100f;
    public float minFloodiesLevel;
    private float fullFloodiesLevel;
    [Range(500, 2000)]public float desgastFloodiesCombat = 1f;
    public float desgastFloodiesMod = 1f;
    private float FloodiesBase = 10000;
    private float maxFloodies = 10000;
    private float floodiesActual = 10000;
    
    private Material sand;
    private float sandOriginal;
    private float nivellObjectiu;
    private float danyAcumulat = 0;
    private float floodiesConsum;
    public float rapidesaConsumStandard = 1f;

    public bool isFloodiesSandTime = false;
    
    public Tics tic;
    public EsserViuController myself;
    
    private void Awake()
    {
        floodiesConsum = rapidesaConsumStandard;
        myself = GetComponentInParent<EsserViuController>();
        
        foreach (var item in tic.GetComponent<SkinnedMeshRenderer>().materials)
        {
            if (item.shader.name.Contains("Floodies"))
            {
                sand = item;
            }
        }

        // Pool size scales with constitution as 10000 × ValorFinal, so a value of 1.5 gives 15000.
        maxFloodies = FloodiesBase * myself.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.constitucio).ValorFinal;

        // Width of the sand scale that CalculaPercentatge maps the damage onto.
        fullFloodiesLevel = maxFloodiesLevel - minFloodiesLevel;
        nivellObjectiu = maxFloodiesLevel;
        ChangeSandLevel(maxFloodiesLevel);
        
    }

    /// <summary>
    /// Fixedupdate per la dissolució per disminuir el mal càlcul de quan s'utilitza l'esquiva
    /// </summary>
    private void FixedUpdate()
    {
        // Cached first because CanviarNivellArena eases from this value.
        sandOriginal = GetSandLevel();
        if (myself.GetMedielerController().IsInFloodiesView())
        {
            if (floodiesActual > minFloodiesLevel)
            {
                // Example with levels 0–100, pool 10000 and wear 1000: three steps give damage
                // 3000 and target 70.
                danyAcumulat += desgastFloodiesCombat;
                nivellObjectiu = CalculaPercentatge(danyAcumulat);
                CanviarNivellArena(nivellObjectiu);
                CalcularFloodiesSandTime();
            }
        }
        else
        {
            // The refill test compares against the scale width, which equals maxFloodiesLevel only
            // when minFloodiesLevel is 0.
            if (sandOriginal < fullFloodiesLevel)
            {
                ModificarArena();
            }
        }
    }

    private void CalcularFloodiesSandTime()
    {
        floodiesActual = maxFloodies - danyAcumulat;
        
        // Clamped at the minimum; the end event is raised on every call made while the pool is at
        // or below it.
        if (floodiesActual <= minFloodiesLevel)
        {
            floodiesActual = minFloodiesLevel;
            myself.FloodEsenceMedieler().ActivarEvent(TipusEventMedieler.FloodSandTimeFin);
        }
        
        
    }

    private void ModificarArena()
    {
        SumaFloodies(desgastFloodiesCombat);
        CanviarNivellArena(nivellObjectiu);
        CalcularFloodiesSandTime();
        
    }
    
    private void CanviarNivellArena(float sandFinal = 1000f)
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so with rate 1 and a 0.02 step the
        // level covers 2% of the remaining gap per step.
        ChangeSandLevel(Mathf.Lerp(sandOriginal, sandFinal, Time.deltaTime * floodiesConsum));
    }

    /// <summary>
    /// 	Metode per incrementar l'arena del rellotge. S'ha d'actualitzar l'arena per despres calcular
    /// 	la quantitat d'arena que es sumara al reloj
    /// </summary>
    /// <param name="vida">Quantitat d'arena extra a sumar</param>
    public void SumaFloodies(float vida)
    {
        // Damage is floored at 0, so healing beyond full leaves the pool full.
        danyAcumulat -= vida;
        if(danyAcumulat < 0)
        {
            danyAcumulat = 0;
        }
        nivellObjectiu = CalculaPercentatge(danyAcumulat);
    }
    
    private float CalculaPercentatge(float dany)
    {
        // Linear map from damage to level: 0 damage gives maxFloodiesLevel and the whole pool
        // gives minFloodiesLevel (for non-negative levels). Example with min 20, max 100, pool
        // 10000 and damage 5000: 80 × 0.5 − (80 − 100) = 60.
        return fullFloodiesLevel * ((1 - dany / maxFloodies) ) - (Mathf.Abs(fullFloodiesLevel) - Mathf.Abs(maxFloodiesLevel));
    }

    /// <summary>
    ///  Funcio que modifica l'arena del rellotge
    /// </summary>
    /// <param name="value">Quantitat d'arena per modificar</param>
    public void ChangeSandLevel(float value)
    {
        // The material itself holds the current level, which GetSandLevel reads back.
        sand.SetFloat("Liquid", value);
    }

    public float GetSandLevel()
    {
        return sand.GetFloat("Liquid");
    }
}
