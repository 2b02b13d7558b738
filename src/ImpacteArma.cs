using UnityEngine;

public class ImpacteArma : MonoBehaviour
{
    public EsserViuController mySelf;
    public LayerMask trampaLayer;

    public void AtacarObjecte(DestruibleController objecte, Vector3 puntImpacte, int dany, bool b) { }
    public Vector3 CalcularRotacioImpacte() { return Vector3.zero; }
    public Vector3 CalcularVelocitatImpacte(Rigidbody rb) { return Vector3.zero; }
    public void TargetHitted(Rigidbody rb, Vector3 velocitat, Vector3 rotacio, float eficacia, bool b) { }
}
