using UnityEngine;

/// <summary>
/// Sounds of a destructible prop: a knock on each hit, a crash when it collapses.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoDestruccio : MonoBehaviour
{
    public AudioClip colpejar;
    public AudioClip destruir;
    AudioSource so;

    void Awake()
    {
        so = GetComponent<AudioSource>();
    }

    public void PlayColpeja()
    {
        so.PlayOneShot(colpejar);
    }

    public void PlayDestruir()
    {
        so.PlayOneShot(destruir);
    }
}
