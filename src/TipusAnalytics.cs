/// <summary>
/// Ten analytics categories, numbered from EstilLluita at 0 to PartEnemicTallat at 9.
/// </summary>
public enum TipusAnalytics
{ EstilLluita,CategoriaArma,TipusMagia, AtacMagic,Zona ,Deaths,Kills,Parrys,PartHitted,PartEnemicTallat}
