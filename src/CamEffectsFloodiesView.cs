using UnityEngine;
using UnityEngine.VFX;

/// <summary>
/// The camera's effect of the floodies view: it plays while the medieler sees the floodies world
/// and stops when it goes back to the normal view.
/// </summary>
public class CamEffectsFloodiesView : MonoBehaviour
{
    public VisualEffect efecteFloodies;

    void Awake()
    {
        // The game starts in the normal view, so the effect starts stopped.
        efecteFloodies.Stop();
    }

    public void TurnOffFloodiesViewEffect()
    {
        efecteFloodies.Stop();
    }

    public void TurnOnFloodiesViewEffect()
    {
        efecteFloodies.Play();
    }
}
