using UnityEngine;

public class GeneradorMalla
{
    private DataMalla dataMalla;

    /// <summary>
    /// Builds a grid centred on the origin, one cell per noise sample: the sample (x, y) becomes the
    /// vertex (x - 120, curve(noise) * multiplicador, 120 - y) for a 241 map, so row 0 lies towards +z.
    /// Every sample is kept, since the seam pass addresses all 241 x 241; levelOfDetail 0 shows every
    /// cell, n > 0 triangles only every 2n-th row and column (240 divides by 2, 4, ..., 12).
    /// Each vertex is also sorted into the tile's biomes by its height.
    /// </summary>
    public void GenerarMallaTerreny(float[,] sorollMapa, float multiplicadorAlçada, AnimationCurve curvaAlçada, int levelOfDetail, Biomas biomes){
        int amplada = sorollMapa.GetLength(0);
        int alçada = sorollMapa.GetLength(1);
        float esquerraX = (amplada - 1) / -2f;
        float daltZ = (alçada - 1) / 2f;

        int increment = (levelOfDetail == 0) ? 1 : levelOfDetail * 2;
        int verticesMostrats = (amplada - 1) / increment + 1;

        dataMalla = new DataMalla(amplada, verticesMostrats);
        int index = 0;

        for (int y = 0; y < alçada; y++){
            for (int x = 0; x < amplada; x++){
                Vector3 vertex = new Vector3(esquerraX + x, curvaAlçada.Evaluate(sorollMapa[x, y]) * multiplicadorAlçada, daltZ - y);
                dataMalla.ModificarVertex(index, vertex);
                biomes.AfegirVertex(vertex);

                // Two clockwise triangles per shown cell, seen from above, towards the next shown column and row.
                if (x < amplada - 1 && y < alçada - 1 && x % increment == 0 && y % increment == 0){
                    dataMalla.AfegirTriangle(index, index + (amplada + 1) * increment, index + amplada * increment);
                    dataMalla.AfegirTriangle(index + (amplada + 1) * increment, index, index + increment);
                }
                index++;
            }
        }
    }

    /// <summary>
    /// The mesh data of the last GenerarMallaTerreny; every call makes a new one.
    /// </summary>
    public DataMalla GetMallaTerreny(){
        return dataMalla;
    }
}
