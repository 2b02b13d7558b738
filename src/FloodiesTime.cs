/*
 * Records a rigidbody's past states while it moves and replays them while its
 * FloodiesTimeController rewinds. On each fixed step where the body moves faster than 0.5, a
 * snapshot is inserted at the front of momentums, so index 0 is the newest. The count is then
 * reported to the parent as the furthest point back. While backInTime is set, recording stops and
 * MoveThroughTime steps currentTime through the list.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SelectableMomentum))]
public class FloodiesTime : MonoBehaviour
{
    List<MomentumTemporal> momentums;
    List<MomentumTemporal> reactivarMomentums;

    public bool backInTime;
    public int currentTime;
    public int maxMomentumTime;

    FloodiesTimeController parent;

    Rigidbody rb;
    public SelectableMomentum objSel;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        momentums = new List<MomentumTemporal>();
        reactivarMomentums = new List<MomentumTemporal>();
        parent = GetComponentInParent<FloodiesTimeController>();
        objSel = GetComponent<SelectableMomentum>();

        //Valors default
        momentums.Insert(0, new MomentumTemporal(transform.localPosition, transform.localRotation, rb.velocity, rb.angularVelocity));
    }

    private void FixedUpdate()
    {
        if (!backInTime)
        {
            GuardarMomentums();
        }
    }

    void GuardarMomentums()
    {
        // A body at rest adds nothing. With 50 fixed steps a second, two seconds of motion add
        // about 100 entries.
        if (rb.velocity.magnitude > 0.5f || rb.angularVelocity.magnitude > 0.5f)
        {
            momentums.Insert(0, new MomentumTemporal(transform.localPosition, transform.localRotation, rb.velocity, rb.angularVelocity));
            parent.SetMaxMomentum(momentums.Count - 1);
            currentTime = momentums.Count;
            maxMomentumTime = momentums.Count;
        }
    }

    internal void ActivarSelectableMomentum(bool activar)
    {

    }

    public void ControlMomentumPhysics(bool activate)
    {
        backInTime = activate;

        if(!backInTime)
        {
            //Borrem tots els moviments de més després del que hem seleccionat
            for(int i = momentums.Count - 1; i > parent.momentumMove-1; i--)
            {
                reactivarMomentums.Insert(0, momentums[i]);
            }
            momentums = reactivarMomentums;
            reactivarMomentums = new List<MomentumTemporal>();
        }
    }

    public void ControlarFisicaMomentum(bool activar)
    {
        rb.isKinematic = activar;
    }
    public void ActivarGravetatMomentum(bool activar)
    {
        rb.useGravity = activar;
    }

    public void MoveThroughTime(int _currentTime)
    {
        currentTime += _currentTime;

        //Ens assegurem que no estem fora de la llista
        if (currentTime <= momentums.Count-1 && currentTime >= 0)
        {
            // The pose is set directly, and then the stored velocity and spin are added as
            // impulses.
            transform.localPosition = momentums[currentTime].posicio;
            transform.localRotation = momentums[currentTime].rotacio;
            rb.AddRelativeForce(momentums[currentTime].velocity, ForceMode.Impulse);
            rb.AddRelativeTorque(momentums[currentTime].angularVelocity, ForceMode.Impulse);
        }
    }
}
