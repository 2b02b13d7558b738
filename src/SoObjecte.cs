using UnityEngine;

public class SoObjecte : MonoBehaviour
{
    public void PlaySo(AudioClip clip) { }
}
