using UnityEngine;

public class GeneradorMalla
{
    public void GenerarMallaTerreny(float[,] sorollMapa, float multiplicadorAlçada, AnimationCurve curvaAlçada, int levelOfDetail, Biomas biomes) { }
    public DataMalla GetMallaTerreny() { return null; }
}
