using UnityEngine;

/// <summary>
/// Paints a piece's own renderer in the class colour of its item: the skinned renderer when
/// skinnedMaterial is set, the plain mesh renderer otherwise.
/// </summary>
public class ChangeColorArmadura : MonoBehaviour
{
    public bool skinnedMaterial;

    void Start()
    {
        CategoriaObjecte categoria = GetComponentInParent<CategoriaObjecte>();
        Renderer ren = skinnedMaterial ? (Renderer)GetComponent<SkinnedMeshRenderer>() : GetComponent<MeshRenderer>();
        if (categoria == null || ren == null)
        {
            return;
        }
        foreach (Material mat in ren.sharedMaterials)
        {
            mat.SetColor("_ColorObject", categoria.GetColorClasse());
        }
    }
}
