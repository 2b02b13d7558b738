/// <summary>
/// Five categories with explicit ascending values 45 to 97, so zero names none.
/// </summary>
public enum TipusCategoriaObjecte
{
 Pobre =45, Obrer = 65,Militar=80, Noble = 90,Reial= 97
}
