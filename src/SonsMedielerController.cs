using UnityEngine;

/// <summary>
/// The fighter's own sounds, played through its AudioSource: steps, blows given and taken, a
/// purchase, a cut limb, a level-up, and the looping sound of the floodies view.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SonsMedielerController : MonoBehaviour
{
    public AudioClip trepitjaTerra, trepitjaTerraFort;
    public AudioClip rebreCopsFluix, rebreCopsForts;
    public AudioClip armesPunys;
    public AudioClip comprarArticle;
    public AudioClip desmembrar;
    public AudioClip pujarNivell;
    public AudioClip visioFloodies;

    AudioSource so;

    void Awake()
    {
        so = GetComponent<AudioSource>();
    }

    public void ArmesPunysPlay() { so.PlayOneShot(armesPunys); }
    public void ComprarArticle() { so.PlayOneShot(comprarArticle); }
    public void DesmembrarPlay() { so.PlayOneShot(desmembrar); }
    public void PujantDeNivell() { so.PlayOneShot(pujarNivell); }

    /// <summary>
    /// A true step (a foot event with a positive value) plays the heavy step.
    /// </summary>
    public void TrepitjaTerraPlay(bool fort) { so.PlayOneShot(fort ? trepitjaTerraFort : trepitjaTerra); }

    public void RebreCopsPlay(bool fort) { so.PlayOneShot(fort ? rebreCopsForts : rebreCopsFluix); }

    /// <summary>
    /// The view's sound loops until the fighter leaves the view.
    /// </summary>
    public void EnterFloodiesView()
    {
        so.clip = visioFloodies;
        so.loop = true;
        so.Play();
    }

    public void SortirFloodiesView() { so.Stop(); }
}
