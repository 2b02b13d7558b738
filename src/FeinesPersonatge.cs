using System;
using System.Collections.Generic;

/// <summary>
/// The jobs of a character, in three lists: basic, advanced and corrupt.
/// </summary>
[Serializable]
public class FeinesPersonatge
{
    List<FeinaStruct> feinesBasica = new List<FeinaStruct>();
    List<FeinaStruct> feinesAvançada = new List<FeinaStruct>();
    List<FeinaStruct> feinesCorrupte = new List<FeinaStruct>();

    /// <summary>
    /// Copies each job of the given lists into this character's own lists, replacing what they held.
    /// </summary>
    public void CopiaTotesFeines(List<FeinaStruct> basica, List<FeinaStruct> avançada, List<FeinaStruct> corrupte)
    {
        feinesBasica = Copia(basica);
        feinesAvançada = Copia(avançada);
        feinesCorrupte = Copia(corrupte);
    }

    static List<FeinaStruct> Copia(List<FeinaStruct> feines)
    {
        List<FeinaStruct> copia = new List<FeinaStruct>();
        foreach (FeinaStruct f in feines)
        {
            copia.Add(new FeinaStruct(f.Feina, f.Actiu, f.TipusFeina));
        }
        return copia;
    }

    public List<FeinaStruct> GetFeinesBasica() { return feinesBasica; }
    public List<FeinaStruct> GetFeinesAvançada() { return feinesAvançada; }
    public List<FeinaStruct> GetFeinesCorrupte() { return feinesCorrupte; }
}
