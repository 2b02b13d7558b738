using UnityEngine;

/// <summary>
/// One variant of a trap (a blade that cuts, a mace that smashes, spikes that pierce); its
/// TrampesController keeps active only the variant whose tImpacte it is set to.
/// </summary>
public class TipusTrampa : MonoBehaviour
{
    public ImpacteArma impArma;
    public TipusImpacte tImpacte;
}
