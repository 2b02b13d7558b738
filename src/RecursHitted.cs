using UnityEngine;

/// <summary>
/// A weapon as a resource of its fighters: its material stats, who wields it and who threw it. Its
/// impacts are credited to the wielder, or to the thrower when nobody wields it.
/// </summary>
public class RecursHitted : MonoBehaviour
{
    private EsserViuController guerrer;
    private EsserViuController llençador;

    public void AssignarGuerrer(EsserViuController evc)
    {
        guerrer = evc;
        AcreditarImpactes();
    }

    public void AssignarLlençador(EsserViuController evc)
    {
        llençador = evc;
        AcreditarImpactes();
    }

    public AtMaterialItems GetAtributsArma()
    {
        return GetComponent<AtMaterialItems>();
    }

    private void AcreditarImpactes()
    {
        foreach (ImpacteArma impacte in GetComponentsInChildren<ImpacteArma>(true))
        {
            impacte.mySelf = guerrer != null ? guerrer : llençador;
        }
    }
}
