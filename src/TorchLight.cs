using UnityEngine;

public class TorchLight : MonoBehaviour
{
    public void StartTorching() { }
    public void StopTorching() { }
}
