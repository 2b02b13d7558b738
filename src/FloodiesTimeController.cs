/*
 * Coordinates the rewind of a destructible object whose children carry FloodiesTime. momentumMove
 * counts the steps taken back, and maxMomentumPassed, the largest record count any piece has
 * reported, bounds it. When control changes close to that bound, the material attributes are
 * restored and the DestruibleController is set back to its unbroken state.
 */
using UnityEngine;

public class FloodiesTimeController : MonoBehaviour
{
    public FloodiesTime[] ftBodies;
    AtMaterialItems atributsItem;
    AtMaterialItems atributsOriginalItem;
    public int maxMomentumPassed;

    DestruibleController objecteDestruit;

    public int momentumMove;

    void Awake()
    {
        atributsItem = GetComponent<AtMaterialItems>();
        // The added AtMaterialItems is paired with the existing one through ClonarAtributs here,
        // and RestaurarAtributs uses the pair later.
        atributsOriginalItem = gameObject.AddComponent<AtMaterialItems>();
        objecteDestruit = GetComponent<DestruibleController>();
        atributsItem.ClonarAtributs(atributsOriginalItem);
        ftBodies = GetComponentsInChildren<FloodiesTime>();
        ActivarSeleccioMomentum(false);
    }

    public DestruibleController GetDestruibleController()
    {
        return objecteDestruit;
    }

    public void ControllingMomentum(bool controlling)
    {
        if (controlling)
        {
            // Starting control resets the count. Stopping keeps it, so the checks below see how
            // far back the rewind went.
            momentumMove = 0;
        }

        for (int i = 0; i < ftBodies.Length; i++)
        {
            // Each piece restarts at its newest record, index 0.
            ftBodies[i].currentTime = 0;
            ftBodies[i].ControlMomentumPhysics(controlling);
            ftBodies[i].ControlarFisicaMomentum(controlling);
            //Si el momentum controlado es el actual i es el nostre, el posem amb físiques
            if (momentumMove >= maxMomentumPassed - 10)
            {
                ftBodies[i].ControlarFisicaMomentum(true);
            }
            //Si no estem llegint les físiques tornem a la gravitat
            if (!controlling)
            {
                ftBodies[i].ActivarGravetatMomentum(true);
            }
        }

        // With maxMomentumPassed at 100, a momentumMove of 95 or more counts as back at the start,
        // and the object is rebuilt.
        if (momentumMove >= maxMomentumPassed - 5)
        {
            ActivarSeleccioMomentum(false);
            atributsItem.RestaurarAtributs(atributsOriginalItem);
            objecteDestruit.ActivarFisiques(false, false);
            objecteDestruit.ActivarColisionsFills(true);
            objecteDestruit.HabilitarCollidersParent(true);
            objecteDestruit.fisiquesActivades = false;
            objecteDestruit.alreadyDestruit = false;
        }
    }

    public void MoveThroughMomentums(int _momentumTime)
    {
        // A move is taken only if the result stays strictly between 0 and maxMomentumPassed. From
        // 1, a step of -1 is refused.
        if (momentumMove + _momentumTime < maxMomentumPassed && momentumMove + _momentumTime > 0)
        {
            momentumMove += _momentumTime;
            for (int i = 0; i < ftBodies.Length; i++)
            {
                ftBodies[i].MoveThroughTime(_momentumTime);
            }          
        }      
    }

    public void SetMaxMomentum(int _maxMomentumPassed)
    {
        // This value only grows, so it keeps the longest record any piece has reported.
        if (_maxMomentumPassed > maxMomentumPassed)
        {
            maxMomentumPassed = _maxMomentumPassed;
        }
    }

    internal void ActivarSeleccioMomentum(bool activar)
    {
        for (int i = 0; i < ftBodies.Length; i++)
        {
            ftBodies[i].ActivarSelectableMomentum(activar);
        }
    }
}
