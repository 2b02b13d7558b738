/*
 * Resets the arena exit the first time a layer-12 collider enters the trigger. Both exit doors go
 * back to the pose saved in Awake and are made kinematic, the entrance doors are given to physics,
 * and ReiniciarTrampes is told its traps are not reset yet. sortirArena blocks later entries until
 * something else clears it.
 */
using UnityEngine;

public class SortirArena : MonoBehaviour
{
    public bool sortirArena;
    public EsserViuController evc;
    public Rigidbody portaSortidaArenaD;
    Vector3 inicialPosicioPortaD;
    Quaternion inicialRotacioPortaD;
    public Rigidbody portaSortidaArenaE;
    Vector3 inicialPosicioPortaE;
    Quaternion inicialRotacioPortaE;

    public Rigidbody entradaPortaDreta;
    public Rigidbody entradaPortaEsquerra;
    public ReiniciarTrampes rt;

    private void Awake()
    {
        // A pose is saved only for a door that is assigned, but OnTriggerEnter moves both doors
        // with no null check.
        if (portaSortidaArenaD != null)
        {
            // World pose is saved, and it is restored in world space.
            inicialPosicioPortaD = portaSortidaArenaD.transform.position;
            inicialRotacioPortaD = portaSortidaArenaD.transform.rotation;
        }
        if (portaSortidaArenaE != null)
        {
            inicialPosicioPortaE = portaSortidaArenaE.transform.position;
            inicialRotacioPortaE = portaSortidaArenaE.transform.rotation;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 12)
        {
            if (!sortirArena)
            {
                // Clearing this flag is what marks the traps for another reset through
                // ReiniciarTrampes.
                rt.trampesReiniciades = false;
                sortirArena = true;
                portaSortidaArenaD.gameObject.transform.position = inicialPosicioPortaD;
                portaSortidaArenaD.gameObject.transform.rotation = inicialRotacioPortaD;
                // A kinematic body is not moved by forces, so the door stays where it was put
                // back.
                portaSortidaArenaD.isKinematic = true;
                portaSortidaArenaE.gameObject.transform.position = inicialPosicioPortaE;
                portaSortidaArenaE.gameObject.transform.rotation = inicialRotacioPortaE;
                portaSortidaArenaE.isKinematic = true;
                // Non-kinematic entrance doors are moved by gravity and collisions from this point
                // on.
                entradaPortaDreta.isKinematic = false;
                entradaPortaEsquerra.isKinematic = false;
            }
        }        
    }
}
