/*
 * Serializable entry pairing a nom string with an alçada float and a Color.
 */
using UnityEngine;
[System.Serializable]
public struct TipusTerreny
{
    public string nom;
    public float alçada;
    public Color color;

}
