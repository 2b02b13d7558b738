using UnityEngine;

public class HandEmmiter : MonoBehaviour
{
    UltimateAttack ultAt;
    public Rigidbody sourceEmmiter;

    // Start is called before the first frame update
    void Start()
    {
        ultAt = GetComponentInParent<UltimateAttack>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ultAt.performUltimateAttack > 0)
        {
            // Closes deltaTime of the gap per frame (0.02 closes 2%), so it follows at the same
            // pace at any frame rate.
            transform.position = Vector3.Lerp(transform.position, sourceEmmiter.transform.position, Time.deltaTime);

        }
    }
}
