/*
 * When its event is raised, or when ActivarVisio is called, shows the DimensionController entries
 * marked for the floodies view and hides the others, one entry per frame. Inicialitzar must run
 * first, because the coroutine reads dc.
 */
using System.Collections;
using UnityEngine;

public class FloodiesGameEventListener : GameEventListener
{
    Coroutine activarObj;
    DimensionController dc;
    public void Inicialitzar()
    {
        dc = GetComponent<DimensionController>();
    }
    public override void OnEventRaised()
    {
        // Stopping the pass that is still running means only the latest request sets the final
        // state.
        if (activarObj != null)
        {
            StopCoroutine(activarObj);
        }
        activarObj = StartCoroutine(ActivarObjecte());
    }
    public void ActivarVisio()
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
            if (dc.dimensioObj[i].obj != null)
            {
                if (dc.dimensioObj[i].floodiesView)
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
            // The yield is outside the null check, so entries with no object still take a frame.
            yield return null;
        }
    }
}
