using UnityEngine;

[System.Serializable]
public class DataMalla
{
    public Mesh CrearMalla() { return null; }
    public Mesh GetMalla() { return null; }
    public Vector3 GetPosicioVertex(int index) { return Vector3.zero; }
    public void ModificarVertex(int index, Vector3 posicio) { }
}
