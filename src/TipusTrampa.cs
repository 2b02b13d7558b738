using UnityEngine;

public class TipusTrampa : MonoBehaviour
{
    public ImpacteArma impArma;
    public TipusImpacte tImpacte;
}
