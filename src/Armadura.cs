using UnityEngine;

/// <summary>
/// A piece of armour: the body parts it covers, its stats and its slot in a fighter's inventory.
/// It holds hits with its durability and breaks when that runs out.
/// </summary>
[RequireComponent(typeof(AtMaterialItems))]
[RequireComponent(typeof(ObjecteSeleccionable))]
public class Armadura : MonoBehaviour
{
    public int armaduraId;
    public StructCategoriaArmadura catArmadura;
    public CategoriaObjecte categoriaObj;
    public bool destruida;
    /// <summary>Picked up as soon as a fighter reaches it.</summary>
    public bool equiparArmaduraDefault;
    public bool EstaEquipada;
    public bool EstaInventari;
    public PosicioArmaduraInventari posArmaduraInventari;

    PartArmadura[] partsArmadura;
    AtMaterialItems atributs;
    ObjecteSeleccionable objSel;
    Rigidbody rb;

    void Awake()
    {
        partsArmadura = GetComponentsInChildren<PartArmadura>();
        atributs = GetComponent<AtMaterialItems>();
        categoriaObj = GetComponent<CategoriaObjecte>();
        catArmadura = GetComponent<StructCategoriaArmadura>();
        rb = GetComponent<Rigidbody>();
        objSel = GetComponent<ObjecteSeleccionable>();
    }

    /// <summary>
    /// Outline on (1) or off (0).
    /// </summary>
    public void ActivarArmaduraSeleccionable(int iluminar)
    {
        objSel.ActivarOutline(iluminar);
    }

    /// <summary>
    /// The hit wears the durability and what the piece could not hold is returned: 0 while it
    /// lasts, the rest once it breaks. E.g. 30 left and a hit of 40 break it and return 10.
    /// </summary>
    public int DanyarArmadura(int dany)
    {
        int restant = dany - atributs.durabilitat;
        atributs.durabilitat -= dany;
        if (atributs.ItemDestruit())
        {
            destruida = true;
            atributs.durabilitat = 0;
            return restant;
        }
        return 0;
    }

    public AtMaterialItems GetAtributsArmadura()
    {
        return atributs;
    }

    public PartArmadura[] GetPartsArmadures()
    {
        return partsArmadura;
    }

    /// <summary>
    /// Held by a fighter (true) the piece is kinematic and travels with them; dropped, physics
    /// moves it again.
    /// </summary>
    public void RigidbodyArmadura(bool activar)
    {
        rb.isKinematic = activar;
    }
}
