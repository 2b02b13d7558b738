using UnityEngine;

/// <summary>
/// Plays an item's sounds (picking up, breaking) on the audio source beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoObjecte : MonoBehaviour
{
    private AudioSource font;

    void Awake()
    {
        font = GetComponent<AudioSource>();
    }

    public void PlaySo(AudioClip clip)
    {
        font.PlayOneShot(clip);
    }
}
