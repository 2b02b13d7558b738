/// <summary>
/// Nine armour slots, with Escut at 7 and Floodies last at 8.
/// </summary>
public enum TipusArmadura
{
Cap,
TroncSuperior,
TroncInferior,
BraçDret,
BraçEsquerra,
CamaDreta,
CamaEsquerra,
Escut,
Floodies
}
