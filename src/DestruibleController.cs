/*
 * Runs a breakable object made of DestruiblePart children. Start gathers the parts, hanging cloths
 * and components, then sets child colliders and part masses. It makes the parts kinematic and
 * randomly splits some of them into superficial, structural and vital tiers. HittingObjecte
 * subtracts hit force from the AtMaterialItems durability and, as the remaining percentage crosses
 * 75, 50 and 25, frees one tier per hit. At zero, DestruirObjecte turns off the parent colliders,
 * frees every part and makes the root collider a trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AtMaterialItems))]
public class DestruibleController : MonoBehaviour
{

    public bool colisionadorsFills = true;
    /// <summary>
    /// Mass given to every part's Rigidbody in Start.
    /// </summary>
    public int massRbFills = 50;
    /// <summary>
    /// Passed to each part's DestruirPart to decide whether it also smashes through SmashElement.
    /// </summary>
    public bool esEsmicolable = true;

    DestruiblePart[] allDestruibleParts;

    Cloth[] robaPenjant;

    Collider col;

    public CapsuleCollider[] parentCapsule;
    public SphereCollider[] parentSphere;
    public BoxCollider[] parentBox;
    public MeshCollider[] parentMesh;

    public bool fisiquesActivades;

    SoDestruccio SoDes;

    public ParticleSystem copFum;

    AtMaterialItems atrObjecte;
    public bool alreadyDestruit;

    /// <summary>
    /// Holds the same parts as allDestruibleParts, collected by a second call; this array is used
    /// only for tier assignment.
    /// </summary>
    DestruiblePart[] nivellsDestruccio;

    /// <summary>
    /// Percentages of durability left at which each tier is freed; a hit tests the lowest threshold
    /// first.
    /// </summary>
    float desSuperficial = 75;
    bool nivellSuperficialDestruit;

    float desEstructural = 50;
    bool nivellEstructuralDestruit;

    float desVital = 25;
    bool nivellVitalDestruit;

    /// <summary>
    /// Percentage of the part count that bounds each tier's random size in CrearNivellsDestruccio.
    /// </summary>
    public float porcDestruccio = 20;
    List<DestruiblePart> nivellDestruibleSuperficial = new List<DestruiblePart>();
    List<DestruiblePart> nivellDestruibleEstructural = new List<DestruiblePart>();
    List<DestruiblePart> nivellDestruibleVital = new List<DestruiblePart>();

    void Start()
    {
        try
        {
            // SoDes stays null when the component is absent; every sound call checks for that.
            SoDes = GetComponent<SoDestruccio>();
        }
        catch { }
        col = GetComponent<Collider>();
        atrObjecte = GetComponent<AtMaterialItems>();
        nivellsDestruccio = GetComponentsInChildren<DestruiblePart>();
        robaPenjant = GetComponentsInChildren<Cloth>();
        allDestruibleParts = GetComponentsInChildren<DestruiblePart>();
        // The part arrays must be filled before these calls. ConfigurarFisiques(false) turns off
        // the assigned parent colliders and leaves the parts kinematic without gravity until a hit
        // or DestruirObjecte frees them.
        ActivarColisionsFills(colisionadorsFills);
        AjustarMasaRbDestruibleParts();
        ConfigurarFisiques(false);
        CrearNivellsDestruccio();
    }

    public void AjustarMasaRbDestruibleParts()
    {
        foreach (DestruiblePart destr in allDestruibleParts)
        {
            destr.DestruiblePartRigidBody().mass = massRbFills;
        }
    }
    public AtMaterialItems CaracteristiquesObjecte()
    {
        return atrObjecte;
    }
    public void ActivarColisionsFills(bool _colisionadorsFills)
    {
        for (int i = 0; i < allDestruibleParts.Length; i++)
        {
            allDestruibleParts[i].ActivarColisionadorFill(_colisionadorsFills);
        }
    }
    /// <summary>
    /// Activar o desactivar els colliders pare i les fisiques de les parts
    /// </summary>
    public void ConfigurarFisiques(bool activar)
    {
        // desactivar capcelles
        if (parentCapsule != null)
        {
            if (parentCapsule.Length != 0)
            {
                for (int i = 0; i < parentCapsule.Length; i++)
                {
                    parentCapsule[i].enabled = activar;
                }
            }
        }
        //desactivar esfera
        if (parentSphere != null)
        {
            if (parentSphere.Length != 0)
            {
                for (int i = 0; i < parentSphere.Length; i++)
                {
                    parentSphere[i].enabled = activar;
                }
            }
        }
        //desactivar boxs
        if (parentBox != null)
        {
            if (parentBox.Length != 0)
            {
                for (int i = 0; i < parentBox.Length; i++)
                {
                    parentBox[i].enabled = activar;
                }
            }
        }
        if (parentMesh != null)
        {
            if (parentMesh.Length != 0)
            {
                for (int i = 0; i < parentMesh.Length; i++)
                {
                    parentMesh[i].enabled = activar;
                }
            }
        }
        // Parts already freed are skipped, so they keep their physics state.
        foreach (DestruiblePart destr in allDestruibleParts)
        {
            if (!destr.AlreadyDestruit)
            {
                destr.ConfigurarPart(activar);
            }
        }
    }

    /// <summary>
    /// Unlike ConfigurarFisiques, only the mesh array is checked for null first.
    /// </summary>
    public void HabilitarCollidersParent(bool activar)
    {
        // desactivar capcelles
        if (parentCapsule.Length != 0)
        {
            for (int i = 0; i < parentCapsule.Length; i++)
            {
                parentCapsule[i].enabled = activar;
            }
        }
        //desactivar esfera
        if (parentSphere.Length != 0)
        {
            for (int i = 0; i < parentSphere.Length; i++)
            {
                parentSphere[i].enabled = activar;
            }
        }
        //desactivar boxs
        if (parentBox.Length != 0)
        {
            for (int i = 0; i < parentBox.Length; i++)
            {
                parentBox[i].enabled = activar;
            }
        }

        if (parentMesh != null)
        {
            if (parentMesh.Length != 0)
            {
                for (int i = 0; i < parentMesh.Length; i++)
                {
                    parentMesh[i].enabled = activar;
                }
            }
        }
    }

    public void ActivarFisiques(bool activar, bool esmic = false)
    {
        // Unlike ConfigurarFisiques, this reaches every part, including ones already freed; with
        // activar true each part may puff smoke and smash.
        foreach (DestruiblePart dpart in allDestruibleParts)
        {
            dpart.DestruirPart(activar, esmic);
        }
    }

    void CrearNivellsDestruccio()
    {
        // Each tier size is Random.Range(0, n) with n = round(parts × porcDestruccio / 100), and n
        // is an exclusive upper bound: 30 parts at 20 give n = 6 and sizes 0 to 5. Math.Round
        // rounds halves to even, so 25 parts at 10 give 2.5 and n = 2.
        int numSuperficial = UnityEngine.Random.Range(0, (int)Math.Round(nivellsDestruccio.Length * (porcDestruccio / 100)));
        int numEstructural = UnityEngine.Random.Range(0, (int)Math.Round(nivellsDestruccio.Length * (porcDestruccio / 100)));
        int numVital = UnityEngine.Random.Range(0, (int)Math.Round(nivellsDestruccio.Length * (porcDestruccio / 100)));
        // A part takes one level at most, so each level gets no more parts than are left free.
        numSuperficial = Math.Min(numSuperficial, nivellsDestruccio.Length);
        numEstructural = Math.Min(numEstructural, nivellsDestruccio.Length - numSuperficial);
        numVital = Math.Min(numVital, nivellsDestruccio.Length - numSuperficial - numEstructural);
        int teAssignat = 0;

        // Random indices are retried until an unassigned part turns up, so no part is picked
        // twice. Parts never picked keep the destruccioMortal default, belong to no tier list, and
        // fall only through DestruirObjecte.
        while (teAssignat < numSuperficial)
        {
            int nv = UnityEngine.Random.Range(0, nivellsDestruccio.Length);
            if (!nivellsDestruccio[nv].NivellDestruccioAssignat)
            {
                nivellsDestruccio[nv].tNivellDestruccio = TipusNivellsDestruccio.destruccioSuperficial;
                nivellsDestruccio[nv].NivellDestruccioAssignat = true;
                nivellDestruibleSuperficial.Add(nivellsDestruccio[nv]);
                teAssignat++;
            }
        }
        teAssignat = 0;

        while (teAssignat < numEstructural)
        {
            int nv = UnityEngine.Random.Range(0, nivellsDestruccio.Length);
            if (!nivellsDestruccio[nv].NivellDestruccioAssignat)
            {
                nivellsDestruccio[nv].tNivellDestruccio = TipusNivellsDestruccio.destruccioEstructural;
                nivellsDestruccio[nv].NivellDestruccioAssignat = true;
                nivellDestruibleEstructural.Add(nivellsDestruccio[nv]);
                teAssignat++;
            }
        }

        teAssignat = 0;
        while (teAssignat < numVital)
        {
            int nv = UnityEngine.Random.Range(0, nivellsDestruccio.Length);
            if (!nivellsDestruccio[nv].NivellDestruccioAssignat)
            {
                nivellsDestruccio[nv].tNivellDestruccio = TipusNivellsDestruccio.destruccioVital;
                nivellsDestruccio[nv].NivellDestruccioAssignat = true;
                nivellDestruibleVital.Add(nivellsDestruccio[nv]);
                teAssignat++;
            }
        }
    }

    public void CongelarRoot()
    {
        if (col != null)
        {
            // As a trigger the root collider stops blocking other bodies but still reports
            // overlaps.
            col.isTrigger = true;
        }
    }

    /// <summary>
    /// Magnitud. quantitat de força, Punt d'impacte.
    /// </summary>

    public void HittingObjecte(int força, Vector3 hittingPoint)
    {
        // Once durability is zero or less, further hits are ignored.
        if (atrObjecte.durabilitat > 0)
        { 
            // Negative force becomes 1; zero is kept and removes nothing.
            if (força < 0)
            {
                força = 1;
            }

            atrObjecte.durabilitat -= força;

            if (copFum != null)
            {
                copFum.transform.position = hittingPoint;
                copFum.Play();
            }
            // Integer percentage of durability left, truncated: 200 original and 140 left give 70,
            // which is at or below 75 and frees the superficial tier.
            int porcVida = (atrObjecte.durabilitat * 100) / (atrObjecte.DurabilitatOriginal);
            Debug.Log("durabilitat original " + atrObjecte.DurabilitatOriginal.ToString());
            Debug.Log("durabilitat real " + atrObjecte.durabilitat.ToString());
            Debug.Log("durabilitat calculada! " + porcVida.ToString());

            if (atrObjecte.durabilitat <= 0)
            {
                DestruirObjecte();
            }
            else
            {
                if (SoDes != null)
                {
                    SoDes.PlayColpeja();
                }
                // At most one tier is freed per hit, deepest first. A hit that drops the
                // percentage from 100 to 15 frees only the vital tier and the cloth; the
                // structural and superficial tiers wait for later hits that still land below their
                // thresholds.
                if (porcVida <= desVital && !nivellVitalDestruit)
                {
                    DestruirNivellsEspecific(TipusNivellsDestruccio.destruccioVital);
                    nivellVitalDestruit = true;
                    DestruirRoba();
                }
                else if (porcVida <= desEstructural && !nivellEstructuralDestruit)
                {
                    DestruirNivellsEspecific(TipusNivellsDestruccio.destruccioEstructural);
                    nivellEstructuralDestruit = true;
                }
                else if (porcVida <= desSuperficial && !nivellSuperficialDestruit)
                {
                    DestruirNivellsEspecific(TipusNivellsDestruccio.destruccioSuperficial);
                    nivellSuperficialDestruit = true;
                }
            }
        }
    }

    void DestruirNivellsEspecific(TipusNivellsDestruccio nivell)
    {
        // Any value other than the three tiers, such as destruccioMortal, frees nothing.
        switch (nivell)
        {
            case TipusNivellsDestruccio.destruccioSuperficial:
                foreach (DestruiblePart item in nivellDestruibleSuperficial)
                {
                    item.DestruirPart(true, esEsmicolable);
                }
                break;
            case TipusNivellsDestruccio.destruccioEstructural:
                foreach (DestruiblePart item in nivellDestruibleEstructural)
                {
                    item.DestruirPart(true, esEsmicolable);
                }
                break;
            case TipusNivellsDestruccio.destruccioVital:
                foreach (DestruiblePart item in nivellDestruibleVital)
                {
                    item.DestruirPart(true, esEsmicolable);
                }
                break;
            default:
                break;
        }
    }

    void DestruirRoba()
    {
        if (robaPenjant.Length != 0)
        {
            for (int i = 0; i < robaPenjant.Length; i++)
            {
                // Raising every vertex's maxDistance to float.MaxValue frees the cloth vertices
                // from their skinned positions. The edited array is assigned back to the cloth,
                // which is then switched off and on.
                ClothSkinningCoefficient[] coefficients = robaPenjant[i].coefficients;
                for (int j = 0, len = coefficients.Length; j < len; j++)
                {
                    coefficients[j].maxDistance = float.MaxValue;
                }
                robaPenjant[i].coefficients = coefficients;
                robaPenjant[i].enabled = false;
                robaPenjant[i].enabled = true;
            }
        }
    }

    public void DestruirObjecte()
    {
        // Order: the parent colliders go off, then every part, untiered ones too, gets physics,
        // then the root collider becomes a trigger.
        alreadyDestruit = true;
        if (SoDes != null)
        {
            SoDes.PlayDestruir();
        }
        HabilitarCollidersParent(false);
        ActivarFisiques(true, esEsmicolable);
        CongelarRoot();
        fisiquesActivades = true;
    }
}
