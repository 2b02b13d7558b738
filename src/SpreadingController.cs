/*
 * Tracks one object's durability while an element acts on it and times the damage for all of its
 * child SpreadingElement parts. Awake connects every child through the BreakStructure,
 * FixedStructure and IsDead events and counts the children that start active. Start, or a child's
 * ignition, then launches SpreadingTime, which applies damage every timeExpand seconds until
 * durability reaches zero or the material's element lifetime ends without live fuel. Before
 * ignition, children drain elementalDurability, a separate pool in which zero marks the object as
 * ignited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpreadingController : MonoBehaviour
{
    #region Attributes
    // La durabilitat surt de l'element de baix "Material"
    public float elementalDurability = 1000;
    public float durability;
    public float avgSizeCollider;

    public ObjectAttributes objAttr;
    public MaterialElementAttributes matAttr;
    public FuelController fuel;

    private SpreadingElement[] childElements = null;

    #endregion
    #region Public attributes
    public event Action StartSpreading;
    public event Action FixedStructure;
    public event Action BreakStructure;
    public event Action IsDead;
    public bool elementMaxDurationStop = false;
    public bool startReacting;
    public SpreadElementType element;
    public LayerMask elementLayer;
    public SpreadElementAttributes currentElement;
    /// <summary>
    /// Set by a child's StopDetecting, so the next ignition through StartElementNDurability
    /// launches SpreadingTime once.
    /// </summary>
    public bool FirstAttempt = false;
    /// <summary>
    /// Count of active child parts. Damage is multiplied by it, so zero active parts deal no
    /// damage.
    /// </summary>
    public int subElements;
    public Coroutine crSpreading, lastDuration;
    #endregion

    #region Parent Element
    private bool rbAlreadyActivated = false;
    #endregion

    #region Methods F.A.  Awake
    private void Awake() {
        if (avgSizeCollider == 0) {
            // Fallback scale factor for each child's enlarged trigger copy.
            avgSizeCollider = 1.25f;
        }

        durability = objAttr.durabilityOriginal;
        childElements = GetComponentsInChildren<SpreadingElement>();

        foreach (SpreadingElement item in childElements) {
            // LlegirComponents must come first: PrepareParametersElements writes currentElement on
            // this controller and reads avgSizeCollider through its parent reference.
            item.LlegirComponents(this);
            item.PrepareParametersElements(element);
            if (startReacting) {
                item.activeElement = true;
                item.StartDetecting();
                subElements++;
            }
        }

        fuel = GetComponent<FuelController>();
        // Raising FixedStructure here makes every subscribed child Rigidbody kinematic until the
        // structure breaks.
        ObjectPhysics(false);
    }
    #endregion

    #region Methods F.A. Start
    void Start() {
        if (startReacting) {
            foreach (SpreadingElement item in childElements) {
                item.StartingParticles();
            }
            // Marks a starting object as ignited so that children take the fast path in
            // CheckIfElementIsAffected.
            elementalDurability = 0;
            StartElement();
        }
        startReacting = false;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Stops the given spreading.
    /// </summary>
    public void StopSpreading() {
        StopCoroutine(crSpreading);

    }
    public void StartElementNDurability() {

        if (FirstAttempt) {
            crSpreading = StartCoroutine(SpreadingTime());
            FirstAttempt = false;
        }

    }
    public void StartElement() {

        crSpreading = StartCoroutine(SpreadingTime());
    }

    /// <summary>
    ///  Cheks the structure has durability points
    /// </summary>
    private bool StillAlive() {

        if (durability <= 0) {
            // Clamped to exactly zero because later checks compare durability == 0.
            durability = 0;
            IsDead?.Invoke();

            return false;
        }
        return true;
    }


    private void StartElementLastDuration() {
        // Only one lifetime countdown runs; restarting replaces it, so neighbours can extend an
        // element's life.
        if (lastDuration != null) {
            StopCoroutine(lastDuration);
        }
        lastDuration = StartCoroutine(ElementLastDuration());
    }
    /// <summary>
    /// Reset the coroutine of the element when it get the half life from an other elements
    /// </summary>
    public void RestartElementLastDuration() {
        StartElementLastDuration();
    }

    /// <summary>
    ///  Activa y controla la duracion del element
    /// </summary>
    private IEnumerator ElementLastDuration() {
        elementMaxDurationStop = false;
        float timePast = 0;
        float maxTimeLast = matAttr.GetMaterialElementAttributes(currentElement.element).elementMaterialLast;
        while (timePast < maxTimeLast) {
            timePast += Time.deltaTime;
            yield return null;
        }

        // With live fuel the stop flag stays false, so SpreadingTime keeps damaging until
        // durability runs out.
        if (!fuel.IsAlive(currentElement.element)) {
            elementMaxDurationStop = true;
        }
    }

    private IEnumerator SpreadingTime() {
        StartElementLastDuration();

        while (StillAlive() && !elementMaxDurationStop) {
            float timeExpand = matAttr.GetMaterialElementAttributes(currentElement.element).timeExpand;
            yield return new WaitForSeconds(timeExpand);

            MakeDamage();
        }
        // Breaks the structure only when damage, not the lifetime, ended the loop.
        if (durability == 0) {
            ObjectPhysics(true);
        }

        if (!fuel.IsAlive(currentElement.element)) {
            StopSpreading();
            StopParticles();
        }
    }

    /// <summary>
    /// Do the damage of the current element affecting the strenght and the vulnerability and the intensity of the child element particle
    /// aswell as the resistance of the object atached to this controlle
    /// </summary>
    public void MakeDamage() {

        if (durability == 0) return;

        // Example: damage 10, vulnerability 2, three active parts and resistance 15 give
        // 10*2*3*0.85 = 51 per tick.
        float dmg = currentElement.DoDamage(matAttr.GetMaterialElementAttributes(currentElement.element).vulnerability)
            * subElements * (1 - objAttr.resistance / 100);
        if (fuel.GetFuel(currentElement.element).GetFuelElement().id > 0) {
            // Live fuel takes part of the hit: with absorbDamage 0.75, only 12.75 of 51 reaches
            // durability.
            dmg = fuel.ReduceFuel(currentElement.element, dmg);
        }
        durability -= dmg;
    }

    private void StopParticles() {
        // Particles are told to stop only when the object has died or its element has expired.
        if (durability == 0 || elementMaxDurationStop) {
            Debug.Log(" Parant les PARTICULES des del PARENT!: " + this.gameObject.name);
            IsDead?.Invoke();
        }
    }

    /// <summary>
    /// Prepare the Rigibody
    /// </summary>
    /// <param name="activate">Make destroyable</param>
    public void ObjectPhysics(bool activate) {
        if (activate) {
            // One-shot guard; children also unsubscribe in BreakRigidbody, so the break is handled
            // once.
            if (!rbAlreadyActivated) {
                rbAlreadyActivated = true;
                StopParticles();
                BreakStructure?.Invoke();
            }
        } else {
            FixedStructure?.Invoke();
        }
    }
    #endregion

}
