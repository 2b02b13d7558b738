using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class of an item (Pobre to Reial): the margin its rolled values may stray by, the colour of
/// its outline, and whether it is for sale and at what price in floodies.
/// </summary>
public class CategoriaObjecte : MonoBehaviour
{
    public TipusCategoriaObjecte classeObjecte;
    public bool enVenta;
    public float FloodiesCost;
    public int margeValors;

    private ObjecteSeleccionable seleccionable;

    /// <summary>
    /// Per class: the margin of the rolled values and the outline colour.
    /// </summary>
    private static readonly Dictionary<TipusCategoriaObjecte, (int marge, Color color)> taulaClasses = new Dictionary<TipusCategoriaObjecte, (int, Color)>
    {
        { TipusCategoriaObjecte.Pobre, (2, Color.grey) },
        { TipusCategoriaObjecte.Obrer, (3, Color.green) },
        { TipusCategoriaObjecte.Militar, (4, Color.blue) },
        { TipusCategoriaObjecte.Noble, (5, Color.magenta) },
        { TipusCategoriaObjecte.Reial, (6, new Color(1f, 0.75f, 0f, 1f)) }
    };

    /// <summary>
    /// The item's outline materials are made first, then take the colour of its class.
    /// </summary>
    void Awake()
    {
        seleccionable = GetComponent<ObjecteSeleccionable>();
        if (seleccionable != null)
        {
            seleccionable.LlegeixComponentsInicials();
        }
        ObtenirParametres();
    }

    /// <summary>
    /// Reads the margin of the current class from the table and paints the outline in its colour,
    /// so a class changed after waking (a shop's roll) takes effect.
    /// </summary>
    public void ObtenirParametres()
    {
        margeValors = taulaClasses[classeObjecte].marge;
        if (seleccionable != null)
        {
            seleccionable.InicialitzarFills();
        }
    }

    public Color GetColorClasse()
    {
        return taulaClasses[classeObjecte].color;
    }

    /// <summary>
    /// The longest combo of the weapon's fighting style.
    /// </summary>
    public int MaxCombo()
    {
        return GetComponent<EstilLluitaController>().CaracteristiquesCombat().maxCombo;
    }
}
