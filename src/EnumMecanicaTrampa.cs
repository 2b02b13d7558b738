/// <summary>
/// Four trap mechanics, Girar, Pendolar, Llençar and Amagar, numbered 0 to 3.
/// </summary>
public enum EnumMecanicaTrampa
{
    Girar,
    Pendolar,
    Llençar,
    Amagar
}
