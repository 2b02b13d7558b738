/// <summary>
/// Three attitudes: Agressiu at 0, Passiu at 1 and Fugitiu at 2.
/// </summary>
public enum TipusActitud
{
    Agressiu,
    Passiu,
    Fugitiu
}
