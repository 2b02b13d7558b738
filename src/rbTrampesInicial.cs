using UnityEngine;
/// <summary>
/// Holds a trap's rigidbody, start position and rotation, and original kinematic flag.
/// </summary>
public struct rbTrampesInicial
{
    public Rigidbody rbTrampa;
    public Vector3 posicioInicial;
    public Quaternion rotacioInicial;
    public bool isKinematicInicial;
}
