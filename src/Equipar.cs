using UnityEngine;

public class Equipar : MonoBehaviour
{
    public bool estaEquipada;
    public EsserViuController evc;
    public SkinnedMeshRenderer targetMeshRenderer;

    public void AugmentarBlendMesh() { }
    public void Despullar() { }
    public void EquiparDesti() { }
    public void GuardarInventari(bool guardar) { }
    public void ReduirBlendMesh() { }
    public void Vestir() { }
}
