using UnityEngine;

[System.Serializable]
public struct AtrObjectStruct
{

    /// <summary>
    /// The inspector slider limits this to 0–100; values set from code are not clamped.
    /// </summary>
    [Range(0, 100)] public float resistance;

    [Tooltip("The speed on which the element affects the objects")]
    [Range(0, 100)] public float volatility;

    [Tooltip("How the element impacts badly to the object ")]
    public float vulnerability;

    [Tooltip("how much time the elment affects this material")]
    public float elementMaterialLast; //aquesta variable es per sumarli temps a la variable element material del objecte

    [Tooltip("The time it takes to expand")]
    public float timeExpand; 

}
