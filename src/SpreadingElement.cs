/*
 * Handles one physical part of a spreading object. During the controller's Awake, LlegirComponents
 * and then PrepareParametersElements subscribe the part to controller events, add a VisualEffect,
 * choose the element asset and build an enlarged trigger copy of the part as its detection volume.
 * Trigger callbacks maintain spreadingHit, the list of neighbouring parts in range. The Detecting
 * coroutine visits that list every timeExpand seconds, activating neighbours, handing them the
 * element and draining their ignition pool until they ignite and start detecting too. Particle
 * counts rise and fall in coroutines, and controller events stop them or release the Rigidbody.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public class SpreadingElement : MonoBehaviour {
    #region Parameters Element  

    public bool activeElement = false;
    public bool alreadyActive = false;
    public bool detectPossibleObjectAffected = false;
    public bool isDetecting = false;

    /// <summary>
    /// Particle fill ratio: particlesQuantity divided by volume * MaxQuantity, updated each frame
    /// while particles ramp.
    /// </summary>
    private float intensity = 0;

    public bool particlesActivated = false;

    #region Attributes

    [SerializeField] private SpreadingController parent = null;

    public SpreadElementAttributes fire;
    public SpreadElementAttributes ice;
    public SpreadElementAttributes poison;
    public SpreadElementAttributes thunder;
    #endregion

    #region Logic
    public float particlesQuantity = 0;
    bool finishSpreading = false;
    public float volume;
    private Rigidbody rb;


    /// <summary>
    /// Starts as None so the first DefineCurrentElement call always assigns an element and an
    /// effect.
    /// </summary>
    private SpreadElementType currentType;
    #endregion

    public VisualEffect elementEffect;

    private List<SpreadingController> elements;

    private SpreadingController elementHit;

    [SerializeField] private MeshFilter mesh;

    public LayerMask elementLayer;
    public event Action DetectionSpread;

    private Coroutine crIncreasePart, crDecreasePart, crDetecting;

    /// <summary>
    /// Enlarged trigger copy of this object, kept as a child and used as the detection volume.
    /// </summary>
    private GameObject goTriggerCollision;
    [SerializeField] private List<SpreadingController> sourceSpreadControllers = new List<SpreadingController>();
    /// <summary>
    /// Neighbouring parts currently inside the detection volume, with no duplicates.
    /// </summary>
    [SerializeField] private List<SpreadingElement> spreadingHit = new List<SpreadingElement>();

    #endregion

    #region Methods Awake
    /// <summary>
    ///  Llegix els components del parent i dels eus fills
    /// </summary>
    /// <param name="_parent"> Agafa el script del Parent </param>
    public void LlegirComponents(SpreadingController _parent) {
        parent = _parent;
        // These subscriptions are removed again in BreakRigidbody.
        parent.BreakStructure += BreakRigidbody;
        parent.FixedStructure += FixedRigidbody;
        parent.IsDead += StoppingParticles;
        currentType = SpreadElementType.None;
    }

    public void PrepareParametersElements(SpreadElementType type) {
        // The mesh and the VisualEffect must exist before DefineCurrentElement, because
        // SetElementEffect reads both.
        mesh = GetComponent<MeshFilter>();
        elementEffect = gameObject.AddComponent<VisualEffect>();
        DefineCurrentElement(type);

        // Cloning happens after the VisualEffect is added, so the copy carries one too and removes
        // it along with its other non-collider components.
        CloneParent();

        // Particles start at zero; StartingParticles ramps them up later.
        ParticlesQuantity(0);
        GetVolume();
    }

    private void CloneParent() {

        // Instantiate with worldPositionStays true keeps the clone's world pose. Unity names the
        // copy with a (Clone) suffix, which the trigger handlers use to ignore these volumes.
        goTriggerCollision = Instantiate(this.gameObject, this.gameObject.transform, true);


        Component[] components = goTriggerCollision.GetComponents<Component>();

        // Keeps only the Transform and the colliders, turning the colliders into triggers. Every
        // other component on the clone root, such as the copied SpreadingElement and VisualEffect,
        // is destroyed.
        for (int i = 0, leng = components.Length; i < leng; i++) {
            Component component = components[i];
            if (!(component is Transform)) {
                if (component is Collider) {
                    component.GetComponent<Collider>().isTrigger = true;
                } else {
                    Destroy(component);
                }
            }
        }

        // Scales the copy by avgSizeCollider on every axis; the default 1.25 makes the detection
        // volume a quarter larger than the part it wraps.
        goTriggerCollision.transform.localScale = new Vector3(goTriggerCollision.transform.localScale.x * parent.avgSizeCollider, goTriggerCollision.transform.localScale.y * parent.avgSizeCollider, goTriggerCollision.transform.localScale.z * parent.avgSizeCollider);


        goTriggerCollision.transform.position = this.gameObject.transform.position;
        goTriggerCollision.transform.rotation = this.gameObject.transform.rotation;

        goTriggerCollision.transform.SetParent(this.gameObject.transform);

    }

    public void SetElementEffect(SpreadElementType type) {
        switch (type) {
            case SpreadElementType.Fire:
                elementEffect.transform.position = this.transform.position;
                elementEffect.visualEffectAsset = fire.effect;
                // The effect receives this part's mesh through its exposed Mesh property.
                elementEffect.SetMesh("Mesh", mesh.mesh);
                break;
            case SpreadElementType.Ice:
                elementEffect.transform.position = this.transform.position;
                elementEffect.visualEffectAsset = ice.effect;
                elementEffect.SetMesh("Mesh", mesh.mesh);
                break;
            case SpreadElementType.Electro:
                elementEffect.transform.position = this.transform.position;
                elementEffect.visualEffectAsset = thunder.effect;
                elementEffect.SetMesh("Mesh", mesh.mesh);
                break;
            case SpreadElementType.Poison:
                elementEffect.transform.position = this.transform.position;
                elementEffect.visualEffectAsset = poison.effect;
                elementEffect.SetMesh("Mesh", mesh.mesh);
                break;
            // None and unknown types show the fire effect, matching DefineCurrentElement.
            default:
                elementEffect.transform.position = this.transform.position;
                elementEffect.visualEffectAsset = fire.effect;
                elementEffect.SetMesh("Mesh", mesh.mesh);
                break;
        }
    }

    private void GetVolume() {
        rb = GetComponent<Rigidbody>();
        // SetDensity recomputes mass from the colliders' volume, so a 1 m cube gets mass 5 and
        // volume 5 * 0.01 = 0.05.
        rb.SetDensity(5);


        volume = rb.mass * 0.01f;


    }
    #endregion

    #region Methods Quantities and particles
    public void ParticlesQuantity(float quantity) {
        // Pushes the count into the effect's exposed Quantity property.
        elementEffect.SetFloat("Quantity", quantity);
    }
    public void StartingParticles() {
        // Stops both ramps first so an increase and a decrease never run at the same time.
        if (crIncreasePart != null) {
            StopCoroutine(crIncreasePart);
        }
        if (crDecreasePart != null) {
            StopCoroutine(crDecreasePart);
        }

        crIncreasePart = StartCoroutine(IncreaseParticleQuantity());
    }

    public void StoppingParticles() {
        Debug.Log(this.gameObject.name + " ha parat el spreading detection i les particules!");

        // Stopping detection also sets FirstAttempt on the controller, which lets a later ignition
        // restart its spreading.
        StopDetecting();

        if (crDecreasePart != null) {
            StopCoroutine(crDecreasePart);
        }

        crDecreasePart = StartCoroutine(DecreaseParticleQuantity());
        activeElement = false;
        // Removes this part from the active count, never going below zero.
        if (parent.subElements > 0) {
            parent.subElements--;
        }
        particlesActivated = false;
    }

    private IEnumerator IncreaseParticleQuantity() {
        float counter = 0;
        // Example: volume 0.05 and MaxQuantity 2000 give a target of 100. With volatility 5 the
        // counter passes it on the 21st frame, and then the count is snapped to exactly 100.
        while (counter <= volume * parent.currentElement.MaxQuantity) {
            counter += parent.matAttr.GetMaterialElementAttributes(parent.currentElement.element).volatility;
            particlesQuantity += parent.matAttr.GetMaterialElementAttributes(parent.currentElement.element).volatility;
            ParticlesQuantity(particlesQuantity);

            intensity = particlesQuantity / (volume * parent.currentElement.MaxQuantity);

            yield return null;
        }
        particlesQuantity = volume * parent.currentElement.MaxQuantity;
        ParticlesQuantity(particlesQuantity);

    }

    private IEnumerator DecreaseParticleQuantity() {
        // Drains twice as fast as it fills: 100 particles at volatility 5 are gone in 10 frames.
        // The count can end below zero when the step does not divide it evenly.
        float counter = particlesQuantity;
        while (counter > 0) {
            counter -= parent.matAttr.GetMaterialElementAttributes(parent.currentElement.element).volatility * 2;
            particlesQuantity -= parent.matAttr.GetMaterialElementAttributes(parent.currentElement.element).volatility * 2;
            ParticlesQuantity(particlesQuantity);


            intensity = particlesQuantity / (volume * parent.currentElement.MaxQuantity);

            yield return null;
        }
    }
    #endregion

    #region Methods spreading Detection

    /// <summary>
    ///Select the element and start all it properties and effects
    /// </summary>
    /// <param name="elem">Type of element</param>
    public void DefineCurrentElement(SpreadElementType elem) {
        // Only a change of type does any work. It sets the controller's current element, so one
        // part's change applies to the whole object, and it swaps the effect asset.
        if (currentType != elem) {
            switch (elem) {
                case SpreadElementType.Fire:
                    parent.currentElement = fire;
                    break;
                case SpreadElementType.Ice:
                    parent.currentElement = ice;
                    break;
                case SpreadElementType.Electro:
                    parent.currentElement = thunder;
                    break;
                case SpreadElementType.Poison:
                    parent.currentElement = poison;
                    break;
                default:
                    parent.currentElement = fire;
                    break;
            }
            currentType = elem;
            SetElementEffect(currentType);
        }
    }


    public void StartParticles() {
        // Guard so repeated calls start the ramp only once; StoppingParticles clears the flag.
        if (!particlesActivated) {
            StartingParticles();
            particlesActivated = !particlesActivated;
        }
    }

    public bool CheckIfElementIsAffected() {

        // Already ignited: spreading restarts only if FirstAttempt was set by an earlier stop.
        if (parent.elementalDurability == 0) {
            parent.StartElementNDurability();
            StartParticles();
            return true;
        }

        // Example: volatility 5 and resistance 15 give 4.25 per call, so a fresh pool of 1000
        // ignites on the 236th call.
        float dmg = parent.matAttr.GetMaterialElementAttributes(parent.currentElement.element).volatility
            * (1 - parent.objAttr.resistance / 100);
        parent.elementalDurability -= dmg;
        if (parent.elementalDurability <= 0) {

            parent.StartElement();

            // Clamped to zero so later calls take the fast path above.
            parent.elementalDurability = 0;
            StartParticles();

            return true;
        }
        return false;

    }

    #endregion

    #region Methods Spreading
    public void StartDetecting() {
        // Guard against launching a second Detecting coroutine for the same part.
        if (!isDetecting) {
            isDetecting = true;
            detectPossibleObjectAffected = true;

            crDetecting = StartCoroutine(Detecting());
        }
    }

    public void StopDetecting() {
        isDetecting = false;
        detectPossibleObjectAffected = false;

        if (crIncreasePart != null) {
            StopCoroutine(crIncreasePart);
        }
        if (crDetecting != null) {
            StopCoroutine(crDetecting);
        }
        parent.FirstAttempt = true;
    }

    /// <summary>
    /// Start to check all elements its touching in case of one of them its not activate it start to check
    /// </summary>
    private IEnumerator Detecting() {
        // The tick length is read once, so a later element change keeps the old rate.
        float timeExp = parent.matAttr.GetMaterialElementAttributes(parent.currentElement.element).timeExpand;
        while (detectPossibleObjectAffected) {
            yield return new WaitForSeconds(timeExp);
            // Per tick, only the first live neighbour has its element lifetime restarted, and only
            // while this element's fuel is alive.
            bool firstElement = false;
            foreach (SpreadingElement particle in spreadingHit) {
                // Neighbours whose object has no durability left are skipped.
                if (particle.parent.durability > 0) {
                    if (!particle.activeElement) {
                        particle.activeElement = true;
                        particle.parent.subElements++;
                    }
                    if (parent.fuel.IsAlive(currentType) && !firstElement) {
                        particle.parent.RestartElementLastDuration();
                        firstElement = true;
                    }
                    // Passes this part's element on, drains the neighbour's ignition pool and
                    // makes it detect in turn, so spreading chains outward.
                    particle.DefineCurrentElement(currentType);
                    particle.CheckIfElementIsAffected();
                    particle.StartDetecting();

                }
                // Re-evaluated after each neighbour; the loop ends once none is active. With an
                // empty list the flag is left untouched and the coroutine keeps waiting.
                detectPossibleObjectAffected = DetectObjectsToSpread();

            }
        }
    }


    private bool DetectObjectsToSpread() {
        bool objectToSpread = false;

        for (int i = 0; i < spreadingHit.Count; i++) {
            if (spreadingHit[i].activeElement) {
                objectToSpread = true;
            }

        }

        return objectToSpread;
    }
    #endregion

    #region Physics
    /// <summary>
    ///   Canvia a destructible 
    /// </summary>
    private void BreakRigidbody() {
        // Unsubscribing makes the break a one-time event for this part and stops later IsDead
        // calls from reaching it.
        parent.BreakStructure -= BreakRigidbody;
        parent.FixedStructure -= FixedRigidbody;
        parent.IsDead -= StoppingParticles;
        // Non-kinematic lets physics move the part, so the object can fall apart.
        rb.isKinematic = false;
    }

    /// <summary>
    /// Canvia a indestructible 
    /// </summary>
    private void FixedRigidbody() {
        StartCoroutine(FixedRigidbodyCoroutine());
    }

    private IEnumerator FixedRigidbodyCoroutine() {
        rb.isKinematic = true;
        yield return new WaitForFixedUpdate();
    }
    #endregion

    private void OnTriggerEnter(Collider other) {
        // Layer mask test: an object on layer 8 matches only if bit 1 << 8 = 256 is set in
        // elementLayer.
        if ((elementLayer.value & (1 << other.gameObject.layer)) > 0) {

            // Skips the detection volumes of other parts, which carry the (Clone) suffix.
            if (other.name.Contains("(Clone)")) {
                return;
            }
            SpreadingElement spreadingScr = other.GetComponent<SpreadingElement>();

            if (spreadingScr == null) {
                // Colliders on child objects are traced back to the SpreadingElement above them.
                spreadingScr = other.GetComponentInParent<SpreadingElement>();
                if (spreadingScr != null && !spreadingHit.Contains(spreadingScr)) {
                    spreadingHit.Add(spreadingScr);
                }
            } else {
                if (!spreadingHit.Contains(spreadingScr)) {
                    spreadingHit.Add(spreadingScr);
                }
            }

        }
    }

    private void OnTriggerExit(Collider other) {
        // Mirror of OnTriggerEnter: the part leaving range is removed.
        if ((elementLayer.value & (1 << other.gameObject.layer)) > 0) {

            if (other.name.Contains("(Clone)")) {
                return;
            }
            SpreadingElement spreadingScr = other.GetComponent<SpreadingElement>();


            if (spreadingScr == null) {
                spreadingScr = other.GetComponentInParent<SpreadingElement>();
                if (spreadingScr != null && spreadingHit.Contains(spreadingScr)) {
                    spreadingHit.Remove(spreadingScr);
                    return;
                }
            }

            if (spreadingHit.Contains(spreadingScr)) {
                spreadingHit.Remove(spreadingScr);
            }


        }
    }

    private void OnCollisionEnter(Collision col) {

        // Solid contact with a matching part drops it from spreadingHit, just as leaving range
        // does.
        if ((elementLayer.value & (1 << col.gameObject.layer)) > 0) {
            SpreadingElement spreadingScr = col.gameObject.GetComponent<SpreadingElement>();
            if (spreadingScr == null) {
                spreadingScr = col.gameObject.GetComponentInParent<SpreadingElement>();
                if (spreadingScr != null && spreadingHit.Contains(spreadingScr)) {
                    spreadingHit.Remove(spreadingScr);
                    return;
                }
            }
            if (spreadingHit.Contains(spreadingScr)) {
                spreadingHit.Remove(spreadingScr);
            }
        }
    }
    private void OnCollisionExit(Collision col) {

        if ((elementLayer.value & (1 << col.gameObject.layer)) > 0) {
            // Only a SpreadingElement on the colliding object itself is looked up here.
            SpreadingElement spreadingScr = col.gameObject.GetComponent<SpreadingElement>();
            if (spreadingHit.Contains(spreadingScr)) {
                spreadingHit.Remove(spreadingScr);
            }
        }
    }
}
