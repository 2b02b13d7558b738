using UnityEngine;

public class DetectaTerra : MonoBehaviour
{
    public void CorregirInclinacio() { }
    public float DistanciaTerra() { return 0f; }
}
