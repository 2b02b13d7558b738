using UnityEngine;

/// <summary>
/// The light of a fire: off until the fire is lit, then flickering around its set intensity.
/// </summary>
[RequireComponent(typeof(Light))]
public class TorchLight : MonoBehaviour
{
    public float variacio = 0.3f;
    Light llum;
    float initialIntensity;
    bool torching;

    void Awake()
    {
        llum = GetComponent<Light>();
        initialIntensity = llum.intensity;
        llum.enabled = false;
    }

    void Update()
    {
        if (torching)
        {
            llum.intensity = initialIntensity + Random.Range(-variacio, variacio);
        }
    }

    public void StartTorching()
    {
        torching = true;
        llum.enabled = true;
    }

    public void StopTorching()
    {
        torching = false;
        llum.enabled = false;
        llum.intensity = initialIntensity;
    }
}
