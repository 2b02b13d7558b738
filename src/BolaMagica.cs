/*
 * Moves a magic ball along the ground and slows it down to a stop. On each physics step, until it
 * is stopped, a downward ray puts the ball at the height it hits, or at height zero when it hits
 * nothing. ReduirVelocitat starts a coroutine that lowers the speed every 0.1 seconds and shrinks
 * the stone sizes of the crater effect; when it ends, the ball stops following the ground.
 * SetMagiaController must run before any trigger contact, since each contact is handed to the
 * MagiaController with this object's ImpacteArma, Rigidbody and transform.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.VFX;
using Color = UnityEngine.Color;


public class BolaMagica : MonoBehaviour
{
    public float speed = 30.0f;
    public float slowDownRate = 0.01f;
    public float detectingDistance = 0.1f;
    public float destroyDelay = 5f;
    public float forceRatio = 50;

    private Rigidbody rb;
    private bool stopped;

    public GameObject parent;

    public Collider col;

    private VisualEffect vfxBola;

    private float orientarRotacio;

    private MagiaController magiaController;

    public VisualEffect pedresCrater;
    private ImpacteArma impa;
    private Transform trans;

    private void Awake()
    {
        trans = transform;
        impa = GetComponent<ImpacteArma>();
        vfxBola = GetComponentInChildren< VisualEffect > ();
        // The ball starts at height zero; FixedUpdate then puts it onto the ground.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        if (GetComponent<Rigidbody>() != null) rb = GetComponent<Rigidbody>();
        else Debug.Log("No Rigidbody!");
        // The parent object is scheduled for destruction destroyDelay seconds after Awake, 5 by
        // default.
        Destroy(parent, destroyDelay);
    }
    public void ReduirVelocitat()
    {
        StartCoroutine(SlowDownRate());
    }

    public void SetMagiaController(MagiaController mc)
    {
        magiaController = mc;
        // impa is read in Awake, so this must run after it; the caster's EsserViu becomes mySelf
        // of the impact.
        impa.mySelf = magiaController.EsserViu();
    }

    public void SetOrientacio(float angle)
    {
        orientarRotacio = angle;

        // The angle goes to the ball effect's Angle property.
        vfxBola.SetFloat("Angle", orientarRotacio);
    }


    private void FixedUpdate()
    {
        if (!stopped)
        {
            // The ray starts one unit above the ball and reaches detectingDistance under it, so the
            // ball climbs ground up to one unit higher and follows it down by 0.1.
            Vector3 baseRaig = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            RaycastHit hit;
            Debug.DrawRay(baseRaig, transform.TransformDirection(-Vector3.up * detectingDistance), Color.red);
            if (Physics.Raycast(baseRaig, transform.TransformDirection(-Vector3.up), out hit, 1 + detectingDistance))
            {
                Vector3.Lerp(transform.position, new Vector3(transform.position.x, hit.point.y, transform.position.z), Time.deltaTime);
                transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
            else
            {

                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            }
        }
    }

    IEnumerator SlowDownRate()
    {
        // Starting speed and stone sizes are read once, before the loop, as the base values for
        // every step.
        float originalVelocitat = rb.velocity.magnitude;
        float minSizePedres = pedresCrater.GetFloat("minTamanyPedra");
        float maxSizePedres = pedresCrater.GetFloat("maxTamanyPedra");


        float currentMinTamany = pedresCrater.GetFloat("minTamanyPedra");
        float currentMaxTamany = pedresCrater.GetFloat("maxTamanyPedra");
        float t = 1f;
        // With slowDownRate 0.01, t falls from 1 in about 100 steps of 0.1 seconds, so the
        // slowdown takes roughly 10 seconds.
        while (t > 0f)
        {
            // Speed is t of the starting speed, in the current direction: 1, then 0.99, then 0.98
            // of it with the default rate.
            rb.velocity = rb.velocity.normalized * (originalVelocitat * t);
            // Ratio of starting to current speed, 1/t; it grows as the ball slows, which shrinks
            // the target stone sizes, also for a ball that stands still.
            float ratioVelocitat = 1f / t;

            // Each step moves a size a deltaTime fraction of the way toward the base size times t;
            // at t = 0.5 the target is half the base.
            float tempMinSize = Mathf.Lerp(currentMinTamany, minSizePedres / ratioVelocitat, Time.deltaTime);
            float tempMaxSize = Mathf.Lerp(currentMaxTamany, maxSizePedres / ratioVelocitat, Time.deltaTime);

            pedresCrater.SetFloat("minTamanyPedra", tempMinSize);
            pedresCrater.SetFloat("maxTamanyPedra", tempMaxSize);

            // Reading the values back from the effect makes the next step start from what the
            // graph now holds.
            currentMinTamany = pedresCrater.GetFloat("minTamanyPedra");
            currentMaxTamany = pedresCrater.GetFloat("maxTamanyPedra");

            t -= slowDownRate;
            yield return new WaitForSeconds(0.1f);
        }
        // From here on, FixedUpdate no longer moves the ball to the ground.
        stopped = true;
    }

    private void OnTriggerEnter(Collider other)
    {   
            magiaController.CalculaColisio(other, impa, rb, trans);
        
    }

    
}
