/*
 * Groups an armour part's Equipar children, colour changers and own collider, all cached on Awake.
 * It forwards collider toggles, a target skinned mesh and EquiparDesti to every Equipar child.
 */
using UnityEngine;

public class PartArmadura : MonoBehaviour
{
    public TipusArmadura tArmadura;
    public PosicioArmaduraInventari posArmInventari;

    public ChangeColorArmadura[] cca;

    Equipar[] partsPerEquipar;
    SkinnedMeshRenderer vestirMesh;

    Collider bCol;
    public bool showme = false;

    void Awake()
    {
        partsPerEquipar = GetComponentsInChildren<Equipar>();
        cca = GetComponentsInChildren<ChangeColorArmadura>();
        bCol = this.gameObject.GetComponent<Collider>();
    }

    public void ActivarCollider(bool activar)
    {
        bCol.enabled = activar;
    }


    public Equipar[] GetPartsPerEquipar()
    {
        return partsPerEquipar;
    }
    /// <summary>
    /// Stores the mesh and points each Equipar child's targetMeshRenderer at it; partsPerEquipar
    /// must already have been filled in Awake.
    /// </summary>
    public void SkinnedMeshEquipar(SkinnedMeshRenderer target)
    {
        vestirMesh = target;
        foreach (var part in partsPerEquipar)
        {
            part.targetMeshRenderer = vestirMesh;
        }
    }

    internal void EquiparDesti()
    {
        foreach (var part in partsPerEquipar)
        {
            part.EquiparDesti();
        }

    }
}
