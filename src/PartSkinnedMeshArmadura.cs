using UnityEngine;

/// <summary>
/// A part of a being's body that armour of its slot is fitted on: the skinned mesh of that part.
/// </summary>
public class PartSkinnedMeshArmadura : MonoBehaviour
{
    public TipusArmadura tArmadura;

    public SkinnedMeshRenderer GetSkinnedMeshPart()
    {
        return GetComponent<SkinnedMeshRenderer>();
    }
}
