using UnityEngine;

public class ThrowWeapon : MonoBehaviour
{
    public Transform aimTarget;
    public Transform startThrow;

    public void Llençar(int força) { }
}
