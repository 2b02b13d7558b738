/*
 * Switches a character between animated control and ragdoll physics and gives bulk access to its
 * bone rigidbodies. Awake finds the MedielerController and gathers the character joints,
 * rigidbodies and BoneControllers under it. An object whose name contains DESMEMBRAT, compared in
 * upper case, uses the dismembered controller and goes limp at once. EnableRagdollDead turns off
 * the Animator and CharacterController, sets the state read through IsDead and can spawn Floodies
 * essence once; EnableRagdollWithExplosion does the same and then pushes every bone.
 * DisableRagdoll restores animation, and the rotation helpers take a snapshot of bone rotations
 * and blend from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class RagdollController : MonoBehaviour
{
    // Variable per controlar l'estat del Ragdoll on esta4 activat el Ragdoll o no
    protected bool isRagdolled;
    /// <summary>
    /// Hit direction stored by SetPosicioCop and sent to the Animator by RagdollHitReaction, so
    /// SetPosicioCop has to be called first.
    /// </summary>
    private int posCop;

    public MedielerController medielerController;
    private Animator anim;
    private CharacterController charController;
    private Rigidbody[] internalRigidBody;
    /// <summary>
    /// Filled by AssignarRigidBodies, which appends entries without clearing the list first.
    /// </summary>
    private List<BoneController> internalBoneController = new List<BoneController>();
    private CharacterJoint[] charJoints; // Objectes conegut com a Character Joints que defineixen punts de rotacio entre l'objecte pare i el fill i les restriccions d'aquesta rotacio

    
    public Transform floodyBirth;
    public bool ActivarFloodies;
    /// <summary>
    /// Set when the Floodies essence is spawned. Nothing here resets it, so the essence appears at
    /// most once per object.
    /// </summary>
    private bool floodyBorn;
    public GameObject FloodiesEssense;
    /// <summary>
    /// Applied as projectionDistance to every joint during setup of a character that is not
    /// dismembered.
    /// </summary>
    public float ProjectionDistanceCharJoint = 1.75f;
    public float contactDistanceSwing = 10f;

    // Variables per controlar la direccio de la mort en funcio d'una explosio
    private float velocitatExplosio;         
    private Vector3 posicioExplosio; 
    private float radiExplosio;              
    private bool explotarRagdoll;
    private float upWardExplosio;

    SoDesmembrat soDes;

    /// <summary>
    /// Local bone rotations keyed by bone name. UpdateBoneRotationsDictionary fills it and
    /// SmoothBoneRotations reads it.
    /// </summary>
    private Dictionary<string, Quaternion> rotations; 
    private float smoothFromRagdollOverSeconds;
    private float smoothAmount;
    private float smoothCounter;
    private bool smoothFromRagdoll;

    private void Awake()
    {
        InicialitzarRagdoll();
    }
    public void InicialitzarRagdoll()
    {
        // Each group of lookups has its own try block, so a failure is logged and setup carries
        // on.
        try
        {
            if (gameObject.name.ToUpper().Contains("DESMEMBRAT"))
            {
                medielerController = GetComponent<MedielerControllerDesmembrat>();
                charJoints = GetComponentsInChildren<CharacterJoint>();
                // The Animator and CharacterController are fetched before EnableRagdollDead,
                // because that method disables them.
                anim = medielerController.GetComponent<Animator>();
                charController = medielerController.GetComponent<CharacterController>();
                AssignarRigidBodies();
                EnableRagdollDead();
            }
            else
            {
                medielerController = GetComponent<MedielerController>();
                charJoints = GetComponentsInChildren<CharacterJoint>();
                InicialitzarCharacterProjection();
                AssignarRigidBodies();
            }
        }
        catch (Exception e)
        {
            Debug.Log("RagdollController.cs: " + e.Message);
        }

        // Fetched again for both branches. If no controller was found, the exception is logged and
        // the field keeps its previous value.
        try
        {
            anim = medielerController.GetComponent<Animator>();
        }
        catch (Exception e)
        {
            Debug.Log("RagdollController.cs: " + e.Message);
        }

        try
        {
            charController = medielerController.GetComponent<CharacterController>();
        }
        catch (Exception e)
        {
            Debug.Log("RagdollController.cs: " + e.Message);
        }

        rotations = new Dictionary<string, Quaternion>();
        soDes = GetComponent<SoDesmembrat>();
    }

    public void AssignarMedielerController(MedielerController med)
    {
        medielerController = med;
        AssignarRigidBodies();
    }
    private void InicialitzarCharacterProjection()
    {
        foreach (var cj in charJoints)
        {
            cj.projectionDistance = ProjectionDistanceCharJoint;
            // SoftJointLimit is a struct, so each limit is copied, changed and written back to the
            // joint. Changing the copy alone would leave the joint unchanged.
            SoftJointLimit limit = cj.highTwistLimit; // Maximum rotation around the primary axis
            limit.contactDistance = contactDistanceSwing;
            cj.highTwistLimit = limit;

            limit = cj.lowTwistLimit; // Minimum rotation around the primary axis
            limit.contactDistance = contactDistanceSwing;
            cj.lowTwistLimit = limit;

            limit = cj.swing1Limit; // Rotation around the axing perpendicular to the primary axis
            limit.contactDistance = contactDistanceSwing;
            cj.swing1Limit = limit;

            limit = cj.swing2Limit; // Rotation around the axing perpendicular to the primary axis
            limit.contactDistance = contactDistanceSwing;
            cj.swing2Limit = limit;
        }
    }
    /// <summary>
    /// Overrides the projection distance on the joints gathered at setup, so charJoints must
    /// already be filled.
    /// </summary>
    public void AssignarCharacterProjection(float ProjectionDistance)
    {
        foreach (var cj in charJoints)
        {         
            cj.projectionDistance = ProjectionDistance;         
        }
    }
  
    /// <summary>
    /// Replaces the rigidbody array on every call but appends bone controllers to the existing
    /// list.
    /// </summary>
    public void AssignarRigidBodies()
    {
        internalRigidBody = medielerController.GetComponentsInChildren<Rigidbody>();
        foreach (BoneController bn in medielerController.GetComponentsInChildren<BoneController>())
        {
            internalBoneController.Add(bn);
        }
    }
    public void DesactivarAutomaticFlowBone()
    {
        foreach(BoneController b in internalBoneController)
        {
            b.activateBone = false;
        }
    }
    /// <summary>
    /// Activates or deactivates each bone's whole GameObject, not just its Rigidbody component.
    /// </summary>
    public void EnableInternalRigidBodies(bool enable)
    {
        foreach (var rb in internalRigidBody)
        {
            rb.gameObject.SetActive(enable);
        }
    }
    public void SetGravity(bool newValue)
    {
        for (int i = 0; i < internalRigidBody.Length; i++)
        {
            internalRigidBody[i].useGravity = newValue;
        }
    }
    public void SetMass(float mass)
    {
        for (int i = 0; i < internalRigidBody.Length; i++)
        {
            internalRigidBody[i].mass = mass;
        }
    }
    public void SetDrag(float newValue)
    {
        for (int i = 0; i < internalRigidBody.Length; i++)
        {
            internalRigidBody[i].drag = newValue;
        }
    }
    public void SetAngularDrag(float newValue)
    {
        for (int i = 0; i < internalRigidBody.Length; i++)
        {
            internalRigidBody[i].angularDrag = newValue;
        }
    }
    public void SetKinematic(bool newValue)
    {
        for (int i = 0; i < internalRigidBody.Length; i++)
        {
            internalRigidBody[i].isKinematic = newValue;
        }
    }
    public Rigidbody[] GetAllRigidBodyBones()
    {
        return internalRigidBody;
    }
    public void SetPosicioCop(int posicioCop)
    {
        posCop = posicioCop;
    }
    /// <summary>
    /// Sends the stored posCop to the Animator as hitDirection and marks the controller as hit.
    /// </summary>
    public void RagdollHitReaction(bool defensa=false)
    {

        anim.SetInteger("hitDirection", posCop);
        medielerController.IsHitted(true);
    }
    public void EnableRagdollDead()
    {

        // Guarded by isRagdolled, so repeated calls do nothing until DisableRagdoll clears the
        // flag.
        if (!isRagdolled)
        {
            charController.detectCollisions = false;
            // A severed limb has no weapon to unequip and plays no dismember sound.
            if (!medielerController.esUnMembreTallat)
            { medielerController.DesequiparArmaAlMorir(); }
            
            try
            {
                anim.enabled = false;
            }
            catch (Exception e)
            {
                Debug.Log("RagdollController.cs: " + e.Message);
            }

            // Unity's implicit bool test skips a missing or destroyed CharacterController.
            if (charController)
            {
                charController.enabled = false;
            }

            isRagdolled = true;

            if (ActivarFloodies && !floodyBorn)
            {
                Instantiate(FloodiesEssense, floodyBirth.position, floodyBirth.rotation);
                floodyBorn = true;

                if (!medielerController.esUnMembreTallat)
                {
                    medielerController.SonsMedieler().DesmembrarPlay();
                }
                
            }
        }
    }

    /// <summary>
    /// Records the explosion parameters, enters the dead ragdoll state and then adds explosion
    /// force to every bone, with ForceMode.Impulse by default. Bones closer to explosionPos within
    /// radi are pushed harder, and upWardModifier lifts the push. The force is applied even when
    /// the character was already ragdolled.
    /// </summary>
    internal void EnableRagdollWithExplosion(float velocitatCaiguda, Vector3 explosionPos, float radi, float upWardModifier, ForceMode f = ForceMode.Impulse)
    {
        velocitatExplosio = velocitatCaiguda;
        posicioExplosio = explosionPos;
        radiExplosio = radi;
        upWardExplosio = upWardModifier;

        EnableRagdollDead();

        for (int i = 0; i < internalRigidBody.Length; i++)
        {
            internalRigidBody[i].AddExplosionForce(velocitatExplosio, posicioExplosio, radiExplosio, upWardExplosio, f);
        }
        
    }

    /// <summary>
    /// Re-enables the Animator and CharacterController when they exist and clears the state read by
    /// IsDead.
    /// </summary>
    public void DisableRagdoll()
    {
        if (anim != null)
            anim.enabled = true;

        if (charController)
        {
            charController.enabled = true;
        }

        isRagdolled = false;
    }
    public bool IsDead
    {
        get
        {
            return isRagdolled;
        }
    }

    /// <summary>
    /// Resets blend progress to zero and stores the blend duration.
    /// </summary>
    private void PlayAnimFromRagdoll(float overSeconds)
    {
        smoothFromRagdoll = true;
        smoothCounter = 0f;
        smoothAmount = 0f;
        smoothFromRagdollOverSeconds = overSeconds;
    }

    /// <summary>
    /// Uses the legacy Animation component. When nothing is playing, the clip starts at once with a
    /// blend duration of 2 instead of overSeconds. Otherwise it crossfades over overSeconds, unless
    /// that clip is already playing.
    /// </summary>
    public void CrossFadeAnim(string name, float overSeconds)
    {
        if (!GetComponent<Animation>().isPlaying)
        {
            PlayAnimFromRagdoll(2);
            GetComponent<Animation>().Play(name);
            return;
        }

        if (!GetComponent<Animation>().IsPlaying(name))
        {
            GetComponent<Animation>().CrossFade(name, overSeconds);
        }
    }

    /// <summary>
    /// Walks the hierarchy below bone depth-first and stores each child's local rotation under its
    /// name. Children that share a name overwrite each other's entry.
    /// </summary>
    private void UpdateBoneRotationsDictionary(Transform bone)
    {
        for (int i = 0; i < bone.childCount; i++)
        {
            rotations[bone.GetChild(i).name] = bone.GetChild(i).localRotation;
            if (bone.GetChild(i).childCount > 0)
            {
                UpdateBoneRotationsDictionary(bone.GetChild(i));
            }
        }
    }

    private void SmoothBoneRotations(Transform bone)
    {
        for (int i = 0; i < bone.childCount; i++)
        {
            // Slerps from the stored rotation toward the current one by smoothAmount: 0 keeps the
            // snapshot, 1 keeps the current pose and 0.5 lands halfway between them. Every child
            // name must already be a key in rotations, or the dictionary lookup throws.
            Quaternion target = Quaternion.Slerp(rotations[bone.GetChild(i).name], bone.GetChild(i).localRotation, smoothAmount);
            bone.GetChild(i).localRotation = target;

            if (bone.GetChild(i).childCount > 0)
            {
                SmoothBoneRotations(bone.GetChild(i));
            }
        }
    }
}
