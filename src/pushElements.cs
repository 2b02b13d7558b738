using UnityEngine;

public class pushElements : MonoBehaviour
{
    public void ChargeForce() { }
}
