/// <summary>
/// Ten movement states numbered from Idle at 0 to Saltar at 9.
/// </summary>
public enum EnumEstatMoviment
{
    Idle, Acotxar,AcotxarRapid, Caminar, Trotar, Correr,LluitarEnemic,LluitarMedieler, Defensar, Saltar
}
