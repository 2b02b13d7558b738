/*
 * Shows generated map data on a terrain object: the Renderer displays a flat texture scaled to its
 * pixel size, and the MeshFilter and MeshRenderer display a DataMalla mesh with a texture.
 * SetVariables fetches these components from a GameObject; PintaMalla builds and caches mesh and
 * texture, while TornaPintaMalla reuses a mesh that is already built.
 */
using UnityEngine;

public class MostraMapa : MonoBehaviour
{
    public Renderer texturaRender;

    public MeshFilter filtreMalla;
    public MeshRenderer renderMalla;
    
    public DataMalla dataMalla;
	
	public Texture2D texturaMalla;

    public void PintaTextura(Texture2D textura){
		texturaRender.sharedMaterial.mainTexture = textura;
		texturaRender.transform.localScale = new Vector3(textura.width, 1, textura.height);
    }

	public void PintaMalla(DataMalla dm, Texture2D textura){
		filtreMalla.sharedMesh = dm.CrearMalla();
        dataMalla = dm;
		filtreMalla.mesh = dm.GetMalla();
		texturaMalla = textura;

		// Reading material gives this renderer its own material instance, leaving other renderers
		// untouched.
		renderMalla.material.mainTexture = textura;	
	}

	public void CrearMalla(DataMalla dm){
		dm.CrearMalla();
		dataMalla = dm;
	}

	public void CrearTexturaMalla(Texture2D textura){
		texturaMalla = textura;
	}

	public void TornaPintaMalla(DataMalla dm, Texture2D textura){
		filtreMalla.sharedMesh = dm.GetMalla();
		filtreMalla.mesh = dm.GetMalla();
		renderMalla.material.mainTexture = textura;	
	}
	
	//getters

	public DataMalla GetDataMallaCreada(){
		return dataMalla;
	}

	public Texture2D GetTextureMallaCreada(){
		return texturaMalla;
	}

	public void SetVariables(GameObject terreny){
		texturaRender = terreny.GetComponent(typeof(Renderer)) as Renderer;
		filtreMalla = terreny.GetComponent(typeof(MeshFilter)) as MeshFilter;
		renderMalla = terreny.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
	}
}
