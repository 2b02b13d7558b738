/*
 * Generates a plain object's attributes in Awake from its category alone, with no weapon or armour
 * step.
 */
using UnityEngine;
using UnityEngine.UI;

public class StructCategoriaObjecte : StructCategoria
{
    private void Awake()
    {
        InicialitzaBase();
        InicialitzaComponentObjecte();
    }

    public void InicialitzaComponentObjecte()
    {

        EstablirAtributsSegonsCategoria();
        atributsItem.ClonarAtributs(atributsCategoria);
    }
}
