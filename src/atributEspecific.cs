/*
 * Holds one item attribute: a base value, an optional material bonus, and experience that raises
 * the value. valor is recomputed from the material percentage on each read, while valorFinal is
 * fixed at construction. RefinarAtribut adds experience, each full threshold spent may raise the
 * value by one, and GetNivellsNous reports those gains once.
 */
using UnityEngine;
[System.Serializable]
public class atributEspecific
{
    public int id;
    public int valorAtr;
    public int expAcumulada;
    public int expNecessaria;
    public MaterialAtribut mat;
    private int nousNivells = 0;
    /// <summary>
    /// Computed once in the constructor; later changes to valorAtr show in valor but not here.
    /// </summary>
    public readonly int valorFinal;
    public atributEspecific(int val)
    {
        valorAtr = val;
        mat.nomMaterial = "";
        mat.percMillora = -1;
        valorFinal = AplicarMillora();
    }
    /// <summary>
    /// Copies only the id, base value and material; accumulated experience, the threshold and
    /// pending levels start at zero.
    /// </summary>
    public atributEspecific(atributEspecific _at)
    {
        id = _at.id;
        valorAtr = _at.valorAtr;
        mat.nomMaterial = _at.mat.nomMaterial;
        mat.percMillora = _at.mat.percMillora;
        valorFinal = AplicarMillora();
    }

    /// <summary>
    /// Si no hi ha mat al atribut envia tota bala, sinó triga a sobreescriure la clase de atribut al base, generalment es triga a fer el skill i anirian "unint"
    /// </summary>
    private int AplicarMillora()
    {
        // A percentage of -1 means no material, so the base value is returned unchanged.
        if (mat.percMillora == -1)
            return valorAtr;
        else
            return Mathf.RoundToInt(valorAtr * (1 + mat.percMillora / 100));
    }
    public int valor
    {
        get
        {
            return AplicarMillora();
        }
    }
    public int ExperienciaNecessaria
    {
        get { return expNecessaria; }
        set { expNecessaria = value; }
    }
    public int ExperienciaActual()
    {
        return expAcumulada;
    }

    public void RefinarAtribut(int nivell)
    {
        expAcumulada += nivell;
        SumarExperiencia();
    }

    private void SumarExperiencia()
    {
        // Each full threshold is spent: with threshold 20 and 45 experience, two are spent and 5
        // is left. A zero threshold skips the loop.
        if (expNecessaria > 0 && expAcumulada >= expNecessaria)
            while (expAcumulada >= expNecessaria)
            {
                expAcumulada -= expNecessaria;
                // The value rises only while it is below the threshold, so it stops growing there
                // while experience is still spent.
                if (valorAtr < expNecessaria)
                {
                    valorAtr++;
                    nousNivells++;
                }
            }
    }

    /// <summary>
    /// Read-and-reset: a second call with no new levels returns 0.
    /// </summary>
    public int GetNivellsNous()
    {
        int nl = nousNivells;
        nousNivells = 0;
        return nl;
    }
}
