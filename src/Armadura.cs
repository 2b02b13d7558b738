using UnityEngine;

public class Armadura : MonoBehaviour
{
    public int armaduraId;
    public StructCategoriaArmadura catArmadura;
    public CategoriaObjecte categoriaObj;
    public bool destruida;
    public bool equiparArmaduraDefault;
    public bool EstaEquipada;
    public bool EstaInventari;
    public PosicioArmaduraInventari posArmaduraInventari;

    public void ActivarArmaduraSeleccionable(int iluminar) { }
    public int DanyarArmadura(int dany) { return 0; }
    public AtMaterialItems GetAtributsArmadura() { return null; }
    public PartArmadura[] GetPartsArmadures() { return null; }
    public void RigidbodyArmadura(bool activar) { }
}
