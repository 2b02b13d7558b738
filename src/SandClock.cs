/*
 * Keeps a creature's floodies pool and shows it as the Liquid level of a sand-clock material.
 * Damage and healing are stored as one accumulated-damage value. RestaFloodies and SumaFloodies
 * change it and recompute a target level, and each frame Update eases the shown sand toward that
 * target and recalculates what is left. When the pool reaches zero, the owner's death path is
 * triggered. For a Player with consumeixArena set, a fixed wear is also added each frame while no
 * hit or heal phase is running.
 */
using UnityEngine;
using UnityEngine.Events;

public class SandClock : MonoBehaviour
{
    public float maxFloodiesLevel = 100f;
    public float minFloodiesLevel;
    private float fullFloodiesLevel;
    [Range(0,1000)]public float desgastFloodiesCombat = 1f;
    public float desgastFloodiesMod = 1f;
    private float FloodiesBase = 10000;
    private float maxFloodies = 10000;
    private float floodiesActual = 10000;
    /// <summary>
    /// Set when the pool empties during a hit animation. Nothing clears it, so IsDead(1) is not
    /// called afterwards for this clock.
    /// </summary>
    private bool mortPerCop = false;
    private float temps;
    
    private Material sand;
    private float sandOriginal;
    private float sandRestat;
    /// <summary>
    /// True from a heal until the shown sand reaches the target; while set, the passive player
    /// drain is suspended.
    /// </summary>
    private bool addingExtraSand;
    /// <summary>
    /// True from a hit until the shown sand has dropped to the target; it takes priority over
    /// healing and drain.
    /// </summary>
    private bool hitted;
    public bool consumeixArena = true;
    private float nivellObjectiu;
    private float danyAcumulat = 0;
    private float floodiesConsum;
    public float rapidesaConsumStandard = 1f;
    
    public EsserViuController myself;
    
    private void Awake()
    {
        floodiesConsum = rapidesaConsumStandard;
        myself = GetComponentInParent<EsserViuController>();
        
        // materials returns this renderer's own instances, so level changes affect only this
        // clock; if several shaders match, the last one wins.
        foreach (var item in GetComponent<Renderer>().materials)
        {
            if (item.shader.name.Contains("Floodies"))
            {
                sand = item;
            }
        }

        // Pool = 10000 × constitution ValorFinal, so a value of 2 gives 20000.
        maxFloodies = FloodiesBase * myself.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.constitucio).ValorFinal;

        fullFloodiesLevel = maxFloodiesLevel - minFloodiesLevel;
        nivellObjectiu = maxFloodiesLevel;
        ChangeSandLevel(maxFloodiesLevel);
        // Sets floodiesActual at once so GetCurrentFloodies is valid before the first Update.
        CalculaFloodies();
    }
    
    /// <summary>
    /// Update per la dissolució per disminuir el mal càlcul de quan s'utilitza l'esquiva
    /// </summary>
    private void Update()
    {
        // Cached first because CanviarNivellArena eases from this value and the comparisons below
        // use it.
        sandOriginal = GetSandLevel();
        if (!myself.GetRagdollController().IsDead)
        {
            // A hit Bandit follows the drop and recalculates through CalculaFloodiesEnemic. A
            // Bandit that is not hit falls to the branch below, where only the heal step can apply
            // to it.
            if (myself.CompareTag("Bandit") && hitted)
            {
                // Magnitudes are compared, so the drop counts as finished once the sand is no
                // further from zero than the target.
                if (Mathf.Abs(sandOriginal) > Mathf.Abs(nivellObjectiu))
                {
                    CanviarNivellArena(nivellObjectiu);
                }
                else
                {
                    hitted = false;
                }
                
                
                CalculaFloodiesEnemic();
            }
            else
            {
                // The branch order sets priority: a running hit beats a heal, which beats the
                // player's passive drain.
                if (hitted)
                {
                    if (Mathf.Abs(sandOriginal) > Mathf.Abs(nivellObjectiu))
                    {
                        CanviarNivellArena(nivellObjectiu);
                    }
                    else
                    {
                        hitted = false;
                    }
                }else if (addingExtraSand)
                {
                    CanviarNivellArena(nivellObjectiu);
                }else if (myself.CompareTag("Player") && consumeixArena)
                {
                    ModificarArena();
                }
                
                CalculaFloodies();
            }   
        }
        
    }

    /// <summary>
    /// Only the pool size changes; the target level is recalculated on the next damage, heal or
    /// drain step.
    /// </summary>
    public void CalcularMaxFloodies()
    {
        maxFloodies = FloodiesBase * myself.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.constitucio).ValorFinal;
    }

    public float MaxFloodies
    {
        get
        {
            return maxFloodies;
        }

        set
        {
            maxFloodies = value;
        }
    }

    public float GetCurrentFloodies()
    {
        return floodiesActual;
    }

    public float GetPerCentCurrentFloodies()
    {
        // Example: 7500 left of 10000 returns 75.
        float percentatge = floodiesActual / maxFloodies;
        return percentatge * 100;
    }

    public bool StillFloodiesIn()
    {
        return GetCurrentFloodies() > 0;
    }

    private void CalculaFloodies()
    {
        floodiesActual = maxFloodies - danyAcumulat;
        // At zero or below, death during a hit animation goes through the controller's killing
        // flag; otherwise IsDead(1) is called. AnularDisolucio runs on every call while the pool
        // is empty.
        if (floodiesActual <= 0)
        {
            if (myself.GetMedielerController().GetAnimatorPlayer().GetBool("isHitted"))
            {
                myself.GetMedielerController().killing = true;
                mortPerCop = true;
            }else if (!mortPerCop)
            {
                myself.GetMedielerController().IsDead(1);
            }
            
            myself.dissolveHit.AnularDisolucio();
        }
        // Ends the heal phase once the shown sand has reached the target.
        if (GetSandLevel() >= nivellObjectiu)
        {
            addingExtraSand = false;
        }
    }

    public void CalculaFloodiesEnemic()
    {
        CalculaFloodies();
        
    }

    /// <summary>
    /// Funció que consumeix el valor de floodies i aplica el canvi de l'arena
    /// </summary>
    private void ModificarArena()
    {
        // Runs once per frame from Update, so the drain depends on frame rate: wear 10 at 60
        // frames per second adds 600 damage a second.
        danyAcumulat += desgastFloodiesCombat;
        nivellObjectiu = CalculaPercentatge(danyAcumulat);
        CanviarNivellArena(nivellObjectiu);
        
    }

    private void CanviarNivellArena(float sandFinal = 1000f)
    {
        // Moves a fraction deltaTime × floodiesConsum of the gap each frame; the fraction alone
        // never closes it, so the level takes the target once less than 0.01 is left.
        float nivell = Mathf.Lerp(sandOriginal, sandFinal, Time.deltaTime*floodiesConsum);
        ChangeSandLevel(Mathf.Abs(sandFinal - nivell) < 0.01f ? sandFinal : nivell);
    }

    public float GetMinFloodieLevel
    {
        get
        {
            return minFloodiesLevel;
        }
    }
    
    public float GetMaxSandLevel
    {
        get
        {
            return maxFloodiesLevel;
        }
    }
    
    /// <summary>
    /// 	Metode per incrementar l'arena del rellotge. S'ha d'actualitzar l'arena per despres calcular
    /// 	la quantitat d'arena que es sumara al reloj
    /// </summary>
    /// <param name="vida">Quantitat d'arena extra a sumar</param>
    public void SumaFloodies(float vida)
    {
        // A heal cancels a running hit drop and starts the heal phase. Damage is floored at 0, so
        // 3000 minus 500 leaves 2500.
        hitted = false;
        addingExtraSand = true;
        danyAcumulat -= vida;
        if(danyAcumulat < 0)
        {
            danyAcumulat = 0;
        }
        nivellObjectiu = CalculaPercentatge(danyAcumulat);
    }
    
    /// <summary>
    /// 	Metode per disminuir l'arena del rellotge.
    /// </summary>
    /// <param name="dany">Quantitat d'arena que es restar</param>
    public void RestaFloodies(float dany)
    {
        // The dissolve effect fires only when an owner was found in Awake. The hit flag makes
        // Update ease the sand down to the new target.
        Debug.Log("Has causat: " + dany + " de DANY!");
        if(myself != null){
            myself.DissoldreHit().SetActiveFloodiesSlowDown(false);
            myself.DissoldreHit().DissolveEffect();
        }
        hitted = true;
        addingExtraSand = false;
        danyAcumulat += dany;
        nivellObjectiu = CalculaPercentatge(danyAcumulat);
    }
    
    
    private float CalculaPercentatge(float dany)
    {
        // Linear map from damage to level: 0 damage gives maxFloodiesLevel and the whole pool
        // gives minFloodiesLevel (for non-negative levels). Example with min 20, max 100, pool
        // 10000 and damage 5000: 80 × 0.5 + 20 = 60.
        return fullFloodiesLevel * ((1 - dany / maxFloodies) ) - (Mathf.Abs(fullFloodiesLevel) - Mathf.Abs(maxFloodiesLevel));
    }

    private float PercentatgeDecreixent()
    {
        return fullFloodiesLevel * ((1 - desgastFloodiesCombat / maxFloodies) ) - (fullFloodiesLevel - maxFloodiesLevel);
    }

    /// <summary>
    ///  Funcio que modifica l'arena del rellotge
    /// </summary>
    /// <param name="value">Quantitat d'arena per modificar</param>
    public void ChangeSandLevel(float value)
    {
        // Writes the Liquid float; reading it back with GetSandLevel is how Update learns the
        // current level.
        sand.SetFloat("Liquid", value);
    }

    public float GetSandLevel()
    {
        return sand.GetFloat("Liquid");
    }
}
