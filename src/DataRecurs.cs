/*
 * Stores a resource's data in public fields: nomRecurs, idRecurs, tArticle, atMaterialItem,
 * tipusMaterial, uPreu, prestigi, uTemps and tempsCria. Each constructor fills a different subset
 * of these fields.
 */
using UnityEngine;

//Classe que ens serveix per a guardar la informació dels recursos dels objectes col·locats per totes les partides.
public class DataRecurs : MonoBehaviour
{
    public string nomRecurs;
    public float idRecurs;

    public EnumArticle tArticle;
    public AtMaterialItems atMaterialItem;

    public EnumMaterial tipusMaterial;
    public float uPreu;
    public int prestigi;
    public int uTemps;
    public int tempsCria;

    public DataRecurs()
    {

    }

    /// <summary>
    /// Sets only nomRecurs, idRecurs and atMaterialItem, so every other field keeps its default
    /// value.
    /// </summary>
    public DataRecurs(string pNomRecurs, float pIdRecurs, float pQuantitat, AtMaterialItems pAtMaterial)
    {
        nomRecurs = pNomRecurs;
        idRecurs = pIdRecurs;
        atMaterialItem = pAtMaterial;
    }

    /// <summary>
    /// Stores the name, id, attributes and both enum types, and sets uPreu, prestigi, uTemps and
    /// tempsCria to zero.
    /// </summary>
    public DataRecurs(string pNomRecurs, float pIdRecurs, AtMaterialItems pAtMaterial, EnumMaterial tMat, EnumArticle pTipusArticle, GameObject pRecurs, Vector3 pPosicio)
    {
        nomRecurs = pNomRecurs;
        idRecurs = pIdRecurs;
        atMaterialItem = pAtMaterial;
        tipusMaterial = tMat;
        tArticle = pTipusArticle;
        uPreu = 0;
        prestigi = 0;
        uTemps = 0;
        tempsCria = 0;
    }

    /// <summary>
    /// Does the same as the constructor above, but without the GameObject and position arguments.
    /// </summary>
    public DataRecurs(string pNomRecurs, float pIdRecurs, AtMaterialItems pAtMaterial, EnumMaterial tMat, EnumArticle pTipusArticle)
    {
        nomRecurs = pNomRecurs;
        idRecurs = pIdRecurs;
        atMaterialItem = pAtMaterial;
        tipusMaterial = tMat;
        tArticle = pTipusArticle;
        uPreu = 0;
        prestigi = 0;
        uTemps = 0;
        tempsCria = 0;
    }

    /// <summary>
    /// Fills the fields from the arguments. It is the only constructor that gives uPreu, prestigi,
    /// uTemps and tempsCria values passed in by the caller.
    /// </summary>
    public DataRecurs(string pNomRecurs, float pIdRecurs, AtMaterialItems pAtMaterial, EnumMaterial tMat, EnumArticle pTArticle, bool pComestible, bool pConstruccio, float puPreu, int pPrestigi, int pUTemps, int pTempsCria)
    {
        nomRecurs = pNomRecurs;
        idRecurs = pIdRecurs;
        atMaterialItem = pAtMaterial;
        tipusMaterial = tMat;
        tArticle = pTArticle;
        uPreu = puPreu;
        prestigi = pPrestigi;
        uTemps = pUTemps;
        tempsCria = pTempsCria;
    }
}
