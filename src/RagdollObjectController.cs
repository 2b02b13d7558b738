/*
 * Collects each Rigidbody under the SpawnEnemies component on this GameObject and switches them
 * between simulated and kinematic. Awake builds the list and then makes all the bodies
 * non-kinematic.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollObjectController : MonoBehaviour
{
    private List<Rigidbody> internalRigidBody;

    private SpawnEnemies spawn;
    private void Awake()
    {
        //RB de vida
        spawn = GetComponent<SpawnEnemies>();
        // The list must exist before AssignarRigidBodies appends to it.
        internalRigidBody = new List<Rigidbody>();
        
        AssignarRigidBodies();

        //RD Objecte
        EnableRagdollObjects();
    }

    #region -- Configurar rigidbody --
    /* Assignem a la llista els rigidbodys... */
    public void AssignarRigidBodies()
    {
        // Each call appends, so calling it again adds the same bodies a second time.
        foreach (Rigidbody rigidBody in spawn.GetComponentsInChildren<Rigidbody>())
        {
            internalRigidBody.Add(rigidBody);
        }
    }

    public void EnableRagdollObjects()
    {        
        foreach (var rb in internalRigidBody)
        {
            rb.isKinematic = false;
        }
    }

    public void DisableRagdollObjects()
    {
        // The null check covers calls made before Awake has built the list.
        if (internalRigidBody != null)
        {
            foreach (var rb in internalRigidBody)
            {
                rb.isKinematic = true;
            }
        }
    }
    #endregion
}
