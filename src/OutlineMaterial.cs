/*
 * Replaces the materials of this GameObject's renderer with copies that use the OutlineMat shader.
 * Each copy keeps the original's properties and stores the original's colour in _ColorBase. isSkin
 * must be set before DefinirMaterials runs, because it picks a SkinnedMeshRenderer or a
 * MeshRenderer.
 */
using UnityEngine;

public class OutlineMaterial : MonoBehaviour
{

    public Shader OutlineMat;
    private MeshRenderer ren;
    private SkinnedMeshRenderer skin;

    public bool isSkin;

    public void DefinirMaterials()
    {
        if(isSkin)
        {
            skin = GetComponent<SkinnedMeshRenderer>();
            // The copies fill a new array in the same slot order as the originals.
            Material[] newMaterials = new Material[skin.sharedMaterials.Length];

            int i = 0;

            // Assign values to your material
            foreach (Material material in skin.sharedMaterials)
            {
                Material newMat = Instantiate(material);
                newMat.CopyPropertiesFromMaterial(material);
                // The properties are copied before the shader is swapped, so the copy keeps the
                // original's values under the new shader.
                newMat.shader = OutlineMat;
                newMat.SetColor("_ColorBase", material.color);

                newMaterials[i] = newMat;
                i++;
            }
            
            skin.sharedMaterials = newMaterials;
        } else
        {
            ren = GetComponent<MeshRenderer>();
            // Unity returns a copy of the material array here, so the slots are replaced in that
            // copy and then assigned back all at once.
            Material[] newMaterials = ren.sharedMaterials;

            // Every material slot of a MeshRenderer is replaced, as for a skinned one.
            for (int i = 0; i < newMaterials.Length; i++)
            {
                Material newMat = Instantiate(newMaterials[i]);
                newMat.CopyPropertiesFromMaterial(newMaterials[i]);
                newMat.shader = OutlineMat;

                newMat.SetColor("_ColorBase", newMaterials[i].color);

                newMaterials[i] = newMat;
            }
            ren.sharedMaterials = newMaterials;
        }



    }
}
