/// <summary>
/// Holds idArma, an EstilLluita string, idLluita, maxCombo and UltimateAttackSteps; not marked
/// Serializable.
/// </summary>
public struct _TipusLluita
{
    public int idArma;
    public string EstilLluita;
    public int idLluita;
    public int maxCombo;
    public int UltimateAttackSteps;
}
