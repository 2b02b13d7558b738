/*
 * Bundles the pieces of one generated map into a serializable struct: the terrain GameObject, its
 * mesh data, the noise source, the color array and texture, and a Terrain component. The
 * constructor fills every field, the setters update mesh with noise and colors with texture in
 * pairs, and the getters return the stored references.
 */
using UnityEngine;


[System.Serializable]
public struct DadaMapa{
    public GameObject gObjTerreny;	
	public DataMalla dataMalla;
	public Texture2D texturaMalla;
	public Soroll sorollMapa;
	public Color[] colorMapa;

	public Terrain terrain;


	/// <summary>
	/// Being a struct, a setter called on a copy, such as one read through a list indexer or
	/// property, changes only that copy.
	/// </summary>
	public DadaMapa(
		GameObject gObjTerreny, 
		DataMalla dataMalla,
		Soroll sorollMapa,
		Texture2D texturaMalla,
		Color[] colorMapa,
		Terrain terrain){
        this.gObjTerreny = gObjTerreny;
		this.dataMalla = dataMalla;
		this.sorollMapa = sorollMapa;
		this.texturaMalla = texturaMalla;
		this.colorMapa = colorMapa;
		this.terrain = terrain;
    }

	///SETTERS
	public void SetDadesMalla(DataMalla dataMalla, Soroll sorollMapa){
		this.dataMalla = dataMalla;
		this.sorollMapa = sorollMapa;
	}

	public void SetDadesTextura(Color[] colorMapa, Texture2D texturaMalla){
		this.colorMapa = colorMapa;
		this.texturaMalla = texturaMalla;
	}

	public void SetGameObjectTerreny(GameObject gObjTerreny){
		this.gObjTerreny = gObjTerreny;
	}

	public void SetTerrain(Terrain terrain){
		this.terrain = terrain;
	}

	///GETTERS
	public DataMalla GetDataDadaMalla(){
		return dataMalla;
	}

	public Texture2D GetTexturaDadaMalla(){
		return texturaMalla;
	}

	public GameObject GetGameObjectTerreny(){
		return gObjTerreny;
	}

	public Soroll GetSorollMapa(){
		return sorollMapa;
	}
	public Color[] GetColorMapa(){
		return colorMapa;
	}

	public Terrain GetTerrain(){
		return terrain;
	}

}
