using UnityEngine;

public class Botiga : MonoBehaviour
{
    public void InstanciarCategoriaRandom() { }
}
