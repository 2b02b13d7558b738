/*
 * Keeps the crystals that one fighter has picked up, keyed by crystal id, and raises medieler
 * events by type. Picking up a crystal adds it and equips it to the EsserViuController found on or
 * above this object. Dropping it unequips it and removes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloodPowerEsenceController : MonoBehaviour
{
    public List<ListEventMedieler> EventsMedieler = new List<ListEventMedieler>();
    public Dictionary<int, FloodPowerCristal> Cristalls = new Dictionary<int, FloodPowerCristal>();

    EsserViuController evc;
    void Awake()
    {
        evc = GetComponentInParent<EsserViuController>();
    }

    public void ActivarEvent(TipusEventMedieler tEventM)
    {
        // Only the first entry of a matching type is raised. If no entry matches, nothing happens.
        foreach (ListEventMedieler l in EventsMedieler)
        {         
            if(l.tMedieler == tEventM)
            {
                l.medielerEvent.Raised();
                return;
            }
        }
    }

    public bool RecollirFloodEsence(FloodPowerCristal fpc)
    {
        //Si no ens contains el cristall l'afegim i l'equipem.
        if (!Cristalls.ContainsKey(fpc.esencia.idCristall))
        {
            Cristalls.Add(fpc.esencia.idCristall, fpc);
            fpc.EquiparCristall(evc);
            return true;
        }
        return false;
    }

    public bool TirarFloodEsence(FloodPowerCristal fpc)
    {
        // An id that is not held returns false, and the crystal keeps its equip state.
        if (Cristalls.ContainsKey(fpc.esencia.idCristall))
        {
            fpc.DesequiparCristall();
            Cristalls.Remove(fpc.esencia.idCristall);
            return true;
        }
        return false;
    }
}
