/*
 * Hides the enemies in enemics as soon as the object wakes. When a collider on a layer in
 * esserViuLayer enters this trigger and trigajat is false, it shows those enemies and hides any
 * object in amagar that is still active.
 */
using UnityEngine;

public class ActivarEnemics : MonoBehaviour
{
    public GameObject[] enemics;
    public GameObject[] amagar;
    public LayerMask esserViuLayer;
    public LayerMask collisionableObjects;
    public bool trigajat;
    void Awake()
    {
       foreach (GameObject g in enemics)
        {
            g.SetActive(false);
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        // The mask test shifts 1 left by the collider's layer. A collider on layer 12 passes only
        // if bit 12 of esserViuLayer is set.
        if(((esserViuLayer.value & (1 << col.gameObject.layer)) > 0) && !trigajat)
        {
            foreach (GameObject g in enemics)
            {
                g.SetActive(true);
            }
            foreach (GameObject g in amagar)
            {
                if (g.activeSelf)
                {
                    g.SetActive(false);
                }
            }
        }
    }   
}
