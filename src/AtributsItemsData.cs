/*
 * Groups an item's eight attribute records in one serializable object; current and original
 * durability are separate records, so wear can be measured against the starting value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AtributsItemsData
{
    public atributEspecific atrForça;
    public atributEspecific atrImpacte;
    public atributEspecific atrResistencia;
    public atributEspecific atrDurabilitat;
    public atributEspecific atrDurabilitatOriginal;
    public atributEspecific atrTextil;
    public atributEspecific atrPes;
    public atributEspecific atrQualitat;
}
