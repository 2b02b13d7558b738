/*
 * Keeps a UI object spinning and trailing followTarget. Each Update adds speed degrees of yaw and
 * closes followSpeed × deltaTime of the gap, about 17 percent at 10 and 60 frames per second.
 * InitTarget snaps the object onto the target and plays the child particles.
 */
using UnityEngine;

public class SkillsUIObjects : MonoBehaviour
{
    Vector3 rotate = Vector3.zero;
    public float speed = 1f;
    public float followSpeed = 10f;

    public Transform followTarget;

    ParticleSystem psLevelUp;

    void Awake()
    {
        psLevelUp = GetComponentInChildren<ParticleSystem>();
    }

    public void InitTarget()
    {
        transform.position = followTarget.position;
        psLevelUp.Play();

    }
    void Update()
    {
        rotate = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + speed, transform.eulerAngles.z);
        transform.eulerAngles = rotate;
        transform.position = Vector3.Lerp(transform.position, followTarget.position, followSpeed * Time.deltaTime);
    }


}
