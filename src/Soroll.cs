/*
 * Generates a fractal Perlin noise height map by summing several octaves per cell. It then
 * rescales every value so the lowest becomes 0 and the highest 1, and keeps the array for later
 * per-cell reads and writes.
 */
using UnityEngine;

public class Soroll{

	private float[,] sorollMapa;

	public float[,] GenerarSorollMapa(int ampladaMapa, int alçadaMapa, float llavor, float scale, int octaves, float persistencia, float lacunaritat, Vector2 offset){

		sorollMapa = new float[ampladaMapa, alçadaMapa];

		Vector2[] octaveOffsets = new Vector2[octaves];

		for(int i = 0; i<octaves; i++){
			
			float offsetX = llavor + offset.x;
			float offsetY = llavor + offset.y;
			octaveOffsets[i] = new Vector2(offsetX, offsetY);
		}

		// Guards the division below against a zero or negative scale.
		if(scale <= 0){
            scale = 0.0001f;
        }

		float maxAlçada = float.MinValue;
		float minAlçada = float.MaxValue;

		// Sampling around the map centre makes scale zoom towards the middle rather than a corner.
		float alçadaMitja = alçadaMapa / 2f;
		float ampladaMitja = ampladaMapa / 2f;


		//Genera soroll val
		for(int y = 0; y < alçadaMapa; y++){
			for(int x = 0; x < ampladaMapa; x++){

				float amplitud = 1;
				float frequencia = 1;
				float sorollAlçada = 0;

				
				for(int i=0; i<octaves; i++){

					float sorollX = ((x - ampladaMitja) + octaveOffsets[i].x)/ scale * frequencia;
					float sorollY = ((y - alçadaMitja) + octaveOffsets[i].y)/ scale * frequencia;

					// PerlinNoise returns roughly 0 to 1; this recentres it to about -1 to 1 so
					// octaves can cancel each other out.
					float valSoroll = Mathf.PerlinNoise(sorollX, sorollY) * 2 -1;
					sorollAlçada += valSoroll * amplitud;
					
					// With persistence 0.5 and lacunarity 2, the octaves contribute amplitudes 1,
					// 0.5 and 0.25 at frequencies 1, 2 and 4.
					amplitud *= persistencia;
					frequencia *= lacunaritat;

				}
					//damos los valores maximos i minimos
					if(sorollAlçada < minAlçada)
					{
						minAlçada = sorollAlçada;
					}
					if(sorollAlçada > maxAlçada){
						maxAlçada = sorollAlçada;
					}

					sorollMapa[x,y] = sorollAlçada;
					
			}
		}

		//Normalitzem val
		for(int y = 0; y < alçadaMapa; y++){
			for(int x = 0; x < ampladaMapa; x++){
				sorollMapa[x, y] = Mathf.InverseLerp(minAlçada, maxAlçada, sorollMapa[x, y]);
			}
		}
		
		return sorollMapa;
	}

    public void SetNovaAlçadaSoroll(int x, int y, float alçada){
        sorollMapa[x,y] = alçada;
    }
	public void SetSorollMapa(float[,] soroll){
		sorollMapa = soroll;
	}

	public float[,] GetSorollMapa(){
		return sorollMapa;
	}

	public float GetAlçadaSorollMapa(int x, int y){
		return sorollMapa[x,y];
	}
}
