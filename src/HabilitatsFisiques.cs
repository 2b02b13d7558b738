using System;

/// <summary>
/// The ten physical skills of a character, with the starting values of the player and of an enemy.
/// </summary>
[Serializable]
public class HabilitatsFisiques
{
    public AtributsStruct Cardio, Constitucio, Destresa, Força, Inteligencia, Precisio, Recuperacio, Resistencia, Sensibilitat, Visibilitat;

    public HabilitatsFisiques()
    {
        InicialitzaValorsPlayer();
    }

    /// <summary>
    /// An enemy: stamina 99 × 10, one life of 10000 floodies, and a chained attack that costs it
    /// 20 − 5 = 15 stamina.
    /// </summary>
    public void InicialitzaValorsEnemic()
    {
        Inicialitza(10, 1, 5, 10, 5, 10, 5, 5, 5, 5);
    }

    /// <summary>
    /// The player: stamina 99 × 30, recovering 10 a frame, one life of 10000 floodies, and a hit
    /// efficacy of (10 + 5) × 20 / 10 = 30.
    /// </summary>
    public void InicialitzaValorsPlayer()
    {
        Inicialitza(30, 1, 5, 10, 10, 20, 10, 10, 10, 10);
    }

    void Inicialitza(int cardio, int constitucio, int destresa, int força, int inteligencia, int precisio, int recuperacio, int resistencia, int sensibilitat, int visibilitat)
    {
        Cardio = new AtributsStruct(cardio);
        Constitucio = new AtributsStruct(constitucio);
        Destresa = new AtributsStruct(destresa);
        Força = new AtributsStruct(força);
        Inteligencia = new AtributsStruct(inteligencia);
        Precisio = new AtributsStruct(precisio);
        Recuperacio = new AtributsStruct(recuperacio);
        Resistencia = new AtributsStruct(resistencia);
        Sensibilitat = new AtributsStruct(sensibilitat);
        Visibilitat = new AtributsStruct(visibilitat);
    }
}
