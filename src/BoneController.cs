using UnityEngine;

public class BoneController : MonoBehaviour
{
    public bool activateBone;
    public PosicioArmaduraInventari pai;
}
