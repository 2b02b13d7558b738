/*
 * Particles stop on wake; StartFX plays the loop, StopFX fires a burst and halts it.
 */
using UnityEngine;

public class CustomFX : MonoBehaviour
{
    public ParticleSystem ps, psBlow;

    void Awake()
    {
        ps.Stop();
        psBlow.Stop();
    }

    public virtual void StartFX()
    {
        ps.Play();
    }

    public virtual void StopFX()
    {
        psBlow.Play();
        ps.Stop();
    }
}
