using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene; objects are built inactive, as a scene file holds them, then switched on.</summary>
public abstract class SceneTest
{
    protected SceneTest() => Driver.Reset();

    protected static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>A child object, itself active, under a parent that is built inactive.</summary>
    protected static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    protected static void NoExceptions() => Assert.Empty(Driver.Exceptions);
}
