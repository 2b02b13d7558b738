/*
 * Serializable list of six material kinds, from Fusta at 0 to Peix at 5.
 */
using System;

[Serializable]
public enum EnumMaterial {
    Fusta,Mineral,Termic,Carn,Agricultor,Peix
}
