/*
 * Cuts one limb off a creature by swapping its live bones for a prepared, hidden copy
 * (PartTallada) that becomes a separate dead ragdoll. Awake caches the copy's bodies and hides it.
 * TallarMembre later shows the copy at the creature's pose, copies physics settings from the
 * original, hides the original limb and detaches the copy.
 */
using UnityEngine;

public class DesmembrarPart : MonoBehaviour
{
    public int nivellTall;
    public bool talla;
    public bool regenera;
    public Rigidbody membreOriginal;
    Rigidbody membreTallat;

    public GameObject PartTallada;
    public SkinnedMeshRenderer PartTalladaSkinnedMesh;
    public TipusArmadura armaduraCos;

    Transform parentPartTallada;
    EsserViuController evcPartTallada;

    EsserViuController mySelf;
    RagdollController ragdoll;

    Rigidbody[] rbDesmembrarOriginal;
    Rigidbody[] rbDesmembrarTallat;

    public DesactivarPartsTallades[] desactivar;
    public bool alreayDesmembrat;
    public bool membreTrobat;

    private void Awake()
    {
        mySelf = GetComponentInParent<EsserViuController>();
        parentPartTallada = PartTallada.gameObject.transform.parent;
        rbDesmembrarTallat = PartTallada.GetComponentsInChildren<Rigidbody>();
        evcPartTallada = PartTallada.GetComponentInChildren<EsserViuController>();
        PartTallada.SetActive(false);

        ragdoll = GetComponentInParent<RagdollController>();

        // Without an assigned limb, the Rigidbody on this same object is the one that gets cut.
        if (membreOriginal == null)
        {
            membreOriginal = GetComponent<Rigidbody>();
        }

        rbDesmembrarOriginal = membreOriginal.GetComponentsInChildren<Rigidbody>();
    }

    /// <summary>
    /// Null until TallarMembre has found a copy body named like membreOriginal.
    /// </summary>
    public Rigidbody GetMembreTallat()
    {
        return membreTallat;
    }

    public void TallarMembre()
    {
        if (!alreayDesmembrat)
        {
            alreayDesmembrat = true;
            PartTallada.SetActive(true);

            // The copy starts at the creature's root pose; the per-bone loop below then moves each
            // matching bone.
            PartTallada.transform.position = mySelf.transform.position;
            PartTallada.transform.rotation = mySelf.transform.rotation;

            evcPartTallada.GetRagdollController().AssignarCharacterProjection(mySelf.GetRagdollController().ProjectionDistanceCharJoint);

            evcPartTallada.GetRagdollController().SetAngularDrag(mySelf.GetMedielerController().rotationFriction);
            evcPartTallada.GetRagdollController().SetMass(mySelf.GetMedielerController().massa);

            evcPartTallada.GetRagdollController().EnableRagdollDead();

            // Bones are paired by GameObject name: each copy body takes position, rotation, mass
            // and drag from the first original body with the same name, and the break stops after
            // that first match.
            for (int i = 0; i < rbDesmembrarTallat.Length; i++)
            {
                for (int j = 0; j < rbDesmembrarOriginal.Length; j++)
                {
                    if (rbDesmembrarTallat[i].name == membreOriginal.name)
                    {
                        membreTallat = rbDesmembrarTallat[i];
                    }

                    if (rbDesmembrarOriginal[j].name == rbDesmembrarTallat[i].name)
                    {
                        rbDesmembrarTallat[i].transform.position = rbDesmembrarOriginal[j].transform.position;
                        rbDesmembrarTallat[i].transform.rotation = rbDesmembrarOriginal[j].transform.rotation;

                        rbDesmembrarTallat[i].mass = rbDesmembrarOriginal[j].mass;
                        rbDesmembrarTallat[i].drag = rbDesmembrarOriginal[j].drag;
                        rbDesmembrarTallat[i].angularDrag = rbDesmembrarOriginal[j].angularDrag;

                        break;
                    }
                }
            }

            // The original limb is hidden only after its poses have been copied, and the copy is
            // unparented so it no longer moves with the creature.
            membreOriginal.gameObject.SetActive(false);
            PartTallada.transform.SetParent(null);

            ragdoll.EnableRagdollDead();
        }
    }
}
