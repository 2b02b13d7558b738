/// <summary>
/// Two values: Arma at 0 and Armadura at 1, with none beyond.
/// </summary>
public enum  EnumArticle
{
    Arma,Armadura
}
