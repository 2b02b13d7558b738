/*
 * Drives a fire effect from trigger contacts: Awake collects every child ParticleSystem, colliders
 * entering on layer 12 start the flames and the TorchLight, and exits stop them once no layer-12
 * collider is left inside. numIn counts colliders, while entrarCremar holds each
 * EsserViuController once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cremar : MonoBehaviour
{
    int numIn;
    List<ParticleSystem> flama;

    public TorchLight llumFoc;

    void Awake()
    {
        flama = new List<ParticleSystem>();
        GetParticlesSystems();
    }

    protected void GetParticlesSystems()
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            flama.Add(particle);
        }
    }

    public void StartBurning()
    {
        llumFoc.StartTorching();

        foreach (ParticleSystem item in flama)
        {
            // Only stopped systems are played, so a repeated start does not restart flames that
            // are already running.
            if (item.isStopped)
            {
                item.Play();
            }
        }
    }

    public void StopBurning()
    {
        llumFoc.StopTorching();
        foreach (ParticleSystem item in flama)
        {
            if (item.isEmitting)
            {
                item.Stop();
            }
        }
    }

    private float initialIntensity;
    private List<EsserViuController> entrarCremar = new List<EsserViuController>();
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 12)
        {
            EsserViuController evc = other.GetComponentInParent<EsserViuController>();
            // The count rises for every entering collider, even a second collider of a creature
            // already listed, so burning stops only after all of them have left; StartBurning runs
            // only for a creature not yet listed.
            numIn++;
            if (!entrarCremar.Contains(evc))
            {
                entrarCremar.Add(evc);
                StartBurning();
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 12)
        {
            EsserViuController evc = other.GetComponentInParent<EsserViuController>();
            numIn--;
            if (entrarCremar.Contains(evc))
            {
                entrarCremar.Remove(evc);
            }
            if (numIn == 0)
            {
                StopBurning();
            }
        }
    }
}
