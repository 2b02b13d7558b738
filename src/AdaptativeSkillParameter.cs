/*
 * Serializable grouping of a TipusGrupSkill, a TipusAtributsEsserViu and an integer experience
 * amount.
 */
using System;
[Serializable]
public struct AdaptativeSkillParameter
{
    public TipusGrupSkill tGrupHabilitat;
    public TipusAtributsEsserViu tHabilitatAfectada;
    public int experienciaHabilitat;
}
