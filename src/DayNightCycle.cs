/*
 * Turns the sun once every secondsInFullDay seconds of fixed steps and dims it to zero outside the
 * day part of the cycle, with short ramps at dawn and dusk.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
    public float secondsInFullDay = 120;
    [HideInInspector]
    public float timeMultiplier = 1f;    
    public Light sun;
    [Range(0, 1)]
    public float currentTimeOfDay;

    private float posXSol;
    private float sunInitialIntensity;

    void Start()
    {
        sunInitialIntensity = sun.intensity;
        // The sun's yaw is picked once per run, between 0 and 170 degrees.
        posXSol = Random.Range(0f, 170f);
    }

    void FixedUpdate()
    {
        UpdateSun();
        // With secondsInFullDay at 120 and a 0.02 s step, each step adds 0.02/120, about 0.000167.
        currentTimeOfDay += (Time.deltaTime / secondsInFullDay) * timeMultiplier;
        if (currentTimeOfDay >= 1)
        {
            currentTimeOfDay = 0;
        }             
    }
    void UpdateSun()
    {
        // The pitch is the time times 360, minus 90: 0 gives -90, 0.25 gives 0 and 0.5 gives 90.
        sun.transform.localRotation = Quaternion.Euler((currentTimeOfDay * 360f) - 90, posXSol, 0);

        float sunIntensityMultiplier = 1;
        if (currentTimeOfDay <= 0.23f || currentTimeOfDay >= 0.75f)
        {
            sunIntensityMultiplier = 0;
        }
        else if (currentTimeOfDay <= 0.25f)
        {
            // The dawn ramp runs over 0.02 of the day. At 0.24 it gives (0.24-0.23)*50 = 0.5.
            sunIntensityMultiplier = Mathf.Clamp01((currentTimeOfDay - 0.23f) * (1 / 0.02f));
        }
        else if (currentTimeOfDay >= 0.73f)
        {
            // At dusk, 0.74 gives 1-(0.01*50) = 0.5.
            sunIntensityMultiplier = Mathf.Clamp01(1 - ((currentTimeOfDay - 0.73f) * (1 / 0.02f)));
        }

        sun.intensity = sunInitialIntensity * sunIntensityMultiplier;
    }
}
