/*
 * Static fields hold the character under creation and a separate boolean exposed as
 * FeinesEscollides. SaveFeinesPersonatge writes job data into the shared object, which
 * GuardarDadesChar.Guardar reads when saving.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public static class DadesCreacioPersonatge
{
    //mediepolys del jugador que es guarden per traspasar info entre escenes.
    public static AtributsPersonatge guardaPersonatge = new AtributsPersonatge();
    public static void SaveFeinesPersonatge(FeinesPersonatge f)
    {
        guardaPersonatge.FeinesDelPersonatge = f;
    }
    private static bool feinesEscollides = false;

    public static bool FeinesEscollides
    {
        get { return feinesEscollides; }
        set { feinesEscollides = value; }
    }
}
