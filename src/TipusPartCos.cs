/// <summary>
/// Seventeen values, including paired R and L members, with Objecte last at 16.
/// </summary>
public enum TipusPartCos
{
    Cap,
    Pit,
    Cadera,
    BraçR,
    BraçL,
    AvantBraçR,
    AvantBraçL,
    MaR,
    MaL,
    CamaR,
    CamaL,
    EspinillaR,
    EspinillaL,
    PeuR,
    PeuL,
    Columna,
    Objecte
}
