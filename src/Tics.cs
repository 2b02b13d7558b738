using UnityEngine;

public class Tics : MonoBehaviour
{
}
