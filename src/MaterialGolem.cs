/*
 * Serializable pair of a Unity Material and an ElementGolem kind.
 */
using UnityEngine;
[System.Serializable]
public struct MaterialGolem
{
    public Material GolemMat;
    public ElementGolem tipus;
}
