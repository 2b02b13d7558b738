using UnityEngine;

public class MagiaController : MonoBehaviour
{
    public float alterarMagia;
    public float atacMagic;
    public EnumTipusMagia currentMagia;
    public float forçaMagia;

    public void ActivarMagiesMans(bool activar) { }
    public void AlterarAtacMagic(float alterar) { }
    public void CalculaColisio(Collider other, ImpacteArma impa, Rigidbody rb, Transform trans) { }
    public void EfectuarAtacMagic() { }
    public EsserViuController EsserViu() { return null; }
    public void StopMagia() { }
}
