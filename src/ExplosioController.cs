/*
 * Tracks a bomb's fall and turns its landing into smoke effects. While the Bomba has not exploded,
 * FixedUpdate records the highest distance to the ground reached. When the bomb comes within 2
 * units of the ground, that peak decides whether the shared falling-smoke system plays and whether
 * a burst of shrapnel smoke is spawned, and then all fall state is cleared. Each shrapnel piece is
 * a separate ExplosioFum instance launched with a random impulse.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(DetectaTerra))]


public class ExplosioController : MonoBehaviour
{

    public ExplosioFum metrallaFumPrefab;
    ExplosioFum metrallaFum;
    public ParticleSystem fumCaigudaPrefab;
    /// <summary>
    /// A single falling-smoke instance is created in Start and moved to the bomb each time it
    /// plays.
    /// </summary>
    ParticleSystem fumCaiguda;
    
    DetectaTerra dt;
    Bomba bom;

    /// <summary>
    /// Highest ground distance seen since the last landing; reset to 0 when the bomb lands.
    /// </summary>
    float maxAlçada;
    public bool activarOnaExpansiva = false;
    bool activarMetralla;

    int metrallaGenerada;
    
    // Start is called before the first frame update
    void Start()
    {
        bom = GetComponent<Bomba>();
        
        dt = GetComponentInParent<DetectaTerra>();
        // metrallaFum is set only by AssignarExplosioFum or CrearExplosio, so this runs only if
        // one of them was called before Start.
        if (metrallaFum != null)
        {
            AssignarExplosioFum(metrallaFum.GetComponent<ExplosioFum>());

        }
        fumCaiguda = Instantiate(fumCaigudaPrefab, transform.position, transform.rotation);
        

    }

    void CrearOnaExpansiva()
    {
        fumCaiguda.transform.position = transform.position;
        fumCaiguda.Play();
    }

    private void Update()
    {
        // A flag left set once the bomb has gone off is consumed on the next frame, spawning one
        // piece of shrapnel; during a fall FixedUpdate keeps it for the landing.
        if (activarOnaExpansiva && bom.HaExplotat())
        {
            CrearExplosio();
            activarOnaExpansiva = false;
        }
    }


    private void FixedUpdate()
    {
        // Fall tracking runs only while HaExplotat() is false.
        if (!bom.HaExplotat())
        {
            if (dt.DistanciaTerra() > maxAlçada)
            {
                maxAlçada = dt.DistanciaTerra();
            }

            // Example: a peak of 30 arms only the shock wave, and a peak of 80 fails the first
            // test and arms both. Peaks in the 50–70 range take the first branch. Peaks of 20 or
            // less change nothing.
            if (maxAlçada > 20 && maxAlçada < 70)
            {
                activarOnaExpansiva = true;
                activarMetralla = false;
            }
            else if (maxAlçada >= 50)
            {
                activarOnaExpansiva = true;
                activarMetralla = true;
            }



            // Runs on every physics step spent within 2 units of the ground. After the reset the
            // peak is under 2, so nothing is armed again until the bomb rises above 20.
            if (dt.DistanciaTerra() < 2)
            {
                dt.CorregirInclinacio();
                if (activarOnaExpansiva)
                {
                    CrearOnaExpansiva();
                }

                if (activarMetralla)
                {
                    metrallaGenerada = 0;
                    // Rolled once: 2 to 9 pieces, each count as likely.
                    int numMetralla = Random.Range(2, 10);
                    while (metrallaGenerada < numMetralla)
                    {
                        CrearExplosio();
                        metrallaGenerada++;
                    }
                }

                maxAlçada = 0;
                activarMetralla = false;
                activarOnaExpansiva = false;
            }
        }
    }

    void CrearExplosio()
    {
        metrallaFum = Instantiate(metrallaFumPrefab, transform.position, transform.rotation);

        metrallaFum.transform.SetParent(null);
        // Int arguments select the integer Random.Range, whose maximum is exclusive: sideways -50
        // to 49 and upward 50 to 119, applied as an instant impulse.
        metrallaFum.GetComponent<Rigidbody>().AddForce(Random.Range(-50,50), Random.Range(50, 120), Random.Range(-50, 50), ForceMode.Impulse);
    }

    public void AssignarExplosioFum(ExplosioFum explosio)
    {
        // A new instance is created and parented to the bomb whatever is passed in, and it
        // replaces metrallaFum.
        explosio = Instantiate(metrallaFumPrefab, transform.position, transform.rotation);
        explosio.transform.SetParent(transform);
        metrallaFum = explosio;
    }
}
