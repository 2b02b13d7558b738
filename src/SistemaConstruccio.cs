using UnityEngine;

/// <summary>
/// The building system a fighter can enter; nothing of it is used yet.
/// </summary>
public class SistemaConstruccio : MonoBehaviour
{
}
