/// <summary>
/// Three kinds: Animal at 0, Monstre at 1 and Medieler at 2.
/// </summary>
public enum TipusEsserViu
{
    Animal,
    Monstre,
    Medieler
}
