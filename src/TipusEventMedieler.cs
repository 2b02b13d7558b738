/// <summary>
/// Eleven event kinds, numbered from Caminar at 0 to FloodSandTimeFin at 10.
/// </summary>
public enum TipusEventMedieler
{
    Caminar, Correr, Dash, DonarHit, Esquivar, Llençar, Parry, RebreHit, MeidepolysView,FloodiesView,FloodSandTimeFin
}
