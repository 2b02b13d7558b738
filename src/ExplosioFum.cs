/*
 * Drives one smoke particle burst. On start it caches the ParticleSystem, rolls a random start
 * size of 0.15–0.35 and a duration of 0.5–1.5, then plays or stops according to explotar. Once the
 * system reports stopped, Update destroys this component.
 */
using UnityEngine;

public class ExplosioFum : MonoBehaviour
{
    public bool explotar;
    private ParticleSystem partExp;

    float sizeRand;
    float durationRand;
    public bool configSize = false;

    // Start is called before the first frame update
    void Start()
    {
        InicialitzarExplosio();
    }
    
    // Update is called once per frame
    void Update()
    {
        if (partExp.isStopped)
            Destroy(this);

    }

    public void InicialitzarExplosio()
    {
        partExp = GetComponent<ParticleSystem>();

        ConfiguracioAutomatica();
        GenerarExplosioFum(explotar);
    }

    public void ConfiguracioAutomatica()
    {

        sizeRand = Random.Range(0.15f, 0.35f);
        durationRand = Random.Range(0.5f, 1.5f);

        var mainPs = partExp.main;

        mainPs.startSize = sizeRand;
        mainPs.duration =  durationRand;

    }

    /// <summary>
    /// Overrides the random duration from ConfiguracioAutomatica; the main module is a handle, so
    /// the assignment reaches the system.
    /// </summary>
    public void ConfigurarDuracio(float duracio)
    {
        var mainPs = partExp.main;
        mainPs.duration = duracio;
    }

    public void ConfigurarMida(float mida)
    {
        var mainPs = partExp.main;
        mainPs.startSize = mida;
    }

    /// <summary>
    /// Returns the requested flag, not whether the particle system is actually playing.
    /// </summary>
    public bool EstaExplotant()
    {
        return explotar;
    }

    public void GenerarExplosioFum(bool act)
    {
        if (act)
        {
            partExp.Play();
        }
        else
        {
            partExp.Stop();
        }
    }


}
