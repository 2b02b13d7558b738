using UnityEngine;

public class CategoriaObjecte : MonoBehaviour
{
    public TipusCategoriaObjecte classeObjecte;
    public bool enVenta;
    public float FloodiesCost;
    public int margeValors;

    public Color GetColorClasse() { return Color.white; }
    public int MaxCombo() { return 0; }
    public void ObtenirParametres() { }
}
