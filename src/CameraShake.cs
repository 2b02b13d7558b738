using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public void ShakingCamera(float duracio, float magnitud) { }
}
