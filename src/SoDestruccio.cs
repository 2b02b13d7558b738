using UnityEngine;

public class SoDestruccio : MonoBehaviour
{
    public void PlayColpeja() { }
    public void PlayDestruir() { }
}
