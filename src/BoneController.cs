using UnityEngine;

/// <summary>
/// A bone of a being's body: the inventory slot whose armour covers it, so a hit on the bone wears
/// that armour first.
/// </summary>
public class BoneController : MonoBehaviour
{
    /// <summary>
    /// True while the bone follows the animation on its own; the ragdoll turns it off.
    /// </summary>
    public bool activateBone;
    public PosicioArmaduraInventari pai;
}
