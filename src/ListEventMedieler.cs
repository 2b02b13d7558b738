/*
 * Serializable pair linking a TipusEventMedieler value to a GameEvent reference.
 */
using System;
[Serializable]
public struct ListEventMedieler
{
    public TipusEventMedieler tMedieler;
    public GameEvent medielerEvent ;
}
