/// <summary>
/// Four golem element kinds, numbered from Terra at 0 to Veri at 3.
/// </summary>
public enum ElementGolem{
Terra,Foc,Gel,Veri
}
