using System;
using System.Collections.Generic;

/// <summary>
/// The skills of a character, by group: the physical skills, and any other skill of a group, kept
/// from its first use with a base of 0.
/// </summary>
[Serializable]
public class HabilitatsPers
{
    public HabilitatsFisiques AtFisiquesPersonatge = new HabilitatsFisiques();
    Dictionary<string, AtributsStruct> altresHabilitats = new Dictionary<string, AtributsStruct>();

    public AtributsStruct ObtenirPuntsHabilitatFisiques(TipusAtributsEsserViu atribut)
    {
        return ObtenirSkill(TipusGrupSkill.Fisica, atribut);
    }

    public AtributsStruct ObtenirSkill(TipusGrupSkill grup, TipusAtributsEsserViu atribut)
    {
        if (grup == TipusGrupSkill.Fisica)
        {
            switch (atribut)
            {
                case TipusAtributsEsserViu.cardio: return AtFisiquesPersonatge.Cardio;
                case TipusAtributsEsserViu.constitucio: return AtFisiquesPersonatge.Constitucio;
                case TipusAtributsEsserViu.destresa: return AtFisiquesPersonatge.Destresa;
                case TipusAtributsEsserViu.força: return AtFisiquesPersonatge.Força;
                case TipusAtributsEsserViu.inteligencia: return AtFisiquesPersonatge.Inteligencia;
                case TipusAtributsEsserViu.precisio: return AtFisiquesPersonatge.Precisio;
                case TipusAtributsEsserViu.recuperacio: return AtFisiquesPersonatge.Recuperacio;
                case TipusAtributsEsserViu.resistencia: return AtFisiquesPersonatge.Resistencia;
                case TipusAtributsEsserViu.sensibilitat: return AtFisiquesPersonatge.Sensibilitat;
                case TipusAtributsEsserViu.visibilitat: return AtFisiquesPersonatge.Visibilitat;
            }
        }
        string clau = grup + "." + atribut;
        AtributsStruct habilitat;
        if (!altresHabilitats.TryGetValue(clau, out habilitat))
        {
            habilitat = new AtributsStruct(0);
            altresHabilitats.Add(clau, habilitat);
        }
        return habilitat;
    }

    /// <summary>
    /// The experience is added to what the skill has gathered; whole points go to its base.
    /// </summary>
    public void SumarSkill(TipusGrupSkill grup, TipusAtributsEsserViu atribut, int experiencia)
    {
        ObtenirSkill(grup, atribut).ExperienciaAcumulada = experiencia;
    }
}
