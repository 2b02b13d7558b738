/*
 * Each frame builds an arc of points ahead of the object in its up–forward plane and linecasts
 * between neighbouring points. The first collider found is kept and the object turns to face it,
 * so the rebuilt arc follows that target. With debugar set, the arc is also drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampVisioController : MonoBehaviour
{
    public float radius = 20f;
    public int segments = 20;
    public float curveAmount = 120f;
    
    /// <summary>
    /// Caps how many transforms objectesDetectats takes; with 1, only the first hit is ever stored.
    /// </summary>
    int maxFocus = 1;

    public int focus;
    List<Transform> objectesDetectats = new List<Transform>();

    float calcAngle;
    float alçada;
    float visio;

    List<Vector3> nodes;

    public bool debugar;

    public void Start()
    {
        nodes = new List<Vector3>();
    }

    private void Update()
    {
        CalculatePoints();

        if (debugar)
        {
            DrawLines();
        }

        CheckForHits();

    }

    private void CalculatePoints()
    {
        nodes.Clear();

        // The arc is centred on forward: with 120° and 20 segments the angles step by 6 from 30 to
        // 150, cos giving the up offset and sin the forward one.
        calcAngle = ((90 - (curveAmount / 2)));

        for (int i = 0; i < segments + 1; i++)
            {
              alçada = Mathf.Cos(calcAngle * Mathf.Deg2Rad) * radius;
              visio = Mathf.Sin(calcAngle * Mathf.Deg2Rad) * radius;

            nodes.Add(transform.position + transform.up * alçada + (transform.forward * visio));

            calcAngle = calcAngle + (curveAmount / (segments));
        }

        Debug.Log(calcAngle);
    }

    private void CheckForHits()
    {
        RaycastHit hit;

        for (int i = 0; i < nodes.Count - 1; i++)
        {
            if (Physics.Linecast(nodes[i], nodes[i + 1], out hit))
            {
                if(focus < maxFocus)
                {
                    objectesDetectats.Add(hit.collider.gameObject.transform);
                    focus++;
                }
                
                // Once focus reaches maxFocus, later hits still turn the object, but always toward
                // the first stored target.
                transform.LookAt(objectesDetectats[0].transform.position);

                Debug.Log("Hit " + hit.collider.gameObject.GetComponentInParent<MedielerController>());
            }
        }
    }

    private void DrawLines()
    {
        for (int i = 0; i < nodes.Count - 1; i++)
        {
            Debug.DrawLine(transform.position, nodes[i], Color.red, 0.5f); //Línies d'union
            Debug.DrawLine(nodes[i], nodes[i + 1], Color.red, 0.5f); //Línies de dins
        }
        Debug.DrawLine(transform.position, nodes[nodes.Count - 1], Color.red, 0.5f);
    }

    
}
