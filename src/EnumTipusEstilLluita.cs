/// <summary>
/// Nine fighting styles numbered from Punys at 0 to Ballesta at 8.
/// </summary>
public enum EnumTipusEstilLluita
{
    Punys, ArmaPesada, EspasaEscut, Llança, Mandoble, Dagues, Magia, Arc, Ballesta
}
