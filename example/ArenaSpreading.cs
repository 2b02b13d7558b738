/*
 * Builds one structure while it is switched off. The root carries the fuel and the spreading
 * controller with its attributes, and a single child piece on the Element layer carries the
 * collider, Rigidbody and SpreadingElement. Switching the root on wakes them together.
 */
using UnityEngine;

/// <summary>
/// Structures an element spreads through: each a SpreadingController with its fuel and one piece
/// that burns, on the element layer.
/// </summary>
public static partial class Arena
{
    public static readonly int Element = LayerMask.NameToLayer("Element");

    public static SpreadingController Structure(string name, Vector3 at, bool burning, ObjectAttributes objecte,
        MaterialElementAttributes material, SpreadElementAttributes foc, FuelElement oli = null)
    {
        var root = Inactive(name);
        root.transform.position = at;
        root.AddComponent<FuelController>().oil = oli;
        var controller = root.AddComponent<SpreadingController>();
        controller.objAttr = objecte;
        controller.matAttr = material;
        controller.startReacting = burning;
        var piece = Child(name + "Tros", root);
        piece.layer = Element;
        piece.AddComponent<BoxCollider>();
        piece.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        piece.AddComponent<Rigidbody>();
        var element = piece.AddComponent<SpreadingElement>();
        element.fire = foc;
        // This is the mask of the Element layer, the same layer the piece itself was put on.
        element.elementLayer = 1 << Element;
        root.SetActive(true);
        return controller;
    }
}
