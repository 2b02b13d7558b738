/*
 * Declares a component whose Awake and ActivarSelectableMomentum have empty bodies, so both do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableMomentum : MonoBehaviour
{
    private ParticleSystem ps;
    private MeshRenderer ren;

    public void Awake()
    {
        
    }

    public void ActivarSelectableMomentum(bool activar)
    {

    }
}
