/// <summary>
/// Two values: Masculí at 0 and Femeni at 1, nothing else.
/// </summary>
public enum TipusGenere { Masculí,Femeni}
