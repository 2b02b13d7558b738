/*
 * Lets the player choose a nearby rewindable object and drive its rewind. Objects join and leave
 * momentumObjects as their colliders cross this trigger. Each LateUpdate, for the player's own
 * living creature, input is read: R toggles control of the selected object once it is destroyed
 * and plays or stops the effect toward it, the scroll wheel changes the selection, and horizontal
 * input while in control steps the object through its records.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public class MomentumController : MonoBehaviour
{
    public MedielerList<FloodiesTimeController> momentumObjects;
    EsserViuController mySelf;

    bool keyPressed;
    bool axisPressed;
    bool canviarObjectMomentum;
    int seguent;
    float speedMomentum;
    float speedMaxTime = 1; //Tal com va l'speed, quan arribi a 1 movem un momentum
    int momentumDirection = 1;

    bool controlarMomentum;
    public  VisualEffect MomentumEffect;
    public Transform PosicioMomentum;
    public  Transform TargetMomentum;
    public LayerMask momentumLayer;

    private void Awake()
    {
        InicialitzarMomentumController();
    }

    public void InicialitzarMomentumController()
    {
        momentumObjects = new MedielerList<FloodiesTimeController>();
        mySelf = GetComponentInParent<EsserViuController>();
        MomentumEffect.Stop();
    }

    void LateUpdate()
    {
        // Only the creature of type myself reads input, so other creatures carrying this component
        // only collect objects.
        if (mySelf.tMonstre == TipusMonstre.myself)
        {
            CheckMomentumObject();
        } 
    }

    public FloodiesTimeController NextMomentumObject()
    {
        return momentumObjects.MoveNext();
    }
    public FloodiesTimeController PreviousMomentumObject()
    {
        return momentumObjects.MovePrevious();
    }
    public void ControllingThroughMomentum()
    {
        if (Input.GetAxis("Horizontal") < 0)
        {
            // Left input sets direction 1, which moves toward older records because index 0 is the
            // newest. Right input sets -1.
            speedMomentum += Input.GetAxis("Horizontal") * -1;
            momentumDirection = 1;
        }    
        if (Input.GetAxis("Horizontal") > 0)
        {
            speedMomentum += Input.GetAxis("Horizontal");
            momentumDirection = -1;
        }

        // Input builds up until it reaches 1. Full tilt moves one record per frame, and half tilt
        // moves one every two frames.
        if(speedMomentum >= speedMaxTime)
        {
            speedMomentum = 0;
            momentumObjects.Current().MoveThroughMomentums(momentumDirection);
        }        
    }

    public bool IsControllingMomentum()
    {
        return controlarMomentum;
    }

    void CheckMomentumObject()
    {
        if (!mySelf.GetRagdollController().IsDead)
        {
            // keyPressed stays set until R is released, so holding R toggles only once.
            if (!keyPressed)
            {
                if (Input.GetKey(KeyCode.R))
                {
                    keyPressed = true;
                    // Control can only be toggled on an object already marked as destroyed, so R
                    // does nothing on an intact one.
                    if (momentumObjects.Count > 0 && momentumObjects.Current().GetDestruibleController().alreadyDestruit)
                    {
                        if (momentumObjects.Count > 0)
                        {
                            controlarMomentum = !controlarMomentum;
                            momentumObjects.Current().ControllingMomentum(controlarMomentum);
                        }
                        
                        if (controlarMomentum)
                        {
                            MomentumEffect.transform.position = PosicioMomentum.position;
                            TargetMomentum.transform.position = momentumObjects.Current().transform.position;

                            // The effect faces away from the target, because LookRotation gets the
                            // effect position minus the target position.
                            var lookRotation = Quaternion.LookRotation(MomentumEffect.transform.position - TargetMomentum.position, Vector3.up);
                            MomentumEffect.transform.rotation = lookRotation;
                            
                            MomentumEffect.Play();
                        }
                        else
                        {
                            MomentumEffect.Stop();
                        }
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.R))
            {
                keyPressed = false;
            }

            if (momentumObjects.Count > 0)
            {
                // While axisPressed is false, this branch runs even with no scroll and selects the
                // next object. After that axisPressed stays true, so only real scrolling changes
                // the selection.
                if (Input.GetAxis("Mouse ScrollWheel") > 0f || !axisPressed)
                {
                    axisPressed = true;
                    seguent = 1;
                    canviarObjectMomentum = true;
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f || !axisPressed)
                {
                    axisPressed = true;
                    seguent = -1;
                    canviarObjectMomentum = true;
                }

                if (controlarMomentum)
                {
                    // The step acts on the selected object before any scroll change in the same
                    // frame is applied.
                    ControllingThroughMomentum();
                }

                if (canviarObjectMomentum)
                {
                    canviarObjectMomentum = false;
                    switch (seguent)
                    {
                        case 1:
                            NextMomentumObject();
                            break;
                        case -1:
                            PreviousMomentumObject();
                            break;
                    }
                }
            }
        }
    }

    // The prop of each collider inside, counted as Cremar counts: a prop leaves with its last piece.
    List<FloodiesTimeController> pecesDins = new List<FloodiesTimeController>();
    void OnTriggerEnter(Collider col)
    {
        FloodiesTimeController ftc = col.GetComponentInParent<FloodiesTimeController>();
        // Null is added as well when the collider has no FloodiesTimeController, which keeps every
        // Add paired with its Remove.
        pecesDins.Add(ftc);
        // Contains stops an object with several colliders from being listed more than once.
        if (ftc != null && !momentumObjects.Contains(ftc))
        {
            momentumObjects.Add(ftc);
            momentumObjects.CalculaIndex();
        }
    }
    void OnTriggerExit(Collider col)
    {
        FloodiesTimeController ftc = col.GetComponentInParent<FloodiesTimeController>();
        pecesDins.Remove(ftc);
        // An object with three colliders inside stays listed until all three have left.
        if (!pecesDins.Contains(ftc))
        {
            momentumObjects.Remove(ftc);
        }
        momentumObjects.CalculaIndex();
    }
}
