using System;
[Serializable]
public struct MaterialAtribut
{
    public string nomMaterial;
    /// <summary>
    /// Improvement percentage applied when this material is used.
    /// </summary>
    public float percMillora; //El percentatge de millora quan es fa servir aquest material
}
