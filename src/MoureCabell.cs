/*
 * Each LateUpdate, after animation, snaps this object to the position and rotation of engatxaCap.
 */
using UnityEngine;

public class MoureCabell : MonoBehaviour
{
    public Transform engatxaCap;

    private void LateUpdate()
    {
        gameObject.transform.position = engatxaCap.position;
        gameObject.transform.rotation = engatxaCap.rotation;
       
    }
}
