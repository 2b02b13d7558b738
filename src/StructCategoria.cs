/*
 * Base class for components that generate an item's attributes from the class held by its
 * CategoriaObjecte. InicialitzaBase must run first: it gets AtMaterialItems, CategoriaObjecte and
 * the Rigidbody from this GameObject and asks the category for its parameters.
 * EstablirAtributsSegonsCategoria then passes values randomised around fixed centres for each
 * class to GenerarItemsAtributs, and sets the body's mass from the resulting weight.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StructCategoria: MonoBehaviour
{
    protected CategoriaObjecte categoriaObjecte;
    public AtMaterialItems atributsCategoria;
    protected AtMaterialItems atributsItem;

    protected Rigidbody rb;//per a configurar-ne el pes

    public void InicialitzaBase()
    {
        atributsCategoria = GetComponent<AtMaterialItems>();
        categoriaObjecte = GetComponent<CategoriaObjecte>();
        rb = GetComponent<Rigidbody>();
        categoriaObjecte.ObtenirParametres();

        // Both fields now refer to the same component, so a change made through one is seen
        // through the other.
        atributsItem = atributsCategoria;
    }

    /// <summary>
    /// The margin is a percentage. With margeValors 10 and marge 1000, the bounds are 1000*90/100 =
    /// 900 and 1000*110/100 = 1100. The int overload excludes the upper bound, so results run from
    /// 900 to 1099.
    /// </summary>
    protected int generaPercRandom(int marge)
    {
        return Random.Range(marge * (100 - categoriaObjecte.margeValors) / 100, marge * (100 + categoriaObjecte.margeValors) / 100);
    }

    /// <summary>
    /// The margin is in absolute units. With margeValors 3 and marge 10, the bounds are 7 and 13,
    /// so results run from 7 to 12.
    /// </summary>
    protected int generaRandom(int marge)
    {
        return Random.Range(marge - categoriaObjecte.margeValors, marge + categoriaObjecte.margeValors);
    }

    protected void EstablirAtributsSegonsCategoria()
    {
        // Only these five classes generate attributes. Any other value skips generation, but the
        // mass is still set below.
        switch (categoriaObjecte.classeObjecte)
        {
            case TipusCategoriaObjecte.Pobre:
                atributsItem.GenerarItemsAtributs(generaRandom(10), generaRandom(5), generaRandom(5), generaRandom(10000), generaRandom(6), generaRandom(10),-1);
                break;
            case TipusCategoriaObjecte.Obrer:
                atributsItem.GenerarItemsAtributs(generaRandom(30), generaRandom(10), generaRandom(18), generaRandom(18000), generaRandom(10), generaRandom(15), -1);
                break;
            case TipusCategoriaObjecte.Militar:
                atributsItem.GenerarItemsAtributs(generaRandom(50), generaRandom(20), generaRandom(30), generaRandom(25000), generaRandom(17), generaRandom(30), -1);
                break;
            case TipusCategoriaObjecte.Noble:
                atributsItem.GenerarItemsAtributs(generaRandom(70), generaRandom(25), generaRandom(40), generaRandom(38000), generaRandom(23), generaRandom(40), -1);
                break;
            case TipusCategoriaObjecte.Reial:
                atributsItem.GenerarItemsAtributs(generaRandom(90), generaRandom(30), generaRandom(50), generaRandom(50000), generaRandom(32), generaRandom(60), -1);
                break;
        }

        //Configurant el pes de l'objecte
        rb.mass = atributsItem.atData.atrPes.valorFinal;
    }
}
