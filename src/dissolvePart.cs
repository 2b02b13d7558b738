/*
 * Animates the _Cutoff value of this object's dissolve materials. A level, nivellPell, is stepped
 * each frame by CalculaPercentatge and blended into the shader through CanviarNivellPell. A hit
 * dissolves it down to minDissolve, waits 0.2 s, restores it to near maxDissolve, then tells
 * DissolveHitController to hide its hit floodies. AmagarSkin and RestaurarSkin run just the hide
 * or restore half, stopping each other first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dissolvePart : MonoBehaviour
{
    protected float speedDissolve = 10f;
    float fullDissolveLevel;
    /// <summary>
    /// Never assigned, so it stays 0 inside CalculaPercentatge.
    /// </summary>
    float maxDissolveLevel;
    /// <summary>
    /// Fixed start of the blend in CanviarNivellPell; it is set to maxDissolve for a hit and to
    /// minDissolve for hide or restore.
    /// </summary>
    float NivellDissolve;
    float nivellPell;
    protected float dissolveQuantitat = 2;
    public float maxDissolve = 100f;
    public float minDissolve = 0.001f; //No pots donar un valor 0, perquè la skin desapareixeria

    List<Material> dissolveSkin = new List<Material>();
    SkinnedMeshRenderer[] totsMaterials;
    DissolveHitController dhc;

    Coroutine coroutineActivarDissolve;
    Coroutine coroutineDesactivarDissolve;
    Coroutine coroutineRestauraSkin;
    Coroutine amagarSkin;
    Coroutine restaurarSkin;

    void Awake()
    {
        totsMaterials = GetComponents<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer r in totsMaterials)
        {
            // Reading r.material gives this renderer its own material instance, so changing
            // _Cutoff affects only this object; only materials whose name contains Dissolve are
            // driven.
            if (r.material.name.Contains("Dissolve"))
            {
                dissolveSkin.Add(r.material);
            }
        }

        // 99.999 with the defaults; restore stops once nivellPell reaches it.
        fullDissolveLevel = maxDissolve - minDissolve;

        nivellPell = maxDissolve;
        NivellDissolve = maxDissolve;
        dhc = GetComponentInParent<DissolveHitController>();

    }

    public float VelocitatDissolve
    {
        get { return speedDissolve; }
        set { speedDissolve = value; }
    }
    public float QuantitatDissolve
    {
        get { return dissolveQuantitat; }
        set { dissolveQuantitat = value; }
    }

    protected void SetParameters()
    {
        nivellPell = maxDissolve;
        NivellDissolve = maxDissolve;
    }

    public void ActivarDissolve()
    {
        // A new dissolve stops any running dissolve, wait or restore, and a hide or restore
        // started through the skin methods. nivellPell is not reset, so it continues from the
        // current level.
        if (coroutineActivarDissolve != null)
        {
            StopCoroutine(coroutineActivarDissolve);
        }

        if (coroutineDesactivarDissolve != null)
        {
            StopCoroutine(coroutineDesactivarDissolve);
        }

        if (coroutineRestauraSkin != null)
        {
            StopCoroutine(coroutineRestauraSkin);
        }

        if (amagarSkin != null)
        {
            StopCoroutine(amagarSkin);
        }

        if (restaurarSkin != null)
        {
            StopCoroutine(restaurarSkin);
        }

        NivellDissolve = maxDissolve;

        // No dissolve starts on an inactive object, leaving the level where it was.
        if (gameObject.activeSelf)
        {
            coroutineActivarDissolve = StartCoroutine(Dissoldre());
        }
    }

    IEnumerator Dissoldre()
    {
        while (nivellPell > minDissolve)
        {
            nivellPell += CalculaPercentatge(dissolveQuantitat);
            CanviarNivellPell(nivellPell);
            yield return null;
        }

        // The restore is chained only after the level reaches minDissolve.
        coroutineDesactivarDissolve = StartCoroutine(SeeingFloodies());
    }


    public void AmagarSkin()
    {
        NivellDissolve = minDissolve;
        if (amagarSkin != null)
        {
            StopCoroutine(amagarSkin);
        }
        if (restaurarSkin != null)
        {
            StopCoroutine(restaurarSkin);
        }
        amagarSkin = StartCoroutine(HideSkin());
    }
    public void RestaurarSkin()
    {
        NivellDissolve = minDissolve;

        if (restaurarSkin != null)
        {
            StopCoroutine(restaurarSkin);
        }
        if (amagarSkin != null)
        {
            StopCoroutine(amagarSkin);
        }
        restaurarSkin = StartCoroutine(RestauraSkin());
    }

    IEnumerator HideSkin()
    {
        while(nivellPell > minDissolve)
        {
            nivellPell += CalculaPercentatge(dissolveQuantitat);
            CanviarNivellPell(nivellPell);
            yield return null;
        }


        // Clamps the last step, which can overshoot below minDissolve by up to about 2.
        if (nivellPell < minDissolve)
        {
            nivellPell = minDissolve;
        }
    }

    IEnumerator RestauraSkin()
    {
        while (nivellPell < fullDissolveLevel)
        {
            nivellPell -= CalculaPercentatge(dissolveQuantitat);
            CanviarNivellPell(nivellPell);
            yield return null;
        }

        // Tells the controller the restore finished so it can hide the hit floodies.
        dhc.HideFloodiesHitSkin();

        if (nivellPell > fullDissolveLevel)
        {
            nivellPell = fullDissolveLevel;
        }
    }

    public void AnularEfecteSkin()
    {
        dhc.HideFloodiesHitSkin();
        // Sets the shader blend toward the fully restored level in one call, without changing
        // nivellPell or stopping coroutines.
        CanviarNivellPell(fullDissolveLevel);
    }

    IEnumerator SeeingFloodies()
    {
        yield return new WaitForSeconds(0.2f);
        if (coroutineRestauraSkin != null)
        {
            StopCoroutine(coroutineRestauraSkin);
        }
        coroutineRestauraSkin = StartCoroutine(RestauraSkin());
    }

    void CanviarNivellPell(float sandFinal = 1f)
    {
        // Blends from the fixed NivellDissolve toward the target by deltaTime × speed, clamped to
        // 1: at speed 10 and 0.016 s, t is 0.16, so NivellDissolve 100 and target 98 give 99.68.
        // The result is not accumulated between frames.
        ChangeSkinLevel(Mathf.Lerp(NivellDissolve, sandFinal, Time.deltaTime * speedDissolve));
    }

    float CalculaPercentatge(float quantitat)
    {
        // With maxDissolveLevel 0 this is -full × quantity/max, about -2.0 for quantity 2. So
        // dissolving lowers nivellPell by about 2 per frame, and restoring raises it by as much.
        return fullDissolveLevel * (1 - (quantitat / maxDissolve)) - (Mathf.Abs(fullDissolveLevel) - Mathf.Abs(maxDissolveLevel));
    }



    public void ChangeSkinLevel(float value)
    {
        for(int i = 0; i < dissolveSkin.Count; i++)
        {
            // _Cutoff is written on every collected material each call.
            dissolveSkin[i].SetFloat("_Cutoff", value);
        }
    }
}
