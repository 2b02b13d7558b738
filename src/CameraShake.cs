using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera it holds: for a while the camera leaves its rest position by up to a given
/// distance each frame, then goes back to it.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public Transform camara;

    Vector3 posicioRepos;
    Coroutine sacseig;

    /// <summary>
    /// A new shake replaces one still running, from the same rest position.
    /// </summary>
    public void ShakingCamera(float duracio, float magnitud)
    {
        if (sacseig != null)
        {
            StopCoroutine(sacseig);
            camara.localPosition = posicioRepos;
        }
        sacseig = StartCoroutine(Sacsejar(duracio, magnitud));
    }

    IEnumerator Sacsejar(float duracio, float magnitud)
    {
        posicioRepos = camara.localPosition;
        float temps = 0f;
        while (temps < duracio)
        {
            camara.localPosition = posicioRepos + Random.insideUnitSphere * magnitud;
            temps += Time.deltaTime;
            yield return null;
        }
        camara.localPosition = posicioRepos;
        sacseig = null;
    }
}
