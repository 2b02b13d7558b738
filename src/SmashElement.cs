using UnityEngine;

public class SmashElement : MonoBehaviour
{
    public void Esmicolar() { }
}
