/// <summary>
/// Five magic kinds numbered from Aire at 0 to Veri at 4.
/// </summary>
public enum EnumTipusMagia
{
    Aire, Foc, Gel, Llamp, Veri
}
