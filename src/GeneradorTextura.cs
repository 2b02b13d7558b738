/*
 * Builds point-filtered, clamped textures, either from a ready color array or from a 2D height
 * map. The height map is shaded from black at 0 to white at 1 and then sent through the
 * color-array path, and the latest texture is kept for GetTexturaColor.
 */
using UnityEngine;

public class GeneradorTextura{

	public Texture2D textura;

	public Texture2D TexturaDeMapaColor(Color[] colorMapa, int amplada, int alçada){
		textura = new Texture2D(amplada, alçada);

		textura.filterMode = FilterMode.Point; //Filtre
		textura.wrapMode = TextureWrapMode.Clamp; //Evita les repeticions

		textura.SetPixels(colorMapa); //Color del pixel
		textura.Apply();

		return textura;

	}

	public Texture2D GetTexturaColor(){
		return textura;
	}

	public Texture2D TexturaDelMapaAlçada (float[,] mapaAlçada){

		int amplada = mapaAlçada.GetLength(0);
		int alçada = mapaAlçada.GetLength(1);

		Color[] colorMapa = new Color[amplada * alçada];

		for(int y = 0; y < alçada; y++){
			for(int x = 0; x < amplada; x++){
				// Row-major index, as SetPixels expects: with width 4, cell x=1, y=2 goes to 2*4+1
				// = 9.
				colorMapa[y * amplada + x] = Color.Lerp(Color.black, Color.white, mapaAlçada[x, y]);
			}
		}
		return TexturaDeMapaColor(colorMapa, amplada, alçada);
	}
}
