/*
 * Sends gameplay statistics as Unity Analytics custom events. Each event is named after a
 * TipusAnalytics value, carries a single key/value pair, and its send result is written to the
 * log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public static class MediepolysAnalytics
{
    public static float initArma = 0, finalArma = 0;
    static int enemicsMorts = 0;

    private static void AnalisiGeneric(TipusAnalytics t, string tipusAnalisi, float valor)
    {
        string nomEvent = t.ToString();
        
        Dictionary<string, object> peticioAnalitica = new Dictionary<string, object>();
        peticioAnalitica.Add(tipusAnalisi, valor);
        // The result is only logged and does not change what the caller does.
        AnalyticsResult analyticsResult = Analytics.CustomEvent(nomEvent, peticioAnalitica);
        Debug.Log(string.Format("Resultat analitic: {0} ({1})", analyticsResult, tipusAnalisi));
    }
    public static void AnalisiLluita(EstilLluitaController el, string textAddicional = "")
    {
        // Sends the fixed time since the previous call, then restarts the clock: initArma 12 and
        // fixedTime 45 send 33.
        AnalisiGeneric(TipusAnalytics.EstilLluita, textAddicional + el.estilLluita.ToString(), Time.fixedTime - initArma);
        initArma = Time.fixedTime;
    }
    public static void AnalisiCategoriaArma(string Categoria)
    {
        AnalisiGeneric(TipusAnalytics.CategoriaArma, Categoria, 1f);
    }
    public static void AnalisiHits(string partTocada)
    {
        AnalisiGeneric(TipusAnalytics.PartHitted, partTocada, 1f);
    }
    public static void AnalisiTalls(string partTallada)
    {
        AnalisiGeneric(TipusAnalytics.PartEnemicTallat, partTallada, 1f);
    }
    public static void AnalisiKills()
    {
        // The static counter is incremented before sending, so the first kill reports 1 and later
        // calls report the running total.
        AnalisiGeneric(TipusAnalytics.Kills, "Enemics total morts", enemicsMorts+=1);
    }
    
}
