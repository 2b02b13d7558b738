using UnityEngine;

/// <summary>
/// The light of a fire: off until the fire is lit, on while it burns.
/// </summary>
[RequireComponent(typeof(Light))]
public class TorchLight : MonoBehaviour
{
    Light llum;

    void Awake()
    {
        llum = GetComponent<Light>();
        llum.enabled = false;
    }

    public void StartTorching()
    {
        llum.enabled = true;
    }

    public void StopTorching()
    {
        llum.enabled = false;
    }
}
