using UnityEngine;

/// <summary>
/// Base for items whose attributes level up. The category sets the experience per level and,
/// through atributEspecific, the highest value an attribute can reach.
/// </summary>
[RequireComponent(typeof(CategoriaObjecte))]
[RequireComponent(typeof(AtMaterialItems))]
public abstract class AtributController : MonoBehaviour
{
    protected CategoriaObjecte categoria;
    protected AtMaterialItems atributs;
    protected TipusObjecte tObjecte;
    protected int catLevel;

    // Awake per comprovar el nivell de l'objecte
    public virtual void Awake()
    {
        // Subclasses that replace Awake must still run InicialitzaAtributControllerPare.
        InicialitzaAtributControllerPare();
    }

    public void InicialitzaAtributControllerPare()
    {
        // Agafem  l'atribut categoria de l'objecte donat
        categoria = GetComponent<CategoriaObjecte>();
        // Agafem l'atribut material de l'objecte donat
        atributs = GetComponent<AtMaterialItems>();

        // Order matters: catLevel must be set before it is copied into the attributes.
        DefinirCategoriaLevel();
        AssignarCategoriaLevelAtributs();
    }

    /// <summary>
    /// DefinirCategoriaLevel(): Definim un nivell fixe, depenent de la categoria de l'objecte. Serveix per saber quina diferència 
    /// entre els objectes que tenen diferents categories. 
    /// </summary>
    protected void DefinirCategoriaLevel()
    {
        // E.g. Pobre caps attributes at 20 and Reial at 99. Unknown categories fall back to 20.
        switch (categoria.classeObjecte)
        {
            case TipusCategoriaObjecte.Pobre:
                catLevel = 20;
                break;
            case TipusCategoriaObjecte.Obrer:
                catLevel = 40;
                break;
            case TipusCategoriaObjecte.Militar:
                catLevel = 60;
                break;
            case TipusCategoriaObjecte.Noble:
                catLevel = 80;
                break;
            case TipusCategoriaObjecte.Reial:
                catLevel = 99;
                break;
            default:
                catLevel = 20;
                break;
        }
    }

    public TipusObjecte GetTipusObjecte()
    {
        return tObjecte;
    }

    /// <summary>
    /// AssignarCategoriaLevelAtributs(): Funció que assigna el nivell que ha de tenir el objecte, per saber què és necessari per cambiar l'objecte
    /// a un nivell superior.
    /// </summary>
    protected void AssignarCategoriaLevelAtributs()
    {
        // Needs atData already created by AtMaterialItems. Impacte, textil and current durability
        // keep their own threshold.
        atributs.atData.atrForça.expNecessaria = catLevel;
        atributs.atData.atrResistencia.expNecessaria = catLevel;
        atributs.atData.atrDurabilitatOriginal.expNecessaria = catLevel;
        atributs.atData.atrPes.expNecessaria = catLevel;
        atributs.atData.atrQualitat.expNecessaria = catLevel;
    }

    /// <summary>
    /// PujarNivell():Funció que s'activa quan tenim un valor independent d'objecte als attributs d'aquest, te un return int
    /// que retorna el nivell assignat d'aquell atribut.
    /// </summary>
    public int PujarNivell(TipusAtributsItem atr, int nivell)
    {
        // Returns the levels gained since the last read and resets that count. Types without a
        // case level Força. The class thresholds are set again first, since regenerating the stats
        // (StructCategoria* in Start) replaces the attributes that held them.
        InicialitzaAtributControllerPare();
        int _nivellsNous;
        switch (atr)
        {
            case TipusAtributsItem.Força:
                atributs.atData.atrForça.RefinarAtribut(nivell);
                _nivellsNous = atributs.atData.atrForça.GetNivellsNous();
                break;
            case TipusAtributsItem.Resistencia:
                atributs.atData.atrResistencia.RefinarAtribut(nivell);
                _nivellsNous = atributs.atData.atrResistencia.GetNivellsNous();
                break;
            case TipusAtributsItem.Durabilitat:
                atributs.atData.atrDurabilitatOriginal.RefinarAtribut(nivell);
                _nivellsNous = atributs.atData.atrDurabilitatOriginal.GetNivellsNous();
                break;
            case TipusAtributsItem.Pes:
                atributs.atData.atrPes.RefinarAtribut(nivell);
                _nivellsNous = atributs.atData.atrPes.GetNivellsNous();
                break;
            case TipusAtributsItem.Qualitat:
                atributs.atData.atrQualitat.RefinarAtribut(nivell);
                _nivellsNous = atributs.atData.atrQualitat.GetNivellsNous();
                break;
            default:
                atributs.atData.atrForça.RefinarAtribut(nivell);
                _nivellsNous = atributs.atData.atrForça.GetNivellsNous();
                break;
        }
        return _nivellsNous;
    }
}
