/*
 * Keeps the crystals currently in trigger range in a wrapping list, with the one under the cursor
 * lit as the selection. Trigger enter and exit add and remove crystals and relight the cursor. For
 * the controlled creature, LateUpdate reads the pick-up button and the scroll wheel or d-pad each
 * frame, then either steps the selection or hands the selected crystal to the owner's
 * FloodEsenceMedieler. Both paths rely on the list and owner that Awake sets up.
 */
using System;
using UnityEngine;

public class PickUpFloodEsence : MonoBehaviour
{
    /// <summary>
    /// Crystals in reach, not crystals carried: entries come from trigger contacts and leave on
    /// exit or pick-up.
    /// </summary>
    public MedielerList<FloodPowerCristal> inventariCristall;
    EsserViuController mySelf;
    public Rigidbody PosicioCristall;
    /// <summary>
    /// Latches the pick-up button so holding Q or GamePad_Y acts once; the release clears it.
    /// </summary>
    private bool keyPressed = false;
    /// <summary>
    /// Latches the d-pad so a held push steps once; cleared when its axis reads exactly 0.
    /// </summary>
    private bool axisPressed;
    private bool canviCristall = false;
    private int seguent = 0;

    void Awake()
    {
        InicialitzarPickUpCristalFloodies();
    }

    public void InicialitzarPickUpCristalFloodies()
    {
        inventariCristall = new MedielerList<FloodPowerCristal>();
        mySelf = GetComponentInParent<EsserViuController>();
    }

    void LateUpdate()
    {
        if (mySelf.tMonstre == TipusMonstre.myself)
        {
            CheckPickUp();
        }
    }

    /// <summary>
    /// Unlights the current crystal, moves, then lights the new one unless EstaInventari is set;
    /// with one crystal the cursor wraps back onto the same one.
    /// </summary>
    public FloodPowerCristal NextCristall()
    {
        inventariCristall.Current().ActivarCristallSeleccionable(0);
        inventariCristall.MoveNext();

        FloodPowerCristal cristallActual = inventariCristall.Current();

        if (!cristallActual.EstaInventari)
        {
            cristallActual.ActivarCristallSeleccionable(1);
        }

        return cristallActual;
    }

    public FloodPowerCristal PreviousCristall()
    {
        inventariCristall.Current().ActivarCristallSeleccionable(0);
        inventariCristall.MovePrevious();

        FloodPowerCristal cristallActual = inventariCristall.Current();

        if (!cristallActual.EstaInventari)
        {
            cristallActual.ActivarCristallSeleccionable(1);
        }

        return cristallActual;
    }

    private void CheckPickUp()
    {
        if (!mySelf.GetRagdollController().IsDead)
        {
            if (!keyPressed)
            {
                if (Input.GetKeyDown(KeyCode.Q) || Input.GetButtonDown("GamePad_Y"))
                {
                    keyPressed = true;

                    if (inventariCristall.Count > 0)
                    {
                        // On success the crystal, just parented to PosicioCristall by
                        // EquiparCristall, is moved to the owner's position and leaves the list;
                        // CalculaIndex wraps the cursor if it now points past the end.
                        if (RecollirCristall())
                        {
                            inventariCristall.Current().transform.position = mySelf.transform.position;
                            inventariCristall.Remove(inventariCristall.Current());
                            inventariCristall.CalculaIndex();
                        }

                        if (inventariCristall.Count > 0)
                        {
                            inventariCristall.Current().ActivarCristallSeleccionable(1);
                        }
                    }
                }
            }
            else if (Input.GetKeyUp(KeyCode.Q) || Input.GetButtonUp("GamePad_Y"))
            {
                keyPressed = false;
            }

            if (inventariCristall.Count > 0)
            {
                // && binds tighter than ||, so the scroll wheel acts on every frame it reads
                // nonzero, while the d-pad acts once per push until its axis returns to 0.
                if (Input.GetAxis("Mouse ScrollWheel") > 0f || Input.GetAxis("GamePad_DPadX") > 0f && !axisPressed)
                {
                    axisPressed = true;
                    seguent = 1;
                    canviCristall = true;
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f || Input.GetAxis("GamePad_DPadX") < 0f && !axisPressed)
                {
                    axisPressed = true;
                    seguent = -1;
                    canviCristall = true;
                }

                if (Input.GetAxis("GamePad_DPadX") == 0)
                {
                    axisPressed = false;
                }

                if (canviCristall)
                {
                    canviCristall = false;

                    switch (seguent)
                    {
                        case 1:
                            NextCristall();
                            break;
                        case -1:
                            PreviousCristall();
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// true snaps the current crystal to the PosicioCristall pose and parents it there; false only
    /// unparents, leaving it where it is in the world.
    /// </summary>
    public void EquiparCristall(bool estaEquipada)
    {
        if (estaEquipada)
        {
            inventariCristall.Current().transform.position = PosicioCristall.transform.position;
            inventariCristall.Current().transform.rotation = PosicioCristall.transform.rotation;
            inventariCristall.Current().transform.SetParent(PosicioCristall.transform);
        }
        else
        {
            inventariCristall.Current().transform.SetParent(null);
        }
    }

    /// <summary>
    /// Parents the crystal before asking the owner's FloodEsenceMedieler to take it, so a false
    /// result still leaves it attached; an equipped crystal or an empty list returns false.
    /// </summary>
    public bool RecollirCristall()
    {
        if (inventariCristall.Count > 0)
        {
            if (!inventariCristall.Current().EstaEquipat)
            {
                EquiparCristall(true);
                return mySelf.FloodEsenceMedieler().RecollirFloodEsence(inventariCristall.Current());
            }
        }

        return false;
    }

    /// <summary>
    /// Steps the cursor one place and lights whichever crystal it lands on; throws on an empty
    /// list.
    /// </summary>
    public void DetectarCristalls(FloodPowerCristal cristall)
    {
        inventariCristall.MoveNext();
        inventariCristall.Current().ActivarCristallSeleccionable(1);
    }
    /// <summary>
    /// Clears the owner of a crystal not equipped so it can be claimed by another fighter.
    /// </summary>
    public void DeseleccionarCristall(FloodPowerCristal cristall)
    {
        // A crystal not in the list is ignored; an equipped one is removed but keeps its evc. No
        // CalculaIndex runs, so the index can sit one past the end until the next step wraps it.
        if (inventariCristall.Contains(cristall))
        {
            if (!cristall.EstaEquipat)
            {
                cristall.evc = null;
            }
            inventariCristall.Remove(cristall);
        }
    }
    public void SeleccionarCristall(FloodPowerCristal cristal)
    {
        if (!inventariCristall.Contains(cristal))
        {
            cristal.evc = mySelf;
            inventariCristall.Add(cristal);
        }
    }
    /// <summary>
    /// Unhighlights every crystal in reach before a single one is relit.
    /// </summary>
    public void ApagarCristalls()
    {
        foreach (FloodPowerCristal cristal in inventariCristall)
        {
            cristal.ActivarCristallSeleccionable(0);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (!mySelf.GetRagdollController().IsDead)
        {
            if (col.gameObject.layer == 6)
            {
                FloodPowerCristal cristal = col.gameObject.GetComponentInParent<FloodPowerCristal>();

                if (cristal != null)
                {
                    if (!cristal.EstaEquipat)
                    {
                        // All crystals are unlit, then the cursor advances one step: from an empty
                        // list -1 becomes 0, the new crystal; from [A] at 0 it reaches the new B,
                        // but from [A, B] at 0 it lands on B, not the new C.
                        ApagarCristalls();
                        SeleccionarCristall(cristal);
                        inventariCristall.MoveNext();
                        inventariCristall.Current().ActivarCristallSeleccionable(1);
                    }
                }
            }
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (!mySelf.GetRagdollController().IsDead)
        {
            if (col.gameObject.layer == 6)
            {
                // When the last crystal leaves, Current throws on the empty list and the empty
                // catch swallows it, so nothing is lit. Example: [A, B] at 1, B leaves, index 1
                // passes the end and MoveNext wraps it to 0.
                try
                {
                    FloodPowerCristal cristal = col.gameObject.GetComponentInParent<FloodPowerCristal>();

                    ApagarCristalls();
                    DeseleccionarCristall(cristal);
                    inventariCristall.MoveNext();
                    inventariCristall.Current().ActivarCristallSeleccionable(1);
                }
                catch { }
            }
        }
    }
}
