/*
 * When raised, or when ActivarVisio is called from DimensionController's Awake, walks the
 * DimensionController entries one per frame. It shows those marked for mediepolys and hides the
 * rest. Inicialitzar must set dc before either call.
 */
using System.Collections;
using UnityEngine;

public class MediepolysGameEventListener : GameEventListener
{
    Coroutine activarObj;
    DimensionController dc;
    public void Inicialitzar()
    {
        dc = GetComponent<DimensionController>();
    }

    public void ActivarVisio()
    {
        // Stopping the unfinished pass means only the latest request decides which objects end up
        // visible.
        if(activarObj != null)
        {
            StopCoroutine(activarObj);
        }
        activarObj = StartCoroutine(ActivarObjecte());
    }
    public override void OnEventRaised()
    {
        if (activarObj != null)
        {
            StopCoroutine(activarObj);
        }
        activarObj = StartCoroutine(ActivarObjecte());
    }

    IEnumerator ActivarObjecte()
    {
        for (int i = 0; i < dc.dimensioObj.Length; i++)
        {
            //Si l'objecte no te referenciat cap obj, no ho canviem perquè no seria possible
            if (dc.dimensioObj[i].obj != null)
            {
                if (dc.dimensioObj[i].mediepolysView)
                {
                    if (!dc.dimensioObj[i].obj.activeSelf)
                    {
                        dc.dimensioObj[i].obj.SetActive(true);
                    }
                }
                else if (dc.dimensioObj[i].obj.activeSelf)
                {
                    dc.dimensioObj[i].obj.SetActive(false);
                }
            }
            // One entry is handled per frame, so a list of 30 takes 30 frames.
            yield return null;
        }
    }
}
