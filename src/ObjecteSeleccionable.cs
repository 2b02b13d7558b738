/*
 * Colours an object's child renderers and turns an outline on or off on their materials. The
 * esSkin flag picks skinned or plain mesh renderers. LlegeixComponentsInicials must run first: it
 * gathers the renderers, the CategoriaObjecte and the child OutlineMaterial and
 * ChangeColorArmadura components, and has each OutlineMaterial swap in its outline materials.
 * InicialitzarFills then writes the category colour and a fixed _Potencia to those materials and
 * sets the outline to 0 through ActivarOutline.
 */
using UnityEngine;

/// <summary>
/// Unity adds a CategoriaObjecte to this GameObject whenever this component is added.
/// </summary>
[RequireComponent(typeof(CategoriaObjecte))]
public class ObjecteSeleccionable : MonoBehaviour
{
    private CategoriaObjecte catObj;
    private MeshRenderer[] rendersMesh;
    private SkinnedMeshRenderer[] skinMesh;
    private OutlineMaterial[] om;
    private ChangeColorArmadura[] cc;

    /// <summary>
    /// Only one of skinMesh and rendersMesh is assigned, depending on this flag, so changing esSkin
    /// after LlegeixComponentsInicials points the loops at an array that is still null.
    /// </summary>
    public bool esSkin;
    public bool activarOutline; 
    public void LlegeixComponentsInicials()
    {
        if(esSkin)
        {
            skinMesh = GetComponentsInChildren<SkinnedMeshRenderer>();
        } else
        {
            rendersMesh = GetComponentsInChildren<MeshRenderer>();
        }

        catObj = GetComponentInParent<CategoriaObjecte>();
        // Each OutlineMaterial learns the renderer kind before DefinirMaterials replaces its
        // materials, so the colour writes in InicialitzarFills land on the new copies.
        om = GetComponentsInChildren<OutlineMaterial>();
        for(int i = 0; i < om.Length; i++)
        {
            om[i].isSkin = esSkin;
            om[i].DefinirMaterials();
        }
        cc = GetComponentsInChildren<ChangeColorArmadura>();
        for(int i = 0; i < cc.Length; i++)
        {
            cc[i].skinnedMaterial = esSkin;
        }
    }
    public void InicialitzarFills()
    {
        if(esSkin)
        {
            for (int i = 0; i < skinMesh.Length; i++)
            {
                for (int j = 0; j < skinMesh[i].sharedMaterials.Length; j++)
                {
                    // These writes go to the shared Material objects, so any other renderer using
                    // the same material changes as well.
                    skinMesh[i].sharedMaterials[j].SetColor("_ColorObject", catObj.GetColorClasse());
                    skinMesh[i].sharedMaterials[j].SetFloat("_Potencia", 0.8f);
                }
            }
        } else
        {
            for (int i = 0; i < rendersMesh.Length; i++)
            {
                for (int j = 0; j < rendersMesh[i].sharedMaterials.Length; j++)
                {
                    rendersMesh[i].sharedMaterials[j].SetColor("_ColorObject", catObj.GetColorClasse());
                    rendersMesh[i].sharedMaterials[j].SetFloat("_Potencia", 0.8f);
                }
            }
        }   
        // Passes 0 so every material starts with _ActivarOutline at 0.
        ActivarOutline(0);
    }

    /// <summary>
    /// Writes the int as is to _ActivarOutline on each material of each gathered renderer.
    /// LlegeixComponentsInicials must have filled the arrays first.
    /// </summary>
    public void ActivarOutline(int activar)
    {
        if(esSkin)
        {
            for (int i = 0; i < skinMesh.Length; i++)
            {
                
                for (int j = 0; j < skinMesh[i].sharedMaterials.Length; j++)
                {
                    skinMesh[i].sharedMaterials[j].SetInt("_ActivarOutline", activar);
                }
            }
        } else
        {
            for (int i = 0; i < rendersMesh.Length; i++)
            {
                
                for (int j = 0; j < rendersMesh[i].sharedMaterials.Length; j++)
                {
                    rendersMesh[i].sharedMaterials[j].SetInt("_ActivarOutline", activar);
                }
            }
        }
    }

}
