/*
 * Serializable pair of a GameObject and two view flags, mediepolysView and floodiesView.
 */
using UnityEngine;
[System.Serializable]
public struct DimensioObjecte
{
    public GameObject obj;
    public bool mediepolysView, floodiesView;
}
