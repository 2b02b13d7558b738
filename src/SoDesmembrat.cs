using UnityEngine;

/// <summary>
/// The sound of a severed limb: it plays when the cut piece appears.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoDesmembrat : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<AudioSource>().Play();
    }
}
