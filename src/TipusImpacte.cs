/// <summary>
/// Three impact kinds: Tallar at 0, Esmicolar at 1 and Punxar at 2.
/// </summary>
public enum TipusImpacte
{
    Tallar,
    Esmicolar,
    Punxar
}
