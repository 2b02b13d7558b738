using UnityEngine;

/// <summary>
/// Plays an item's sounds (picking up, breaking) on the audio source beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoObjecte : MonoBehaviour
{
    public void PlaySo(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
