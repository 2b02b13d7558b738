/*
 * Generates a weapon's attributes in Start. It runs the base setup and the class-based random
 * values, then applies changes for the fighting style read from EstilLluitaController, and
 * finishes with ClonarAtributs. Each style adds fixed amounts to strength and weight, and a
 * percentage-randomised amount to the original durability, which is then copied to the current
 * durability.
 */
using UnityEngine;
using UnityEngine.UI;

public class StructCategoriaArma : StructCategoria
{
    private EstilLluitaController estilArma;

    private void Start()
    {
        Inicialitza();
    }

    public void Inicialitza()
    {
        // The base step must come first, because the weapon step uses categoriaObjecte,
        // atributsItem and rb, which it sets.
        InicialitzaBase();
        InicialitzaComponentArma();
    }

    private void InicialitzaComponentArma()
    {
        estilArma = GetComponent<EstilLluitaController>();

        // The style bonuses are added on top of the class values, so those values are generated
        // first.
        EstablirAtributsSegonsCategoria();
        AfegirAtributsSegonsArma();
        atributsItem.ClonarAtributs(atributsCategoria);
    }

    public void AfegirAtributsSegonsArma()
    {
        switch (estilArma.estilLluita)
        {
            case EnumTipusEstilLluita.ArmaPesada:
                atributsItem.atData.atrForça.valorAtr += 6;
                atributsItem.atData.atrPes.valorAtr += 10;
                // With margeValors 10, generaPercRandom(1000) adds between 900 and 1099 to the
                // durability.
                atributsItem.atData.atrDurabilitatOriginal.valorAtr += generaPercRandom(1000);
                break;
            case EnumTipusEstilLluita.EspasaEscut:
                atributsItem.atData.atrForça.valorAtr += 2;                
                atributsItem.atData.atrPes.valorAtr += 5;
                atributsItem.atData.atrDurabilitatOriginal.valorAtr += generaPercRandom(7000);
                break;
            case EnumTipusEstilLluita.Llança:
                atributsItem.atData.atrForça.valorAtr += 3;                
                // Lighter styles subtract weight, so the result can fall below the value generated
                // for the class.
                atributsItem.atData.atrPes.valorAtr -= 2;
                atributsItem.atData.atrDurabilitatOriginal.valorAtr += generaPercRandom(4000);
                break;
            case EnumTipusEstilLluita.Mandoble:
                atributsItem.atData.atrForça.valorAtr += 4;                
                atributsItem.atData.atrPes.valorAtr += 4;
                atributsItem.atData.atrDurabilitatOriginal.valorAtr += generaPercRandom(5000);
                break;
            case EnumTipusEstilLluita.Dagues:
                atributsItem.atData.atrForça.valorAtr += 4;                
                atributsItem.atData.atrPes.valorAtr -= 5;
                atributsItem.atData.atrDurabilitatOriginal.valorAtr += generaPercRandom(4000);
                break;
        }

        // Done after the style bonus, so current and original durability start out equal.
        atributsItem.atData.atrDurabilitat = atributsItem.atData.atrDurabilitatOriginal;
        // The mass set with the class values is set again with the weapon's weight.
        rb.mass = atributsItem.atData.atrPes.valor;
        Debug.Log("Afegint atributs a l'arma: " + gameObject.name);
    }
}
