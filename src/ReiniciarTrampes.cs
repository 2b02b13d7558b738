using UnityEngine;

public class ReiniciarTrampes : MonoBehaviour
{
    public bool trampesReiniciades;
}
