/*
 * Serializable skill groups: Fisica at 0, Laboral at 1 and Corrupte at 2.
 */
using System;
[Serializable]
public enum TipusGrupSkill
{
    Fisica, Laboral,Corrupte
}
