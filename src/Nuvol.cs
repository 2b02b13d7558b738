using UnityEngine;

/// <summary>
/// Cloud whose visibility is rolled at start. Rain, snow and lightning are switched separately by
/// their own methods.
/// </summary>
public class Nuvol : MonoBehaviour
{

    //Només s'activa si probNeixement >= probabilitat (càlcul random [0, 100]) o amb un set determinat

    int neix;
    int prob;
    

    //NUVOL
    public ParticleSystem partLlamp;
    public ParticleSystem partNuvol;
    public ParticleSystem partPluja;
    public ParticleSystem partNeu;

    bool nuvolActiu = false;

    const int contador = 60;

    #region Nuvol
    void Start()
    {
        
        // naixement is 0..9 and the roll is 0..99, so the cloud is active with a chance of 91% to
        // 100%.
        GenerateNuvolActivity(UnityEngine.Random.Range(0, 10));

        // Weather effects start off. partNuvol is left to GenerateNuvolActivity.
        partLlamp.Stop();
        partPluja.Stop();

        partNeu.Stop();
    }

    /// <summary>
    /// 	Activar/desactivar la pluja
    /// </summary>
    public void ActivarPluja(bool activar)
    {
        if (activar)
        {
            partPluja.Play();
            return;
        }
        partPluja.Stop();
        
    }

    /// <summary>
    /// 	Activar/desactivar el granissat(neu)
    /// </summary>
    public void ActivarNeu(bool activar)
    {
        if (activar)
        {
            partNeu.Play();
            return;
        }
        partNeu.Stop();
        
    }

    /// <summary>
    /// 	Activar/desactivar la tempesta electrica
    /// </summary>
    public void ActivarLlamp(bool activar)
    {
        if (activar)
        {
            partLlamp.Play();
            return;
        }
        partLlamp.Stop();
    }



    /// <summary>
    /// 	Funció per emetre un llamp dintre del núvol
    /// </summary>
    public void EmitLlamp()
    {
        // Emits one bolt even if partLlamp is stopped.
        partLlamp.Emit(1);
    }


    public bool IsNuvolActiu()
    {
        return nuvolActiu;
    }

    /// <summary>
    /// 	Generar la activitat del núvol 
    /// </summary>
    public void GenerateNuvolActivity(int naixement)
    {
        
        // Active when the roll reaches naixement: 0 is always active, 100 or more never.
        neix = Random.Range(0, 100);

        if (neix >= naixement)
        {
            partNuvol.Play();
            nuvolActiu = true;

        }
        else
        {
            partNuvol.Stop();
            nuvolActiu = false;
        }
        
    }

    
    #endregion

}
