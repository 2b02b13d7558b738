/*
 * Sets up a trap. In Start it keeps active only the child variants whose impact type matches
 * tImpacte and passes them trapLayer. It also records each active rigidbody's starting pose and
 * kinematic flag so ResetTrampa can restore them. While speed is positive, a turning trap rotates
 * its mechanism 2 degrees each fixed step, in the direction set by rotarHorari.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrampesController : MonoBehaviour
{
    public int nivellTall = 2;

    public EnumMecanicaTrampa mTrampa;
    public TipusImpacte tImpacte;

    public LayerMask trampaLayer;

    Quaternion initialRotation;

    List<rbTrampesInicial> trampesInicial = new List<rbTrampesInicial>();

    public Rigidbody rbMecanisme;
    Rigidbody[] rbTramInicials;

    [HideInInspector]
    TipusTrampa[] llistaTipusTrampa;


    public bool rotarHorari = true;
    float invers = 1;
    public float speed = 1;
 
    void Start()
    {
        llistaTipusTrampa = GetComponentsInChildren<TipusTrampa>();

        HabilitarTipusTrampa();

        if(mTrampa == EnumMecanicaTrampa.Pendolar)
        {
            initialRotation = new Quaternion(0, 90f, -90f, 0);
        }

        if (rotarHorari == false)
        {
            // invers flips the rotation axis, so the mechanism turns the other way.
            invers = -1;
        }

        // This runs after HabilitarTipusTrampa, and GetComponentsInChildren skips inactive
        // objects, so only the active variant's rigidbodies are recorded and reset.
        rbTramInicials = GetComponentsInChildren<Rigidbody>();

        foreach(Rigidbody r in rbTramInicials)
        {
            rbTrampesInicial rbIT = new rbTrampesInicial();
            rbIT.rbTrampa = r;
            rbIT.posicioInicial = r.transform.position;
            rbIT.rotacioInicial = r.transform.rotation;
            rbIT.isKinematicInicial = r.isKinematic;

            trampesInicial.Add(rbIT);
        }
    }

    public void ResetTrampa()
    {
        foreach(rbTrampesInicial r in trampesInicial)
        {
            // The kinematic flag is restored along with the pose, so pieces released during play
            // go back to their starting physics state.
            r.rbTrampa.transform.position = r.posicioInicial;
            r.rbTrampa.transform.rotation = r.rotacioInicial;
            r.rbTrampa.isKinematic = r.isKinematicInicial;
        }
    }

    void HabilitarTipusTrampa()
    {
        foreach (TipusTrampa t in llistaTipusTrampa)
        {
            if(tImpacte != t.tImpacte)
            {
                t.gameObject.SetActive(false);
            }
            else
            {
                t.gameObject.SetActive(true);
                t.impArma.trampaLayer = trampaLayer;
            }
        }
    }

    private void FixedUpdate()
    {
        if (speed > 0)
        {
            if (mTrampa == EnumMecanicaTrampa.Girar)
            {
                // The angle is fixed at 2 degrees, so speed only turns the motion on or off. At 50
                // fixed steps a second that is 100 degrees a second.
                rbMecanisme.transform.Rotate(Vector3.forward * invers, 2f);
            }          
        }
    }
}
