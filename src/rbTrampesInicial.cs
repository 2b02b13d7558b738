using UnityEngine;
/// <summary>
/// Holds a trap's rigidbody, start transform and original kinematic flag.
/// </summary>
public struct rbTrampesInicial
{
    public Rigidbody rbTrampa;
    public Transform posicioInicial;
    public bool isKinematicInicial;
}
