/// <summary>
/// Five armour inventory positions, numbered from Cap at 0 to Cama at 4.
/// </summary>
public enum PosicioArmaduraInventari
{
    Cap, TroncSuperior, TroncInferior, Braç, Cama
}
