/*
 * Swaps a plain mesh for a charge mesh while the effect runs, and meanwhile pulses the emission
 * colour of a shared material every frame.
 */
using UnityEngine;

public class ArmaFX : CustomFX
{
    public float dist = 2;
    public Material armaMat;
    Color chargeColorLow, chargeColorHigh;
    Color currentColor;

    private bool fxActivate = false;

    public SkinnedMeshRenderer smr;
    public SkinnedMeshRenderer currentSmrCharge;
    void Awake()
    {
        // Both ends start at red 60 and are scaled, giving 60×0.16=9.6 for low and 60×0.064=3.84
        // for high.
        chargeColorLow = new Color(60.0f, 0, 0, 0);
        chargeColorHigh = new Color(60, 0, 0, 0);
        chargeColorLow *= Mathf.Pow(0.4f, 2);
        chargeColorHigh *= Mathf.Pow(0.4f, 3);
        // Starts stopped: plain mesh shown, charge mesh hidden, pulsing off.
        StopFX();
    }

    public override void StartFX()
    {
        currentSmrCharge.gameObject.SetActive(true);
        smr.gameObject.SetActive(false);
        fxActivate = true;
    }

    public override void StopFX()
    {
        fxActivate = false;
        smr.gameObject.SetActive(true);
        currentSmrCharge.gameObject.SetActive(false);

    }

    void Update()
    {
        if (fxActivate)
        {
            // With dist=2, lerp climbs from 0 to 1 over two seconds, then falls back; dist must be
            // nonzero.
            float lerp = Mathf.PingPong(Time.time, dist) / dist;
            currentColor = Color.Lerp(chargeColorLow, chargeColorHigh, lerp);
            armaMat.SetColor("_EmissionColor", currentColor);
        }
    }
}
