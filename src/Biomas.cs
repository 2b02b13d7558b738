using System.Collections.Generic;
using UnityEngine;

public class Biomas
{
    public List<Vector3> ListBoscDens() { return null; }
    public List<Vector3> ListBoscPocDens() { return null; }
    public List<Vector3> ListMuntanyaDens() { return null; }
    public List<Vector3> ListMuntanyaPocDens() { return null; }
    public List<Vector3> ListPlatja() { return null; }
}
