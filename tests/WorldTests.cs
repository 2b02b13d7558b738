/*
 * Tests the terrain generator: a grid of noise-built mesh tiles coloured by height region, with
 * flora and minerals placed per height band. The tests also cover regeneration, seed determinism,
 * low-height worlds, reloaded copies and level of detail. Each test gets a generator from
 * Arena.World, calls GenerarMapa and inspects the scene. Tiles are found by name or by their
 * MeshCollider, and resources are found as children of recursosNaturals and recursosMinerals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The world built from noise by the editor's button.</summary>
public class WorldTests : SceneTest
{
    /// <summary>The height band (2 beach … 6 dense mountain) a resource was drawn from: it stands 100 above its vertex.</summary>
    static int Band(Transform t) { float y = t.position.y - 100; return y <= 525 ? 2 : y <= 680 ? 3 : y <= 940 ? 4 : y <= 1240 ? 5 : 6; }

    /// <summary>
    /// Returns children in sibling order, which the per-tile chunking below relies on.
    /// </summary>
    static Transform[] Children(GameObject parent) => Enumerable.Range(0, parent.transform.childCount).Select(parent.transform.GetChild).ToArray();

    /// <summary>
    /// Only MeshColliders on objects named TrosTerreny count, so any other colliders in the scene
    /// are ignored.
    /// </summary>
    static GameObject[] Tiles() => Object.FindObjectsOfType<MeshCollider>().Select(c => c.gameObject).Where(g => g.name.StartsWith("TrosTerreny")).ToArray();

    [Fact]
    public void EditorButtonBuildsColouredTilesWithTreesAndMineralsAndPlayGivesColliders()
    {
        var gen = Arena.World(2, 7);
        gen.GenerarMapa();
        gen.gameObject.SetActive(true);

        for (int i = 0; i < 2; i++)
            for (int j = 0; j < 2; j++)
            {
                // Tiles are numbered row by row: i steps along z, j along x, e.g. i=1, j=0 →
                // TrosTerreny3 at (0, 0, 57600).
                var tile = GameObject.Find("TrosTerreny" + (i * 2 + j + 1));
                Assert.Equal(new Vector3(j * 57600f, 0f, i * 57600f), tile.transform.position);
                var mesh = tile.GetComponent<MeshFilter>().sharedMesh;
                Assert.Equal(241 * 241, mesh.vertexCount);
                Assert.Same(mesh, tile.GetComponent<MeshCollider>().sharedMesh);

                // The centre, far from the smoothed seams: its colour is the region of its height.
                var texture = (Texture2D)tile.GetComponent<MeshRenderer>().material.mainTexture;
                // Vertex 120 × 241 + 120 is the centre of the 241 × 241 grid.
                float height = mesh.vertices[120 * 241 + 120].y / 1600f;
                // Last picks the highest threshold alçada at or below the height, so regions must
                // be listed in ascending order.
                Assert.Equal(gen.regions.Last(r => height >= r.alçada).color, texture.GetPixel(120, 120));
                Assert.True(texture.GetPixels().Distinct().Count() >= 3);
            }
        Assert.Equal(4, Tiles().Length);

        // Placed tile by tile: 100 flora a tile split 10/60/20/10 from the beach up, 50 minerals 10/20/13/7 from the sparse forest up.
        foreach (var (parent, first, split) in new[] { (gen.recursosNaturals, 2, new[] { 10, 60, 20, 10 }), (gen.recursosMinerals, 3, new[] { 10, 20, 13, 7 }) })
        {
            // Four tiles give 400 flora and 200 minerals.
            Assert.Equal(4 * split.Sum(), parent.transform.childCount);
            // Chunk assumes each tile's resources were added as one consecutive run of children.
            foreach (var tile in Children(parent).Chunk(split.Sum()))
                Assert.Equal(split, Enumerable.Range(first, 4).Select(b => tile.Count(t => Band(t) == b)));
        }
        NoExceptions();
    }

    [Fact]
    public void RegeneratingReplacesTheWorldAndTheSameSeedGivesTheSameOne()
    {
        var gen = Arena.World(1, 7);
        gen.GenerarMapa();
        var first = GameObject.Find("TrosTerreny1");
        var oldTree = gen.recursosNaturals.transform.GetChild(0).gameObject;
        var vertices = first.GetComponent<MeshFilter>().sharedMesh.vertices;
        var pixels = ((Texture2D)first.GetComponent<MeshRenderer>().material.mainTexture).GetPixels();

        gen.GenerarMapa();
        // Unity's overloaded == reports destroyed objects as null, so the old tile and tree must
        // have been destroyed.
        Assert.True(first == null && oldTree == null);
        var second = Tiles().Single();
        // The counts stay at one tile's worth rather than doubling, so the old resources were
        // removed.
        Assert.Equal(100, gen.recursosNaturals.transform.childCount);
        Assert.Equal(50, gen.recursosMinerals.transform.childCount);
        Assert.Equal(vertices, second.GetComponent<MeshFilter>().sharedMesh.vertices);
        Assert.Equal(pixels, ((Texture2D)second.GetComponent<MeshRenderer>().material.mainTexture).GetPixels());

        gen.llavor = 8;
        // A different llavor must give different heights.
        gen.GenerarMapa();
        Assert.NotEqual(vertices, Tiles().Single().GetComponent<MeshFilter>().sharedMesh.vertices);
        NoExceptions();
    }

    [Fact]
    public void ALowWorldPlantsOnlyOnItsBeachAndAReloadedGeneratorReplacesIt()
    {
        var gen = Arena.World(1, 7);
        // With the heights lowered, only the beach band's 10 flora appear and no minerals;
        // generating twice does not add more.
        gen.multiplicadorAlçadaMalla = 500f;
        gen.GenerarMapa();
        gen.GenerarMapa();
        Assert.Equal(10, gen.recursosNaturals.transform.childCount);
        Assert.Equal(0, gen.recursosMinerals.transform.childCount);

        // A script reload keeps only what the host serialises: the copy holds just that.
        var recarregat = Object.Instantiate(gen);
        recarregat.GenerarMapa();
        // A single tile means the copy replaced the existing world instead of adding a second one.
        Assert.Single(Tiles());
        NoExceptions();
    }

    [Fact]
    public void LevelOfDetailTwoBuildsFourTilesWithSmoothedSeamsAndAThinnerMesh()
    {
        var gen = Arena.World(2, 7);
        gen.levelOfDetail = 2;
        gen.GenerarMapa();

        Assert.Equal(4, Tiles().Length);
        Mesh Mesh(int n) => GameObject.Find("TrosTerreny" + n).GetComponent<MeshFilter>().sharedMesh;
        // With step 2 the mesh has 60 quads a side (240 / 4), each two triangles of three indices:
        // 60 × 60 × 6.
        Assert.Equal(60 * 60 * 6, Mesh(1).triangles.Length);
        var (a, right, below) = (Mesh(1).vertices, Mesh(2).vertices, Mesh(3).vertices);
        // Checks every fourth vertex, the ones this level keeps.
        for (int k = 0; k < 241; k += 4)
        {
            // Tile 1's last column must match tile 2's first column, and tile 1's first row must
            // match tile 3's last row.
            Assert.Equal(a[k * 241 + 240].y, right[k * 241].y);
            Assert.Equal(a[k].y, below[240 * 241 + k].y);
        }
        NoExceptions();
    }
}
