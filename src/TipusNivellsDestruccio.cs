/// <summary>
/// Four destruction levels, from destruccioSuperficial at 0 up to destruccioMortal at 3.
/// </summary>
public enum TipusNivellsDestruccio
{
    destruccioSuperficial, destruccioEstructural, destruccioVital, destruccioMortal
}
