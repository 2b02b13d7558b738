/// <summary>
/// Eleven monster kinds, numbered from Bandit at 0 to Enemic at 10.
/// </summary>
public enum TipusMonstre
{
    Bandit, Gegant, Drac, Medusa, GolemPedra, GolemFoc, GolemGel, GolemVeri,ciutada, myself, Enemic
}
