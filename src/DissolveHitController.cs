/*
 * Drives the dissolve pieces of one creature's skin and the floodies effect objects shown with
 * them. Awake gathers every dissolvePart below and pushes this object's speed and amount into
 * each. The hit effect dissolves all pieces and shows FloodiesHit, which the pieces hide again
 * when they finish restoring. Slow-time visuals and the raised game event act only when the
 * creature's tMonstre is TipusMonstre.myself.
 */
using UnityEngine;

public class DissolveHitController : GameEventListener
{
    public float velocitatDissolve = 10f;
    public float quantitatDissolve = 2f;

    [SerializeField]
    dissolvePart[] partsDissolve;

    public GameObject[] FloodiesHit;
    public GameObject[] FloodiesSlowDown;

    bool ensenyaFloodies;
    public EsserViuController myself;

    private void Awake()
    {
        // The values set here override the speed and amount defaults in each dissolvePart.
        partsDissolve = GetComponentsInChildren<dissolvePart>();

        foreach (dissolvePart p in partsDissolve)
        {
            p.VelocitatDissolve = velocitatDissolve;
            p.QuantitatDissolve = quantitatDissolve;
        }

        myself = GetComponent<EsserViuController>();
        SetActiveFloodiesSlowDown(false);
    }

    public dissolvePart[] GetDissolvedParts()
    {
        return partsDissolve;
    }

    public void AmagarSkin()
    {
        // Inactive pieces are switched on first, since a coroutine cannot start on an inactive
        // GameObject.
        for (int i = 0; i < partsDissolve.Length; i++)
        {
            if (!partsDissolve[i].gameObject.activeSelf)
            {
                partsDissolve[i].gameObject.SetActive(true);
            }
            partsDissolve[i].AmagarSkin();
        }
    }

    public void RestaurarSkin()
    {
        for (int i = 0; i < partsDissolve.Length; i++)
        {
            if (!partsDissolve[i].gameObject.activeSelf)
            {
                partsDissolve[i].gameObject.SetActive(true);
            }
            partsDissolve[i].RestaurarSkin();
        }
    }

    public void AmagarDissolveParts(bool amagar)
    {
        for (int i = 0; i < partsDissolve.Length; i++)
        {
            partsDissolve[i].gameObject.SetActive(!amagar);
        }
    }

    public void ActivarDisolucio()
    {
        foreach (dissolvePart p in partsDissolve)
        {
            p.ActivarDissolve();
        }

        // Marks floodies as shown without showing them; DissolveEffect does both.
        ensenyaFloodies = true;
    }

    public void AnularDisolucio()
    {
        foreach (dissolvePart p in partsDissolve)
        {
            p.AnularEfecteSkin();
        }
    }

    public void DissolveEffect()
    {
        ActivarDisolucio();
        ensenyaFloodies = true;
        SetActiveFloodiesHit(ensenyaFloodies);
    }

    /// <summary>
    /// Called by each piece when its restore ends; the flag makes only the first call per effect
    /// hide the objects.
    /// </summary>
    public void HideFloodiesHitSkin()
    {
        if (ensenyaFloodies)
        {
            ensenyaFloodies = false;
            SetActiveFloodiesHit(ensenyaFloodies);
        }
    }

    public void SetActiveFloodiesHit(bool isActive)
    {
        for (int i = 0; i < FloodiesHit.Length; i++)
        {
            FloodiesHit[i].SetActive(isActive);
        }
    }

    public void SlowDownTime()
    {
        // Slow time hides the skin and shows FloodiesSlowDown; SpeedUpTime reverses both in the
        // opposite order.
        if (myself.tMonstre == TipusMonstre.myself)
        {
            AmagarSkin();
            SetActiveFloodiesSlowDown(true);
        }
            
    }

    public void SpeedUpTime()
    {
        if (myself.tMonstre == TipusMonstre.myself)
        {
            SetActiveFloodiesSlowDown(false);
            RestaurarSkin();
        }
    }

    public void SetActiveFloodiesSlowDown(bool isActive)
    {
        if (myself.tMonstre == TipusMonstre.myself)
        {
            for (int i = 0; i < FloodiesSlowDown.Length; i++)
            {
                FloodiesSlowDown[i].SetActive(isActive);
            }
        }
    }

    //Activar la imatge i style normal
    public override void OnEventRaised()
    {
        // The event restores normal vision only for that same creature type.
        if (myself.tMonstre == TipusMonstre.myself)
        {
            myself.GetMedielerController().ActivarVisioNormal();
        }
    }
}
