using UnityEngine;

public class SistemaConstruccio : MonoBehaviour
{
}
