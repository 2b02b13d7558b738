/*
 * One breakable piece of an object run by DestruibleController. Awake makes its Rigidbody
 * kinematic and spawns a stopped copy of fumDestruitPrefab at its position as a child, so
 * fumDestruitPrefab must be assigned. The controller sets its collider, mass, physics and damage
 * tier. DestruirPart frees the piece with collider, physics and gravity, may puff smoke, and may
 * smash it through SmashElement.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SmashElement))]
public class DestruiblePart : MonoBehaviour
{
    Rigidbody rbObject;
    public ParticleSystem fumDestruitPrefab;

    [HideInInspector]
    public TipusNivellsDestruccio tNivellDestruccio = TipusNivellsDestruccio.destruccioMortal;

    public float quantitatFumPerc = 25f;

    ParticleSystem fumDestruit;
    SmashElement esmicolarElements;
    Collider colisionador;
    public bool alreadyDestruit;

    protected bool nivellAssignat;

    public bool AlreadyDestruit
    {
        get
        {
            return alreadyDestruit;
        }
        set
        {
            alreadyDestruit = value;
        }
    }

    void Awake()
    {
        colisionador = GetComponent<Collider>();
        rbObject = GetComponent<Rigidbody>();
        rbObject.isKinematic = true;
        fumDestruit = Instantiate(fumDestruitPrefab);
        fumDestruit.Stop();
        esmicolarElements = GetComponent<SmashElement>();
        fumDestruit.transform.position = transform.position;
        fumDestruit.transform.SetParent(transform);
    }

    public bool NivellDestruccioAssignat
    {
        get
        {
            return nivellAssignat;
        }
        set
        {
            nivellAssignat = value;
        }
    }

    public void PolsImpacte()
    {
        fumDestruit.Play();
    }

    public void ActivarColisionadorFill(bool activar)
    {
        colisionador.enabled = activar;
    }
    /// <summary>
    /// agafar el component per modificar-lo per exemple el valor de la masa desde DestruibleController.cs
    /// </summary>
    public Rigidbody DestruiblePartRigidBody()
    {
        return rbObject;
    }

    public void ConfigurarPart(bool activar)
    {
        rbObject.isKinematic = !activar;
        rbObject.useGravity = activar;
    }
    /// <summary>
    /// Activar fisiques de la part en concret i que tingui gravetat
    /// </summary>
    public void DestruirPart(bool activar, bool esmicolar)
    {
        colisionador.enabled = activar;
        rbObject.isKinematic = !activar;
        rbObject.useGravity = activar;
        // With activar false the part turns kinematic again, its collider goes off and its
        // destroyed flag is cleared.
        alreadyDestruit = activar;

        if (activar)
        {
            float rebijarFum = Random.Range(0f, 100f);
            // Smoke plays with about quantitatFumPerc percent chance: at 25, the roll from 0 to
            // 100 must reach 75 or more.
            if (rebijarFum >= (100 - quantitatFumPerc))
            {
                fumDestruit.Play();
            }
            if (esmicolar)
            {
                esmicolarElements.Esmicolar();
            }
        }
    }
}
