using UnityEngine;

/// <summary>The layers fists strike, and children kept inside prefabs.</summary>
public static partial class Arena
{
    /// <summary>The layer of a fighter's ragdoll bones, which fists, traps, fires and the exit react to.</summary>
    public const int Cos = 12;

    /// <summary>The layer of destructible props, the one fists break.</summary>
    public const int Destruibles = 13;

    /// <summary>A child inside a prefab, itself kept out of the scene.</summary>
    static GameObject PrefabChild(string name, GameObject prefab, Vector3 at = default)
    {
        var go = Driver.Prefab(name);
        go.transform.SetParent(prefab.transform, false);
        go.transform.localPosition = at;
        return go;
    }
}
