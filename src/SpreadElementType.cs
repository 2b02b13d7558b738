/// <summary>
/// Four spread elements plus None, which sits last at 4 rather than 0.
/// </summary>
public enum SpreadElementType
{
    Fire,
    Ice,
    Poison,
    Electro,
    None
}
