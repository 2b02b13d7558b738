using UnityEngine;

/// <summary>
/// A character's survival needs. Range only affects serialized fields in the Inspector, and these
/// private fields are not serialized.
/// </summary>
[System.Serializable]
public class Estat
{
    //modificable en els objectes que faci servir per ingerir durant la partida

    public bool restoreBreath;

    //estat de sangre 0 de sangre y 1000 plena
    int salut = 1000;

    [Range(0, 1000)] //de 0 a 1000 //0 plena
    int gana = 1000;
    [Range(0, 1000)] //de 0 a 1000 //0 plena
    int beure = 1000;
    [Range(0, 1000)] //de 0 a 1000 //0 plena
    int son = 1000;
    [Range(30, 50)] //de 30 a 50 //36 o 37
    int tcorporal = 37;
    [Range(0, 1000)] //de 0 a 1000 //0 plena
    int aguante = 1000;

    #region Gets i Sets
    public int Salut
    {
        get { return salut; }
        set { salut = value; }
    }
    public int Aguante
    {
        get { return aguante; }
        set { aguante = value; }
    }
    /// <summary>
    /// A plain integer average: 1000, 1000, 1000 and 37 give 759. Temperature, on its 30-50 scale,
    /// carries little weight.
    /// </summary>
    public int Felicitat
    {
        get
        {
            return (Gana + Beure + Son + TemperaturaCorporal) / 4;
        }
    }
    public int Gana
    {
        get { return gana; }
        set { gana = value; }
    }
    public int Beure
    {
        get { return beure; }
        set { beure = value; }
    }
    public int Son
    {
        get { return son; }
        set { son = value; }
    }
    public int TemperaturaCorporal
    {
        get { return tcorporal; }
        set { tcorporal = value; }
    }
    #endregion
}
