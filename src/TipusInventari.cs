/// <summary>
/// Four inventory kinds numbered from Armadures at 0 to Objectes at 3.
/// </summary>
public enum TipusInventari
{Armadures,armes,Cristalls,Objectes}
