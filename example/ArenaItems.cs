using UnityEngine;

/// <summary>Items: weapons as their prefabs hold them.</summary>
public static partial class Arena
{
    /// <summary>
    /// A weapon of the given style and class on the Items layer, with its outline material; a prefab
    /// (not woken, for a shop) or a weapon lying in the scene.
    /// </summary>
    public static EquiparArma Weapon(string name, Vector3 at, EnumTipusEstilLluita estil = EnumTipusEstilLluita.EspasaEscut,
        TipusCategoriaObjecte classe = TipusCategoriaObjecte.Militar, bool prefab = false)
    {
        var go = prefab ? Driver.Prefab(name) : Inactive(name);
        go.transform.position = at;
        go.layer = Items;
        go.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 1f);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = Color.white };
        go.AddComponent<OutlineMaterial>().OutlineMat = Shader.Find("Shader Graphs/Outline");
        go.AddComponent<CategoriaObjecte>().classeObjecte = classe;
        go.AddComponent<EstilLluitaController>().estilLluita = estil;
        go.AddComponent<ImpacteArma>();
        var arma = go.AddComponent<EquiparArma>();
        go.AddComponent<AtributControllerArma>();
        go.AddComponent<ThrowWeapon>();
        if (!prefab) go.SetActive(true);
        return arma;
    }
}
