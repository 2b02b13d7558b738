using UnityEngine;

/// <summary>
/// Vertices, triangles and texture coordinates of one terrain tile, kept apart from the Mesh so the
/// seam pass can move vertices before the mesh is built. Vertex index = row * verticesPerLinia + column.
/// </summary>
[System.Serializable]
public class DataMalla
{
    private Vector3[] vertexs;
    private int[] triangles;
    private Vector2[] uvs;
    private int indexTriangle;
    private Mesh malla;

    /// <summary>
    /// A square grid of verticesPerLinia x verticesPerLinia, of which verticesMostrats x verticesMostrats
    /// are shown by triangles. The texture spans it edge to edge, e.g. with 241 per line the vertex
    /// in column 120 gets u = 0.5.
    /// </summary>
    public DataMalla(int verticesPerLinia, int verticesMostrats){
        vertexs = new Vector3[verticesPerLinia * verticesPerLinia];
        triangles = new int[(verticesMostrats - 1) * (verticesMostrats - 1) * 6];
        uvs = new Vector2[vertexs.Length];

        for (int i = 0; i < uvs.Length; i++){
            uvs[i] = new Vector2((i % verticesPerLinia) / (float)(verticesPerLinia - 1), (i / verticesPerLinia) / (float)(verticesPerLinia - 1));
        }
    }

    public void AfegirTriangle(int a, int b, int c){
        triangles[indexTriangle] = a;
        triangles[indexTriangle + 1] = b;
        triangles[indexTriangle + 2] = c;
        indexTriangle += 3;
    }

    /// <summary>
    /// Builds a new Mesh from the current vertices, so moves made with ModificarVertex before this
    /// call are in it. GetMalla returns it afterwards.
    /// </summary>
    public Mesh CrearMalla(){
        malla = new Mesh();
        malla.vertices = vertexs;
        malla.triangles = triangles;
        malla.uv = uvs;
        malla.RecalculateNormals();
        return malla;
    }

    /// <summary>
    /// The mesh from the last CrearMalla, or null before the first.
    /// </summary>
    public Mesh GetMalla(){
        return malla;
    }

    public Vector3 GetPosicioVertex(int index){
        return vertexs[index];
    }

    public void ModificarVertex(int index, Vector3 posicio){
        vertexs[index] = posicio;
    }
}
