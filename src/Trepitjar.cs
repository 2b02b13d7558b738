using UnityEngine;

/// <summary>
/// Footsteps: the dust of each foot, started when the foot lands and stopped when it lifts, as the
/// walking clips' events say.
/// </summary>
public class Trepitjar : MonoBehaviour
{
    public ParticleSystem peuDret;
    public ParticleSystem peuEsquerre;

    public void TrepitjarDretaStart()
    {
        peuDret.Play();
    }

    public void TrepitjarDretaStop()
    {
        peuDret.Stop();
    }

    public void TrepitjarEsquerraStart()
    {
        peuEsquerre.Play();
    }

    public void TrepitjarEsquerraStop()
    {
        peuEsquerre.Stop();
    }
}
