using UnityEngine;

/// <summary>
/// A weapon as a resource of its fighters: its material stats, who wields it and who threw it. Its
/// impacts are credited to the wielder, or to the thrower while it flies; a dropped weapon's to
/// nobody.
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
        EquiparArma arma = GetComponent<EquiparArma>();
        EsserViuController autor = guerrer != null ? guerrer : (arma != null && arma.Llençant ? llençador : null);
        foreach (ImpacteArma impacte in GetComponentsInChildren<ImpacteArma>(true))
        {
            impacte.mySelf = autor;
        }
    }
}
