using UnityEngine;

/// <summary>
/// The tic of the floodies hourglass: the skinned mesh whose "Liquid" material FloodSandTime
/// drains and refills.
/// </summary>
[RequireComponent(typeof(SkinnedMeshRenderer))]
public class Tics : MonoBehaviour
{
}
