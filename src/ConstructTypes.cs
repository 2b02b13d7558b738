/// <summary>
/// Four construction kinds, numbered implicitly from Terra at 0 to Finestra at 3.
/// </summary>
public enum ConstructTypes { Terra, Parets,Porta,Finestra}
