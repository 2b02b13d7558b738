using UnityEngine;

public class RecursHitted : MonoBehaviour
{
    public void AssignarGuerrer(EsserViuController evc) { }
    public void AssignarLlençador(EsserViuController evc) { }
    public AtMaterialItems GetAtributsArma() { return null; }
}
