/*
 * Collects every DesmembrarPart under the object on Awake and, once esmicolar is set, cuts all of
 * them a single time, with alreadyDesmem blocking repeats.
 */
using UnityEngine;

public class DesmembrarController : MonoBehaviour
{
    public bool esmicolar;
    DesmembrarPart[] partsCos = new DesmembrarPart[0];
    bool alreadyDesmem;

    public void DesmembrarEnemic()
    {
        if (!alreadyDesmem)
        {
            foreach(DesmembrarPart dp in partsCos)
            {
                dp.TallarMembre();
            }
            
            alreadyDesmem = true;
            // Cleared so Update stops calling back here.
            esmicolar = false;
        }
    }
    private void Awake()
    {
        partsCos = GetComponentsInChildren<DesmembrarPart>();
    }
    private void Update()
    {
        if (esmicolar)
        {
            DesmembrarEnemic();
        }
    }
}
