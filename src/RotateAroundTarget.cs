/*
 * While activar is set, orbits TargetingObject about the world up axis at speed degrees per
 * second, so 100 completes a circle in 3.6 seconds. ActivarTargeting shows or hides the target and
 * sets activar at the same time.
 */
using UnityEngine;

public class RotateAroundTarget : MonoBehaviour
{
    public int speed = 100;
    public bool activar;
    Vector3 offset;
    public GameObject TargetingObject;

    void ActivarTargeting(bool act)
    {
        TargetingObject.SetActive(act);
        activar = act;
    }
    void Start()
    {
        offset = transform.position - TargetingObject.transform.position;
    }

    void Update()
    {
        if (activar)
        {
            transform.RotateAround(TargetingObject.transform.position, Vector3.up, speed * Time.deltaTime);
        }
    }
}
