using System;
using UnityEngine;


/// <summary>
///
/// AtMaterialItems.cs
/// 
/// Aquest script estarà als objectes que poden tenir material, aquest funcionarà com a 
/// abstract del MaterialObjectes al ser una funció que nomès agafarà els valor i ho aplicarà
/// a les variables del objecte que es vol.
/// </summary>
[System.Serializable]
public class AtMaterialItems : MonoBehaviour
{
    /// <summary>
    /// Static, so one count is shared by every item for the session.
    /// </summary>
    public static int idItem = 0;

    [SerializeField] public AtributsItemsData atData;

    #region AtributsItems

    /// <summary>
    /// lQuan un objecte neixi generarà els seus propis atributs per defecte
    /// </summary>
    private void Awake()
    {
        NewAttributeMaterialItems();
    }

    /// <summary>
    /// NewAttributeMaterialItems():
    /// Generem la classe AtributsItemsData que agrupará tots els atributs del crafteig d'un item:
    ///
    /// Durabilitat,
    /// Resistencia,
    /// Impacte Atac,
    /// Amplitud Textil,
    /// </summary>
    public void NewAttributeMaterialItems()
    {
        idItem++;
        atData = new AtributsItemsData();
        // With quality 0 the derived durability is 0, so ItemDestruit reports true until real
        // values are generated.
        GenerarItemsAtributs(0, 0, 0, 0, 0, 0, -1);
    }

    /// <summary>
    /// // Estructura de la funció del MaterialObjectesController
    /// GenerarItemsAtributs(): Crearem els atributs d'un objecte: 
    /// generarem els valors de la qualitat, la força, l'impacte, 
    /// la resistencia, la durabilitat, el pes i el textil de l'item.
    /// </summary>
    public void GenerarItemsAtributs(int _força, int _impacte, int _resistencia, int _durabilitatOriginal, int _pes, int _qualitat, int _textil)
    {
        // Quality must exist before DefinirDurabilitat, which reads it.
        atData.atrQualitat = new atributEspecific(_qualitat);
        atData.atrForça = new atributEspecific(_força);
        atData.atrImpacte = new atributEspecific(_impacte);
        atData.atrResistencia = new atributEspecific(_resistencia);
        DefinirDurabilitat(_durabilitatOriginal);
        atData.atrTextil = new atributEspecific(_textil);
        atData.atrPes = new atributEspecific(_pes);
    }

    /// <summary>
    /// 	ItemDestruit():
    /// 	Funció que comporova si l'arma esta trencada o no, comprova la seva durabilitat per saber si es pot 
    /// reutilitzar o no
    /// </summary>
    public bool ItemDestruit()
    {

        // Zero or below counts as destroyed. This reads the raw value, without any material bonus.
        if (atData.atrDurabilitat.valorAtr > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 	GENERARDURABILITAT(): Donat un estat concret la durabilitat d'una arma segons el seu valor de qualitat.
    /// </summary>
    public void DefinirDurabilitat(int dur)
    {
        atData.atrDurabilitatOriginal = new atributEspecific(dur);
        // Durability is scaled by quality percent, e.g. 200 × 75/100 = 150.
        atData.atrDurabilitatOriginal.valorAtr = Mathf.RoundToInt(atData.atrDurabilitatOriginal.valor * (atData.atrQualitat.valor / 100f));
        // Current durability is a separate copy, so wear does not change the original.
        atData.atrDurabilitat = new atributEspecific(atData.atrDurabilitatOriginal);
    }
    
    public int DurabilitatOriginal
    {
        get
        {
            
            return atData.atrDurabilitatOriginal.valor;
        }
    }

    /// <summary>  
    ///
    /// 	GrauDestruccio(): Retorna el percentatge de durabilitat que te l'objecte 
    /// </summary>
    public float GrauDestruccio
    {
        get
        {
            // E.g. 30 left of 120 gives 1 − 0.25 = 0.75. With an original of 0 the float division
            // yields NaN or infinity instead of throwing.
            return (1 - ((float)atData.atrDurabilitat.valor / atData.atrDurabilitatOriginal.valor));
        }
    }

    #endregion

    #region AtributsRetornen
    public int resistencia
    {
        get
        {
            int _resistencia;
            // Destroyed items still report 1, not 0.
            if (ItemDestruit()){
                _resistencia = 1;
            }else{
                // Scaled by quality percent, e.g. 50 at quality 80 gives 40.
                _resistencia = Mathf.RoundToInt(atData.atrResistencia.valor * (atData.atrQualitat.valor / 100f));
            }
            return _resistencia;
        }
    }
    
    public int força
    {
        get
        {
            int _força;
            if (ItemDestruit()){
                _força = 1;
            }else{
               // Scaled by quality percent, e.g. 50 at quality 80 gives 40.
               _força = Mathf.RoundToInt(atData.atrForça.valor * (atData.atrQualitat.valor / 100f));
            }
            return _força;
        }
    }

    public int impacte
    {
        get { return atData.atrImpacte.valor; }
    }
    
    public int textil
    {
        get { return atData.atrTextil.valor; }
    }
    
    public int pes
    {
        get { return atData.atrPes.valor; }
    }
    
    public int qualitat
    {
        get { return atData.atrQualitat.valor; }
    }
    #endregion

    /// <summary>
    /// 	durabilitat(): Retorna la durabilitat de l'objecte amb el seu desgast actual, 
    /// 	la pot rebre i modificar. (és per comprovacions)
    /// </summary>
    public int durabilitat
    {
        get { return atData.atrDurabilitat.valor; }
        // The setter writes the raw value; the getter returns it with any material bonus applied.
        set { atData.atrDurabilitat.valorAtr = value; }
    }

    
    
    /// <summary>
    ///	 ClonarAtributs():
    /// 	Clona una nova instancia amb els mateixos atributs de l'atribut actual
    /// </summary>
    public void ClonarAtributs(AtMaterialItems clon)
    {
        clon.atData.atrQualitat = new atributEspecific(atData.atrQualitat);
        clon.atData.atrForça = new atributEspecific(atData.atrForça);
        clon.atData.atrImpacte = new atributEspecific(atData.atrImpacte);
        clon.atData.atrResistencia = new atributEspecific(atData.atrResistencia);
        // The original durability is already scaled by quality, so it is copied as it is and the
        // clone starts unworn. clon.atData must already exist.
        clon.atData.atrDurabilitatOriginal = new atributEspecific(atData.atrDurabilitatOriginal);
        clon.atData.atrDurabilitat = new atributEspecific(atData.atrDurabilitatOriginal);
        clon.atData.atrTextil = new atributEspecific(atData.atrTextil);
        clon.atData.atrPes = new atributEspecific(atData.atrPes);
    }
    
    public void RestaurarAtributs(AtMaterialItems restaurar)
    {
        atData.atrQualitat = new atributEspecific(restaurar.atData.atrQualitat);
        atData.atrForça = new atributEspecific(restaurar.atData.atrForça);
        atData.atrImpacte = new atributEspecific(restaurar.atData.atrImpacte);
        atData.atrResistencia = new atributEspecific(restaurar.atData.atrResistencia);
        // The original durability is already scaled by quality, so it is copied as it is and
        // current wear is reset.
        atData.atrDurabilitatOriginal = new atributEspecific(restaurar.atData.atrDurabilitatOriginal);
        atData.atrDurabilitat = new atributEspecific(restaurar.atData.atrDurabilitatOriginal);
        atData.atrTextil = new atributEspecific(restaurar.atData.atrTextil);
        atData.atrPes = new atributEspecific(restaurar.atData.atrPes);
    }
}
