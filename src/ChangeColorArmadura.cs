using UnityEngine;

public class ChangeColorArmadura : MonoBehaviour
{
    public bool skinnedMaterial;
}
