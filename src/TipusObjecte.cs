/// <summary>
/// Four object kinds: Arma, Armadura, Cristall and Objecte, numbered 0 to 3.
/// </summary>
public enum TipusObjecte
{
    Arma, Armadura, Cristall, Objecte
}
