using UnityEngine;

public class InventariController : MonoBehaviour
{
    public bool UsantInventari;

    public void NavegarInventariAmunt() { }
    public void NavegarInventariAvall() { }
    public void NavegarInventariMateixaPosicioArmadura(int direccio) { }
    public void ObrirInventari() { }
    public void TancarInventari() { }
}
