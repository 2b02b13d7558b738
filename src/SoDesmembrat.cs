using UnityEngine;

public class SoDesmembrat : MonoBehaviour
{
}
