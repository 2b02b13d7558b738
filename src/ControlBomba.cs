/*
 * On the first collision, sets off the attached Bomba with power multiplied by 100, using the radi
 * copied into it at Start. The explota flag keeps later collisions from triggering it again.
 */
using UnityEngine;

[RequireComponent(typeof(Bomba))]
[RequireComponent(typeof(ExplosioController))]
public class ControlBomba : MonoBehaviour
{
    private Bomba boom;
    private Rigidbody myRb;
    private bool explota;

    public float radi;
    public float power;
    
    void Start()
    {
        boom = GetComponent<Bomba>();
        boom.radi = radi;
        myRb = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision col)
    {

        if (!explota)
        {
            boom.Explotar(power*100);
            explota = true;
        }

    }
}
