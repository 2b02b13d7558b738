using UnityEngine;

public class Trepitjar : MonoBehaviour
{
    public void TrepitjarDretaStart() { }
    public void TrepitjarDretaStop() { }
    public void TrepitjarEsquerraStart() { }
    public void TrepitjarEsquerraStop() { }
}
