/*
 * Groups the PartVestimenta children of one garment, found in Awake, with the garment's
 * AtMaterialItems. DetectaVestimentaUbicacio fills vestTrobat with the parts that cover a
 * location, and callers read it right after through GetVestimentaTrobat. SkinnedMeshEquipar points
 * each part's Equipar at a target SkinnedMeshRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AtMaterialItems))]
public class Vestimenta : MonoBehaviour
{
    private PartVestimenta[] partsVestimenta;

    /// <summary>
    /// Reused by every query. GetVestimentaTrobat hands out this same list, so a later query
    /// changes what earlier callers hold.
    /// </summary>
    private List<PartVestimenta> vestTrobat = new List<PartVestimenta>();
    /// <summary>
    /// VestimentaController stores the garment under this key, so it holds only one garment for
    /// each value.
    /// </summary>
    public TipusArmadura ubicacioGenerica;
    private AtMaterialItems atrVestimenta;

    public bool vestimentaEquipada;

    private void Awake()
    {
        partsVestimenta = GetComponentsInChildren<PartVestimenta>();
        atrVestimenta = GetComponent<AtMaterialItems>();
    }

    public int GetNumPartsVestimenta()
    {
        return partsVestimenta.Length;
    }

    /// <summary>
    /// Fills vestTrobat with the parts at the given location only; earlier matches are cleared.
    /// </summary>
    public void DetectaVestimentaUbicacio(TipusArmadura ubic)
    {
        vestTrobat.Clear();
        int trobat = 0;
        for (int i = 0; i < partsVestimenta.Length; i++)
        {
            if(partsVestimenta[i].ContePartEspecifica(ubic))
            {
                vestTrobat.Add(partsVestimenta[i]);
                trobat++;
            }
        }

    }

    public List<PartVestimenta> GetVestimentaTrobat()
    {
        return vestTrobat;
    }

    public PartVestimenta[] GetPartsPerVestir()
    {
        return partsVestimenta;
    }

    public AtMaterialItems GetAtributsVestimenta()
    {
        return atrVestimenta;
    }

    /// <summary>
    /// Serveix per a establir els skinnedMesh d'una vestimenta a l'esquelet d'El Meche.
    /// </summary>
    /// <param name="target"></param>
    public void SkinnedMeshEquipar(SkinnedMeshRenderer target)
    {
        // Only sets the target on each Equipar; the shown code binds nothing else here.
        foreach(PartVestimenta pv in partsVestimenta)
        {
            pv.GetPartPerEquipar().targetMeshRenderer = target;
        }

    }

}
