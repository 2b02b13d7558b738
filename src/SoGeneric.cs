using UnityEngine;

/// <summary>
/// A sound that plays and stops on demand, from the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoGeneric : MonoBehaviour
{
    AudioSource so;

    void Awake()
    {
        so = GetComponent<AudioSource>();
    }

    public void ReprodueixSo()
    {
        so.Play();
    }

    public void ParaSo()
    {
        so.Stop();
    }
}
