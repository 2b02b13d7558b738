using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vertices of one tile sorted by height into the bands where resources grow: beach up to 525,
/// sparse forest up to 680, dense forest up to 940, sparse mountain up to 1240 and dense mountain
/// above. Positions are in the tile's own cell units.
/// </summary>
public class Biomas
{
    private const float alçadaPlatja = 525f;
    private const float alçadaBoscPocDens = 680f;
    private const float alçadaBoscDens = 940f;
    private const float alçadaMuntanyaPocDens = 1240f;

    private List<Vector3> platja = new List<Vector3>();
    private List<Vector3> boscPocDens = new List<Vector3>();
    private List<Vector3> boscDens = new List<Vector3>();
    private List<Vector3> muntanyaPocDens = new List<Vector3>();
    private List<Vector3> muntanyaDens = new List<Vector3>();

    /// <summary>
    /// A height equal to a limit stays in the lower band, e.g. 525 is beach and 525.5 sparse forest.
    /// </summary>
    public void AfegirVertex(Vector3 vertex){
        if (vertex.y <= alçadaPlatja){
            platja.Add(vertex);
        }else if (vertex.y <= alçadaBoscPocDens){
            boscPocDens.Add(vertex);
        }else if (vertex.y <= alçadaBoscDens){
            boscDens.Add(vertex);
        }else if (vertex.y <= alçadaMuntanyaPocDens){
            muntanyaPocDens.Add(vertex);
        }else{
            muntanyaDens.Add(vertex);
        }
    }

    public List<Vector3> ListPlatja() { return platja; }
    public List<Vector3> ListBoscPocDens() { return boscPocDens; }
    public List<Vector3> ListBoscDens() { return boscDens; }
    public List<Vector3> ListMuntanyaPocDens() { return muntanyaPocDens; }
    public List<Vector3> ListMuntanyaDens() { return muntanyaDens; }
}
