using UnityEngine;

public class SoGeneric : MonoBehaviour
{
    public void ParaSo() { }
    public void ReprodueixSo() { }
}
