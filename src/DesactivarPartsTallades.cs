/*
 * Serializable pair of a name string and a DesmembrarPart reference.
 */
using UnityEngine;
[System.Serializable]
public struct DesactivarPartsTallades
{
    public string name;
    public DesmembrarPart dp;
}
