/*
 * Generates an armour piece's attributes in Start. It runs the base setup and the class-based
 * random values, then applies the armour changes and ClonarAtributs. The armour step swaps the
 * generated strength and resistance values, multiplies the original durability by 100, and adds
 * weight according to the Armadura's inventory position.
 */
using UnityEngine;
using UnityEngine.UI;

public class StructCategoriaArmadura : StructCategoria
{
    private Armadura armadura;

    private void Start()
    {
        Inicialitza();
    }

    public void Inicialitza()
    {
        InicialitzaBase();
        InicialitzaComponentArmadura();
    }

    private void InicialitzaComponentArmadura()
    {
        armadura = GetComponent<Armadura>();

        EstablirAtributsSegonsCategoria();
        AfegirAtributsSegonsArmadura();
        atributsItem.ClonarAtributs(atributsCategoria);
    }

    public void AfegirAtributsSegonsArmadura()
    {
        // Resistance is held in a temporary so the two values can be swapped. For example,
        // strength 30 and resistance 18 become strength 18 and resistance 30.
        int canviForçaResistencia = atributsItem.atData.atrResistencia.valorAtr;

        atributsItem.atData.atrResistencia.valorAtr = atributsItem.atData.atrForça.valorAtr;
        atributsItem.atData.atrForça.valorAtr = canviForçaResistencia;        

        // For example, an original durability of 50 becomes 5000.
        int canviDurabilitat = atributsItem.atData.atrDurabilitatOriginal.valorAtr * 100;

        atributsItem.atData.atrDurabilitatOriginal.valorAtr = canviDurabilitat;

        // Positions not listed here leave the weight unchanged. TroncSuperior gets the largest
        // addition, 8.
        switch(armadura.posArmaduraInventari)
        {
            case PosicioArmaduraInventari.Cap:
                atributsItem.atData.atrPes.valorAtr += 2;
                break;
            case PosicioArmaduraInventari.Braç:
                atributsItem.atData.atrPes.valorAtr += 3;
                break;
            case PosicioArmaduraInventari.Cama:
                atributsItem.atData.atrPes.valorAtr += 5;
                break;
            case PosicioArmaduraInventari.TroncInferior:
                atributsItem.atData.atrPes.valorAtr += 1;
                break;
            case PosicioArmaduraInventari.TroncSuperior:
                atributsItem.atData.atrPes.valorAtr += 8;
                break;
        }

        // The mass set with the class values is set again with the armour's weight.
        rb.mass = atributsItem.atData.atrPes.valor;

        
    }
}
