using UnityEngine;

/// <summary>
/// One skinned mesh of a piece of armour or clothing. Dressing binds it to the skeleton of the body
/// mesh it is fitted on and undressing gives it back its own; kept in the inventory it is hidden,
/// and while it is worn the body part under it shrinks by its blend shape so it does not show
/// through.
/// </summary>
public class Equipar : MonoBehaviour
{
    public bool estaEquipada;
    /// <summary>
    /// The being the piece is assigned to while it is in reach.
    /// </summary>
    public EsserViuController evc;
    /// <summary>
    /// The body mesh the piece is fitted on.
    /// </summary>
    public SkinnedMeshRenderer targetMeshRenderer;

    SkinnedMeshRenderer malla;
    Transform[] ossosPropis;
    Transform arrelPropia;

    void Awake()
    {
        malla = GetComponent<SkinnedMeshRenderer>();
        ossosPropis = malla.bones;
        arrelPropia = malla.rootBone;
    }

    /// <summary>
    /// Binds the mesh to the bones of the target body mesh.
    /// </summary>
    public void EquiparDesti()
    {
        malla.bones = targetMeshRenderer.bones;
        malla.rootBone = targetMeshRenderer.rootBone;
    }

    public void Vestir()
    {
        EquiparDesti();
        malla.enabled = true;
    }

    /// <summary>
    /// The mesh goes back to its own bones.
    /// </summary>
    public void Despullar()
    {
        malla.bones = ossosPropis;
        malla.rootBone = arrelPropia;
    }

    public void GuardarInventari(bool guardar)
    {
        malla.enabled = !guardar;
    }

    /// <summary>
    /// The body part under the piece shrinks: its first blend shape goes to 100.
    /// </summary>
    public void ReduirBlendMesh()
    {
        targetMeshRenderer.SetBlendShapeWeight(0, 100f);
    }

    /// <summary>
    /// The body part under the piece takes its full size back.
    /// </summary>
    public void AugmentarBlendMesh()
    {
        targetMeshRenderer.SetBlendShapeWeight(0, 0f);
    }
}
