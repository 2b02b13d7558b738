/// <summary>
/// Item attributes.
/// </summary>
public enum TipusAtributsItem
{
    Força, //Forsa que fa.
    Impacte,
    Resistencia,
    Durabilitat,
    Textil,
    Pes,
    Qualitat,
}
