/*
 * Builds a square grid of terrain tiles from noise, then scatters trees and mineral deposits over
 * it. GenerarMapa runs the steps in a fixed order: it clears the previous run's tiles and
 * resources, samples one 241-by-241 noise map per tile, builds each mesh, stitches the seams with
 * ReajustarVertex, colours every tile by height region, creates the tile objects, and places flora
 * and then minerals. The per-tile arrays dm, biomesMapa and gobjt are shared state, so stitching,
 * colouring and placement each read what earlier steps wrote. Tiles are named TrosTerreny1,
 * TrosTerreny2 and so on in row-major order, and Awake and the clean-up find them again by those
 * names.
 */
using System;

using UnityEngine;


public class GeneradorMapa : MonoBehaviour{
    /// <summary>
    /// Distance between tile origins in world units, equal to 240 × 240. Resource placement uses
    /// the same figures: it scales biome x and z by 240 and adds this step per tile index, so a
    /// spawn point lands on the tile it was drawn from.
    /// </summary>
    private const float separaTerreny = 57600F;
    /// <summary>
    /// Noise samples per tile side. A tile mesh therefore has 241 × 241 = 58081 vertices, indexed
    /// row × 241 + column. The hard-coded 240 (last row or column), 57840 (240 × 241, first vertex
    /// of the last row) and 58080 (last vertex) in the stitching code come from this.
    /// </summary>
    private const int midaMapaStandard = 241;

    // Aquesta variable controla el detall de les mallades i que no sigui pesat de carregar els components
    // 0 = Sense reduir, 1-2 = Detall mitj i 3-4 = Detall baix
    // Aquest valor s'usa a la funció GenerarMallaTerreny amb el parametre levelOfDetail per
    // controlar aquells items de la malla que s'han de mostrar
    [Range(0, 6)]
    public int levelOfDetail;
    public float scaleSoroll;

    /// <summary>
    /// Noise settings passed unchanged to Soroll.GenerarSorollMapa for every tile.
    /// </summary>
    public int octaves;
    [Range(0, 1)]
    public float persistencia;
    public float lacunaritat;
    /// <summary>
    /// Tiles per side. The map has mapSize × mapSize tiles.
    /// </summary>
    public int mapSize;
    /// <summary>
    /// Grid size of the last finished GenerarMapa run. ComprovarTerrenyGenerat deletes old tiles
    /// using this value rather than mapSize, so changing mapSize in the inspector before
    /// regenerating still removes every tile of the previous grid. SerializeField keeps it with the
    /// component.
    /// </summary>
    [SerializeField]
    private int sourceMapSize;
    /// <summary>
    /// Seed for CrearLlavor. The same value always yields the same llavorFinal.
    /// </summary>
    public int llavor;
    private float llavorFinal;
    /// <summary>
    /// Noise sampling offset. GenerarMapa resets it to zero and moves it per tile, so any value set
    /// in the inspector is overwritten.
    /// </summary>
    public Vector2 offset;

    /// <summary>
    /// Height scale and curve handed to GeneradorMalla.GenerarMallaTerreny for every tile.
    /// </summary>
    public float multiplicadorAlçadaMalla;
    public AnimationCurve curvaAlçadaMalla;

    public bool actualitzaAuto;
    /// <summary>
    /// Height bands used to colour tiles. The colouring loop stops at the first region whose alçada
    /// is above the sample, so the array must be sorted by ascending alçada. A sample below the
    /// first region keeps the default all-zero Color.
    /// </summary>
    public TipusTerreny[] regions;

    /// <summary>
    /// Set once a full generation has finished. ComprovarTerrenyGenerat only deletes old objects
    /// while it is true.
    /// </summary>
    public bool terrenyGenerat = false;
    /// <summary>
    /// Tile objects of the current run, indexed [column, row], which is the transpose of dm and
    /// biomesMapa.
    /// </summary>
    private GameObject[,] gobjt;

    /// <summary>
    /// Per-tile mesh, noise, texture and object data, indexed [row, column]. Seam stitching edits
    /// the meshes and noise maps held here in place.
    /// </summary>
    private DadaMapa[,] dm;
    private DataMalla dataMalla;
    private Texture2D texturaMalla;

    /// <summary>
    /// Parent objects under which placed flora and minerals are grouped.
    /// </summary>
    public GameObject recursosNaturals;
    public GameObject recursosMinerals;
    public GameObject recursosAnimals;
    private float numRecursos;
    /// <summary>
    /// One-based counter of resources placed in the current pass. numArbres - 1 is the next free
    /// slot in recursFlora or recursMineral, and the value is also appended to each object's name.
    /// </summary>
    private float numArbres;
    private float numMinerals;
    /// <summary>
    /// Flora count per tile. Minerals get half of it after truncation to an integer.
    /// </summary>
    public float recursosTotals;
    private float sourceArbresTotals;
    /// <summary>
    /// Names of placed resources, used by ComprovarTerrenyGenerat to delete them. They start empty
    /// so that a clean-up before any placement loops zero times.
    /// </summary>
    private DataRecurs[] recursFlora = new DataRecurs[0];
    private DataRecurs[] recursMineral = new DataRecurs[0];
    private DataRecurs dr;


    /// <summary>
    /// Per-tile biome vertex lists, filled by GenerarMallaTerreny and read by UbicarRecursNatural
    /// to choose spawn points.
    /// </summary>
    private Biomas[,] biomesMapa;

    /// <summary>
    /// When the component loads, reattaches each existing tile's current mesh to its MeshCollider.
    /// Tiles are looked up by their row-major TrosTerreny names, and any number with no matching
    /// object is skipped. The count comes from the current mapSize.
    /// </summary>
    private void Awake(){
        int num = 1;

        for (int i = 0; i < mapSize; i++){
            for (int j = 0; j < mapSize; j++)
            {
                if(GameObject.Find("TrosTerreny" + num.ToString())){
                    GameObject m = GameObject.Find("TrosTerreny" + num.ToString());
                    m.GetComponent<MeshCollider>().sharedMesh = m.GetComponent<MeshFilter>().mesh;
                }
                num++;
            }
        }
    }

    private void Update(){
    }
    /// <summary>
    /// Turns llavor into a repeatable noise seed. A System.Random seeded with llavor always returns
    /// the same first value, an integer from -100000 to 99999 because the upper bound is exclusive.
    /// </summary>
    public float CrearLlavor(){
        System.Random prng = new System.Random (llavor);
        return prng.Next (-100000, 100000);
    }

    /// <summary>
    /// Deletes what the previous GenerarMapa run created: first sourceMapSize² tiles found by name,
    /// then every resource recorded in recursFlora and recursMineral. Before the first full
    /// generation it does nothing. DestroyImmediate removes each object at once rather than at the
    /// end of the frame.
    /// </summary>
    public void ComprovarTerrenyGenerat(){
        if(terrenyGenerat){
            int num = 1;
            for(int i = 0; i < sourceMapSize; i++){
                for (int j = 0; j < sourceMapSize; j++)
                {
                    // num follows the row-major numbering set by GenerantTerrenys and runs from 1
                    // to sourceMapSize².
                    GameObject m = GameObject.Find("TrosTerreny" + num.ToString());

                    UnityEngine.Debug.Log(m.name);
                    DestroyImmediate(m);
                    num++;
                }
            }

            // A resource left unplaced leaves its slot empty. The records are made with new, so
            // they are tested as plain references.
            for (int i = 0; i < recursFlora.Length; i++)
            {
                if (!ReferenceEquals(recursFlora[i], null))
                    DestroyImmediate(GameObject.Find(recursFlora[i].nomRecurs));
            }

            for (int i = 0; i < recursMineral.Length; i++)
            {
                if (!ReferenceEquals(recursMineral[i], null))
                    DestroyImmediate(GameObject.Find(recursMineral[i].nomRecurs));
            }
        }
    }

    /// <summary>
    /// Runs the whole pipeline, and the order matters. The clean-up must come before new tiles with
    /// the same names are created. ReajustarVertex needs every tile mesh to exist, and it must run
    /// before colouring so that textures read the stitched noise heights. Resource placement needs
    /// the biome lists and tile data built earlier.
    /// </summary>
    public void GenerarMapa(){

        // Starting at zero makes tile (0,0) always sample the same noise region for a given seed.
        offset.x = 0;
        offset.y = 0;

        llavorFinal = CrearLlavor();

        // ComprovarTerrenyGenerat finds old objects by name, so replacing these arrays before it
        // runs does not stop the clean-up.
        dm = new DadaMapa[mapSize, mapSize];
        biomesMapa = new Biomas[mapSize, mapSize];
        gobjt = new GameObject[mapSize, mapSize];

        // One mesh generator and one texture generator are reused for every tile. Each tile's
        // result is read back right after its generation call.
        GeneradorMalla gm = new GeneradorMalla();
        GeneradorTextura gt = new GeneradorTextura();
        MostraMapa mm = GetComponent<MostraMapa>();
        int comptador = 1;

        ComprovarTerrenyGenerat();

        for (int i = 0; i < mapSize; i++){
            for (int j = 0; j < mapSize; j++){
                // Each tile gets its own Soroll because dm stores it for the later stitching and
                // colouring steps.
                Soroll soroll = new Soroll();

                soroll.GenerarSorollMapa(midaMapaStandard, midaMapaStandard, llavorFinal, scaleSoroll, octaves,
                persistencia, lacunaritat, offset);

                biomesMapa[i, j] = new Biomas();
                // Generar malles del terreny
                gm.GenerarMallaTerreny(soroll.GetSorollMapa(), multiplicadorAlçadaMalla, curvaAlçadaMalla, levelOfDetail, biomesMapa[i, j]);

                dm[i, j].SetDadesMalla(gm.GetMallaTerreny(), soroll);

                // Offsets advance 240 per tile, one less than the 241 samples per side. Tile
                // column j therefore starts at x = 240 j, and row i at y = -240 i.
                offset.x += 240;
                comptador++;
            }
            offset.y -= 240;
            offset.x = 0;
        }

        // Stitching needs every tile to be built, so it runs after this loop. It rewrites the
        // meshes and noise maps in dm, and the colouring below then reads them.
        ReajustarVertex();

        // Generar textures del terreny en concordança amb el seu corresponent nivell de soroll i/o les seves regiones
        for (int i = 0; i < mapSize; i++){
            for (int j = 0; j < mapSize; j++)
            {
                Soroll soroll = dm[i, j].GetSorollMapa();

                Color[] colorMapa = new Color[midaMapaStandard * midaMapaStandard];
                for (int x = 0; x < midaMapaStandard; x++)
                {
                    for (int y = 0; y < midaMapaStandard; y++)
                    {
                        float height = soroll.GetSorollMapa()[x, y];
                        // Each sample takes the colour of the last region, in array order, whose
                        // alçada it reaches. With regions at 0, 0.4 and 0.7, a height of 0.5
                        // breaks at the third region and keeps the second region's colour.
                        for (int y2 = 0; y2 < regions.Length; y2++)
                        {

                            if (height >= regions[y2].alçada)
                            {
                                // Colours are stored row by row: sample (x, y) goes to index y ×
                                // 241 + x.
                                colorMapa[(y * midaMapaStandard + x)] = regions[y2].color;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                gt.TexturaDeMapaColor(colorMapa, midaMapaStandard, midaMapaStandard);

                dm[i, j].SetDadesTextura(colorMapa, gt.GetTexturaColor());
            }
        }
        // Visualització del mapa segons el tipus de representació que es vulgui triar
        GenerantTerrenys(mm);

        // Flora is placed before minerals. Each pass restarts numArbres at 1 and replaces its own
        // record array.
        UbicarRecursNatural(0);
        UbicarRecursNatural(1);
        terrenyGenerat = true;

        // Recorded only after a complete run, so the next clean-up knows how many tiles to look
        // for.
        sourceMapSize = mapSize;
    }

    /// <summary>
    /// Creates one scene object per tile from the TrosTerreny prefab under Resources and names it
    /// TrosTerreny plus num, where num = i × mapSize + j + 1. MostraMapa is given the tile's mesh
    /// and texture and applies them to the new object.
    /// </summary>
    public void GenerantTerrenys(MostraMapa mostra){

        int num = 1;

        for (int i = 0; i < mapSize; i++)
        {
            for (int j = 0; j < mapSize; j++)
            {
                mostra.CrearMalla(dm[i, j].GetDataDadaMalla());
                mostra.CrearTexturaMalla(dm[i, j].GetTexturaDadaMalla());

                GameObject terrain = (GameObject)Instantiate(Resources.Load("Terreny/TrosTerreny"));
                terrain.name = "TrosTerreny" + num.ToString();

                Debug.Log("Carregant terreny del prefab!");

                mostra.SetVariables(terrain);
                // gobjt is indexed [j, i], the transpose of dm.
                gobjt[j, i] = terrain;
                dm[i, j].SetGameObjectTerreny(gobjt[j, i]);
                mostra.TornaPintaMalla(dm[i, j].GetDataDadaMalla(), dm[i, j].GetTexturaDadaMalla());

                // Tile (i, j) sits at x = 57600 j and z = 57600 i. UbicarRecursNatural adds the
                // same offsets to its spawn points.
                terrain.transform.localPosition = new Vector3(j*separaTerreny, 0, i*separaTerreny);

                num++;

            }
        }
    }

    /// <summary>
    /// Returns a random index from 0 to range - 1, because the integer overload of
    /// UnityEngine.Random.Range excludes its upper bound. Callers pass only counts of non-empty
    /// lists.
    /// </summary>
    public int CalcularPosicioRecurs(int range){
       return UnityEngine.Random.Range(0, range);
    }

    /// <summary>
    /// Places one kind of resource on every tile: 0 places flora, 1 places minerals. Each tile gets
    /// the same count, split across height bands by percentMaxim. Spawn points are drawn from that
    /// band's biome vertex list, and the prefab is chosen per band. Every placed object is
    /// parented, and its name is recorded so ComprovarTerrenyGenerat can delete it later.
    /// </summary>
    public void UbicarRecursNatural(int recursAPlantar){


        // The cast truncates, and minerals then halve with integer division, so recursosTotals of
        // 25 gives 25 flora and 12 minerals per tile.
        int recTotalRecursos = (int)recursosTotals;
        if(recursAPlantar == 1){
            recTotalRecursos = recTotalRecursos/2;
        }

        if(recursAPlantar == 0){
            // Sized for every tile's full share. A placement skipped for lack of vertices does not
            // advance numArbres, so unused slots stay null at the end of the array.
            recursFlora = new DataRecurs[recTotalRecursos * mapSize * mapSize];
        }else{
            recursMineral = new DataRecurs[recTotalRecursos * mapSize * mapSize];
        }

        numArbres = 1;

        int bandaRecurs = 0;
        int indexBanda = 0;

    
        // Current height band, from 2 to 6, matching the switch cases below. Minerals start at
        // band 3 and so never use the beach band.
        int alcadaEntity = 2;

        if(recursAPlantar == 1){
            alcadaEntity++;
        }

        float percentatge = 0;
        float percentPlantats = 0;

        float[] percentMaxim;
        
        // Share of each tile's count per band, in band order. Each set sums to 1, so flora's four
        // shares cover bands 2 to 5 and the minerals' shares cover bands 3 to 6.
        if(recursAPlantar == 0){
            percentMaxim = new float[]{0.10f, 0.60f, 0.20f, 0.10f};
        }else{
            percentMaxim = new float[]{0.20f, 0.40f, 0.25f, 0.15f};
        }

        for (int i = 0; i < mapSize; i++)
            {
                for (int j = 0; j < mapSize; j++)
                {
                    // percentatge is the running count at which the current band is full. When
                    // percentPlantats reaches it, the next band starts and its share is added on.
                    // A share may not be whole: 50 minerals give 12.5 to the third band.
                    percentatge = ((recTotalRecursos)*percentMaxim[indexBanda]);
                    for (int z = 0; z < recTotalRecursos; z++)
                    {
                        Vector3 spawn = new Vector3();

                        Debug.Log("ARBRES PLANTATS: " + percentPlantats.ToString() + " % Arbres a colocar: " + ((recTotalRecursos)*percentMaxim[indexBanda]).ToString());

                        // With 20 flora per tile the thresholds run 2, 14, 18 and 20. The first 2
                        // items go to band 2, the next 12 to band 3, then 4 to band 4 and 2 to
                        // band 5.
                        if (percentPlantats >= percentatge)
                        {
                            indexBanda++;
                            alcadaEntity++;
                            percentatge = percentatge + (recTotalRecursos * percentMaxim[indexBanda]);
                        }

                        // bandaRecurs keeps the band for the prefab choice once the spawn point
                        // has been found.
                        bandaRecurs = alcadaEntity;

                        switch (alcadaEntity)
                        {
                            // A case matches only when its band has vertices on this tile.
                            // Otherwise control falls to default.
                            case 2 when biomesMapa[i, j].ListPlatja().Count > 0:
                                // PLATJA ( XUNGA ) (fins a 525m)
                                spawn = biomesMapa[i, j].ListPlatja()[CalcularPosicioRecurs(biomesMapa[i, j].ListPlatja().Count)];
                                break;
                            case 3 when biomesMapa[i, j].ListBoscPocDens().Count > 0:
                                // BOSC POC DENS ( MIG ) (fins a 680m)
                                spawn = biomesMapa[i, j].ListBoscPocDens()[CalcularPosicioRecurs(biomesMapa[i, j].ListBoscPocDens().Count)];
                                break;
                            case 4 when biomesMapa[i, j].ListBoscDens().Count > 0:
                                // BOSC DENS ( ALT ) (fins a 940m)
                                spawn = biomesMapa[i, j].ListBoscDens()[CalcularPosicioRecurs(biomesMapa[i, j].ListBoscDens().Count)];
                                break;
                            case 5 when biomesMapa[i, j].ListMuntanyaPocDens().Count > 0:
                                // MUNTANYA POC DENS ( MIG ) (fins a 1240)
                                spawn = biomesMapa[i, j].ListMuntanyaPocDens()[CalcularPosicioRecurs(biomesMapa[i, j].ListMuntanyaPocDens().Count)];
                                break;
                            case 6 when biomesMapa[i, j].ListMuntanyaDens().Count > 0:
                                // MUNTANYA DENS ( ALT ) (fins a 1600)
                                spawn = biomesMapa[i, j].ListMuntanyaDens()[CalcularPosicioRecurs(biomesMapa[i, j].ListMuntanyaDens().Count)];
                                break;
                            default:
                                // A band with no vertices on this tile gets none of its share.
                                Debug.Log("Error en calcular posicio del recurs...");
                                // The skipped item still counts toward the band's quota, so the
                                // band sequence advances as if it had been placed.
                                percentPlantats++;
                                continue;
                        }

                        // Biome x and z are scaled by 240 and offset by 57600 per tile index, the
                        // same spacing GenerantTerrenys uses for tile (i, j). y is kept, and
                        // CarregarArbres later raises it by 100.
                        spawn.x *= 240;
                        spawn.z *= 240;

                        if (i > 0)
                        {
                            spawn.z += (separaTerreny*i);
                        }
                        if (j > 0)
                        {
                            spawn.x += (separaTerreny*j);
                        }

                        GameObject objRecursSpawn;

                        switch (bandaRecurs)
                        {
                            case 2:
                                // Palmera
                                objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Palmera", spawn, dm[i, j].GetDataDadaMalla());
                                break;
                            case 3:
                                if(recursAPlantar == 0){
                                    // Flora in band 3 picks Xiprer, Noguera or Caoba with equal
                                    // odds.
                                    int recursEntre = UnityEngine.Random.Range(0,3);

                                    if(recursEntre == 0){
                                        // Xiprer
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Xiprer", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(recursEntre == 1){
                                        // Noguera
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Noguera", spawn, dm[i, j].GetDataDadaMalla());
                                    }else{
                                        // Caoba
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Caoba", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                }else{
                                    // Weighted pick out of 70: Carbo 26, Granit 25, Bronze 19.
                                    int recursEntre = UnityEngine.Random.Range(0,70);

                                    if (recursEntre < 26)
                                    {
                                        // Carbo
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Carbo", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                    else if(recursEntre < 51)
                                    {
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Granit", spawn, dm[i, j].GetDataDadaMalla());
                                    }else{
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Bronze", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                }
                                break;
                            case 4:

                            // Flora in band 4 picks one of four trees with equal odds.
                            int entre2 = UnityEngine.Random.Range(0,4);

                                if(recursAPlantar == 0){
                                    if(entre2 == 0){
                                        // Xiprer
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Xiprer", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(entre2 == 1){
                                        // Noguera
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Noguera", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(entre2 == 2){
                                        // Caoba
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Caoba", spawn, dm[i, j].GetDataDadaMalla());
                                    }else{
                                        // Avet
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Avet", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                }else{
                                    // Weighted pick out of 80: Carbo 26, Granit 25, Bronze 20,
                                    // Ferro 9.
                                    int recursEntre = UnityEngine.Random.Range(0,80);

                                    if (recursEntre < 26)
                                    {
                                        // Carbo
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Carbo", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                    else if(recursEntre < 51)
                                    {
                                        // Granit
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Granit", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(recursEntre < 71){
                                        // Bronze
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Bronze", spawn, dm[i, j].GetDataDadaMalla());
                                    }else{
                                        // Ferro
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Ferro", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                }
                                break;
                            case 5:
                                // Flora in band 5 is always Avet.
                                if(recursAPlantar == 0){
                                    // Avet
                                    objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Avet", spawn, dm[i, j].GetDataDadaMalla());
                                }else{
                                    // Weighted pick out of 76: Granit 26, Bronze 20, Ferro 10,
                                    // Acer 7, Plata 5, Or 6, Diamant 2.
                                    int recursEntre = UnityEngine.Random.Range(0,76);

                                    if (recursEntre < 26)
                                    {
                                        // Granit
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Granit", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                    else if(recursEntre < 46)
                                    {
                                        // Bronze
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Bronze", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(recursEntre < 56){
                                        // Ferro
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Ferro", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(recursEntre < 63){
                                        // Acer
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Acer", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(recursEntre < 68){
                                        // Plata
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Plata", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(recursEntre < 74){
                                        // Or
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Or", spawn, dm[i, j].GetDataDadaMalla());
                                    }else{
                                        // Diamant
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Diamant", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                }
                                break;
                            case 6:
                                    // Only minerals reach band 6, so this case does not check
                                    // recursAPlantar. Weighted pick out of 55: Acer 26, Plata 10,
                                    // Or 10, Diamant 9.
                                    int recursEntre2 = UnityEngine.Random.Range(0,55);

                                    if (recursEntre2 < 26)
                                    {
                                        // Acer
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Acer", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                    else if(recursEntre2 < 36)
                                    {
                                        // Plata
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Plata", spawn, dm[i, j].GetDataDadaMalla());
                                    }else if(recursEntre2 < 46){
                                        // Or
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Or", spawn, dm[i, j].GetDataDadaMalla());
                                    }else{
                                        // Diamant
                                        objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Diamant", spawn, dm[i, j].GetDataDadaMalla());
                                    }
                                break;
                            default:
                                if(recursAPlantar == 0){
                                    objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Vegetacio/Arbres/Noguera", spawn, dm[i, j].GetDataDadaMalla());
                                }else{
                                    objRecursSpawn = CarregarArbres("Objectes/FloraIFauna/Minerals/Natural/Ferro", spawn, dm[i, j].GetDataDadaMalla());
                                }
                                break;
                        }

                        // SetParent keeps the world position set by CarregarArbres, because it
                        // preserves world position by default.
                        if(recursAPlantar == 0){
                            objRecursSpawn.transform.SetParent(recursosNaturals.transform);
                        }else{
                            objRecursSpawn.transform.SetParent(recursosMinerals.transform);
                        }

                        // Stored at numArbres - 1, the slot right after the last placement in this
                        // pass.
                        dr = new DataRecurs();
                        dr.nomRecurs = objRecursSpawn.name;
                        
                        if(recursAPlantar == 0){
                            recursFlora[((int)numArbres-1)] = dr;
                        }else{
                            recursMineral[((int)numArbres-1)] = dr;
                        }
                        numArbres++;
                        percentPlantats++;
                    }
                    // Band state resets per tile, so every tile starts again at the lowest band
                    // with its full quota.
                    bandaRecurs = 0;
                    indexBanda = 0;
                    percentPlantats = 0;
                    alcadaEntity = (recursAPlantar == 1) ? 3 : 2;
                }

                percentatge = 0;
            }

        // Holds one more than the number of objects placed in the last pass.
        sourceArbresTotals = numArbres;
    }

    /// <summary>
    /// Instantiates the prefab at the given Resources path and places it near ubicacio. Its scale
    /// grows by a random 0 to 1 on x and z and 0 to 2 on y. Its position is jittered by up to ±120
    /// on x and z and raised 100 on y.
    /// </summary>
    public GameObject CarregarArbres(string path, Vector3 ubicacio, DataMalla dm){

        float randomX = UnityEngine.Random.Range(-120f, 120f);
        float randomZ = UnityEngine.Random.Range(-120f, 120f);

        GameObject arbre = (GameObject)Instantiate(Resources.Load(path));

        arbre.transform.position = ubicacio;

        arbre.transform.localScale = new Vector3(arbre.transform.localScale.x + UnityEngine.Random.Range(0.0f, 1.0f),
                                                        arbre.transform.localScale.y + UnityEngine.Random.Range(0.0f, 2.0f),
                                                        arbre.transform.localScale.z + UnityEngine.Random.Range(0.0f, 1.0f));

        // The object has no parent yet, so its localPosition equals the world position just set.
        arbre.transform.localPosition = new Vector3(arbre.transform.localPosition.x + randomX,
        arbre.transform.localPosition.y + 100, arbre.transform.localPosition.z + randomZ);

        // The name drops Unity's (Clone) suffix and appends numArbres, so Carbo placed as the
        // fifth mineral becomes Carbo5. ComprovarTerrenyGenerat later finds it by that name.
        arbre.name = arbre.name.Replace("(Clone)", "") + numArbres.ToString();

        return arbre;
    }

    /// <summary>
    /// Blends heights across tile seams in two passes. The horizontal pass pairs row 0 of tile (i,
    /// j), vertices 0 to 240, with the last row of tile (i+1, j), vertices 57840 to 58080, one
    /// vertex per k. The vertical pass pairs the last column of tile (i, j), vertices 240 + 241 k,
    /// with the first column of tile (i, j+1), vertices 241 k. With mapSize 1 neither pass does
    /// anything.
    /// </summary>
    public void ReajustarVertex(){

        int index = 0;
        int index2 = 57840;

        int startPoint = 240;
        int startPoint2 = 0;

        for (int i = 0; i < mapSize; i++){
            for (int j = 0; j < mapSize; j++){
                // Aquest for s'encarrrega de treballar tots els la horizontal
                for (int k = 0; k < midaMapaStandard; k++){

                    // The guard stops j before the last tile column, so the second call with j + 1
                    // is the one that reaches tiles in that column.
                    if(i < mapSize-1 && j < mapSize-1){
                        AjustarVertexHoritzontal(index, index2, i, j);

                        AjustarVertexHoritzontal(index, index2, i, j + 1);
                        index++;
                        index2++;
                    }
                }
                index = 0;
                index2 = 57840;
            }
        }

        index = 0;

        // Aquest for s'encarrrega de treballar tots els la vertical
        for (int i = 0; i < mapSize; i++){
                for (int j = 0; j < mapSize; j++){
                    for (int k = 0; k < midaMapaStandard; k++){

                        // Likewise, the call with i + 1 is the one that reaches the last tile row.
                        if(i < mapSize-1 && j < mapSize-1){
                            // startPoint = 240: Corresponents a la ultima columna del terreny 1 i terreny 2
                            AjustarVertexVertical(startPoint, startPoint2, i, j, index);

                            AjustarVertexVertical(startPoint, startPoint2, i + 1, j, index);

                            index++;
                            startPoint += midaMapaStandard;
                            startPoint2 += midaMapaStandard;
                        }
                    }

                    index = 0;
                    startPoint = 240;
                    startPoint2 = 0;
                }
            }
    }

    // Funció encarregada d'unificar la mitjana de la posició de dos o mes vertexos que es troben en l'eix horitzontal
    // Indexvertex = Pos en la columna esquerra dels terrenys, indexvertexDalt = Pos en la columna dreta dels terrenys,
    // m = Fila on es troben dins l'eix de terrenys, n = Posició on es troben dins l'eix de terrenys
    public void AjustarVertexHoritzontal(int indexVertex, int indexVertexDalt, int m, int n){

        // Joins vertex column indexVertex of tile (m, n)'s first row with the same column of tile
        // (m+1, n)'s last row. Both seam vertices get the mean of their heights, and the two noise
        // samples are averaged the same way. Then 99 rows inward on each side are pulled toward
        // the already-adjusted row before them, so the changes cascade away from the seam.
        Vector3 navigator = new Vector3();
        Vector3 navigator2 = new Vector3();

        float dividerFactor = 1.2F;

        // Treballar el primer vertex
        navigator.x = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex).x;
        // Only y is shared at the seam: each vertex keeps its own x and z.
        navigator.y =
        (dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex).y +
        dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt).y)/2;

        navigator.z = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex).z;
        dm[m, n].GetDataDadaMalla().ModificarVertex(indexVertex, navigator);

        // navigator.y still holds the mean, so the other tile's seam vertex gets the same height.
        navigator.x = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt).x;
        navigator.z = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt).z;
        dm[m + 1, n].GetDataDadaMalla().ModificarVertex(indexVertexDalt, navigator);

        // Fer la mitjana de les dues alçades per analitzar
        float mitjanaAlçada = 
        (dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex,0] +
        dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, 240])/2;

        // The noise is updated too, because the colouring step reads these samples after
        // stitching.
        dm[m, n].GetSorollMapa().SetNovaAlçadaSoroll(indexVertex, 0, mitjanaAlçada);
        dm[m + 1, n].GetSorollMapa().SetNovaAlçadaSoroll(indexVertex, 240, mitjanaAlçada);

        // Rows 1 to 99 from the seam. The first tile moves inward at indexVertex + 241 l, the
        // second at indexVertexDalt - 241 l.
        for (int l = 1; l < 100; l++){
            navigator.x = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex + midaMapaStandard*l).x; // Treballa el primer vertex de la fila nxt0+nxt1
            navigator.z = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex + (midaMapaStandard)*l).z;

            navigator2.x = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*l).x; // Treballa el primer vertex de la fila nxt0 i el darrer de nxt1
            navigator2.z = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*l).z;

            // Lo de la dreta
            if(dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex+midaMapaStandard*(l-1)).y >
            dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex+midaMapaStandard*l).y){
                navigator.y = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex + midaMapaStandard*l).y +
                (dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex+midaMapaStandard*(l-1)).y -
                dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex+midaMapaStandard*l).y)/dividerFactor;
            }
            else{
                navigator.y = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex + midaMapaStandard*l).y -
                (dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex + midaMapaStandard*l).y -
                dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertex+midaMapaStandard*(l-1)).y)/dividerFactor;
            }

            if(dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l+1] > dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l]){
                mitjanaAlçada = dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l+1]
                - (dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l+1] - dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l]);

            }else{
                mitjanaAlçada = dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l+1]
                + (dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l] - dm[m, n].GetSorollMapa().GetSorollMapa()[indexVertex, l+1]);
            }


            dm[m, n].GetDataDadaMalla().ModificarVertex(indexVertex + midaMapaStandard*l, navigator);
            dm[m, n].GetSorollMapa().SetNovaAlçadaSoroll(indexVertex, l, mitjanaAlçada);


            // Lo de l'esquerra
            if(dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*(l-1)).y >
            dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*l).y){
                navigator2.y = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*l).y +
                (dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*(l-1)).y -
                dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*l).y)/dividerFactor;
            }
            else{
                navigator2.y = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*l).y -
                (dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*l).y -
                dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(indexVertexDalt - midaMapaStandard*(l-1)).y)/dividerFactor;
            }

            if(dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - (l+1))] >
            dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - l)]){
                mitjanaAlçada = dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - (l+1))]
                - (dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - (l+1))]
                - dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - l)]);
            }else{
                mitjanaAlçada = dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - (l+1))]
                + (dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - l)] -
                dm[m + 1, n].GetSorollMapa().GetSorollMapa()[indexVertex, (240 - (l+1))]);
            }

            dm[m + 1, n].GetDataDadaMalla().ModificarVertex(indexVertexDalt - midaMapaStandard*l, navigator2);
            dm[m + 1, n].GetSorollMapa().SetNovaAlçadaSoroll(indexVertex, (240 - l), mitjanaAlçada);

            // The divider runs from 1.2 to 30.6 by row 99, so the pull fades from about five
            // sixths to about a thirtieth of the gap.
            dividerFactor += 0.3F;
        }
    }

    // Funció encarregada d'unificar la mitjana de la posició de dos o mes vertexos que es troben en l'eix vertical
    // IndexVertexEsq = Pos en la fila inferior dels terrenys, IndexVertexDret = Pos en la fila superior dels terrenys,
    // m = Fila on es troben dins l'eix de terrenys, n = Posició on es troben dins l'eix de terrenys
    public void AjustarVertexVertical(int indexVertexEsq, int indexVertexDret, int m, int n, int indexVertex){

        // Joins row indexVertex across the vertical seam: vertex indexVertexEsq in the last column
        // of tile (m, n) and indexVertexDret in the first column of tile (m, n+1). For m above 0
        // the last row is skipped. Where indexVertex is 0 and a tile row below exists, the four
        // vertices meeting at that corner get one shared mean height; heights 4, 8, 6 and 2 all
        // become 5.
        Vector3 navigator = new Vector3();
        Vector3 navigator2 = new Vector3();

        float dividerFactor = 1.5F;

        // Zona dreta i centrada del terreny 1 i tambe de l'esq centrat del 2
        if(m == 0 || (m > 0 && indexVertex < midaMapaStandard - 1))
        {

            // Aquest if, indica que desde l'ultim terreny, baixa fins al next, o visualitzat
            // al revés, desde el terreny 1 puja a l'esquerra del terreny 2, de manera que comprovem
            // si el vertex actual es el primer de la columna. Si es el primer, al executar el ajut
            // vertical, en lloc de fer mitja entre els dos del permier terreny,
            // fa servir el apartat inferior esquerra dels terrenys ja que eixes posicions representen
            // el primer vertex de la columna del primer terreny i el darrer del final del segon terreny
            if(indexVertex == 0 && m < mapSize - 1)
            {
                navigator.y = (dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(58080).y +
                dm[m + 1, n + 1].GetDataDadaMalla().GetPosicioVertex(57840).y +
                dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq).y +
                dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret).y)/4;

                navigator.x = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(58080).x;
                navigator.z = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(58080).z;
                dm[m + 1, n].GetDataDadaMalla().ModificarVertex(58080, navigator);

                navigator.x = dm[m + 1, n + 1].GetDataDadaMalla().GetPosicioVertex(57840).x;
                navigator.z = dm[m + 1, n + 1].GetDataDadaMalla().GetPosicioVertex(57840).z;
                dm[m + 1, n + 1].GetDataDadaMalla().ModificarVertex(57840, navigator);


                // x and z are reloaded for each vertex, so each keeps its place and only takes the
                // shared y.
                navigator.x = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq).x;
                navigator.z = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq).z;
                dm[m, n].GetDataDadaMalla().ModificarVertex(indexVertexEsq, navigator);

                navigator.x = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret).x;
                navigator.z = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret).z;
                dm[m, n + 1].GetDataDadaMalla().ModificarVertex(indexVertexDret, navigator);
            }
            else
            {
                // Primera part del mètode explicat anteriorment
                navigator.y = (dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq).y +
                dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret).y)/2;

                navigator.x = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq).x;
                navigator.z = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq).z;
                dm[m, n].GetDataDadaMalla().ModificarVertex(indexVertexEsq, navigator);

                navigator.x = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex((indexVertexDret)).x;
                navigator.z = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex((indexVertexDret)).z;
                dm[m, n + 1].GetDataDadaMalla().ModificarVertex((indexVertexDret), navigator);
            }


            // Fer la mitjana de les dues alçades per analitzar la alçada soroll en funció de l'equilibri del terreny
            float mitjanaRecerca = (dm[m, n].GetSorollMapa().GetAlçadaSorollMapa(midaMapaStandard-1, indexVertex)
            + dm[m, n + 1].GetSorollMapa().GetAlçadaSorollMapa(0, indexVertex))/2F;
            dm[m, n].GetSorollMapa().SetNovaAlçadaSoroll(midaMapaStandard-1, indexVertex, mitjanaRecerca);
            dm[m, n + 1].GetSorollMapa().SetNovaAlçadaSoroll(0, indexVertex, mitjanaRecerca);

            dividerFactor = 1.5F;

            // Steps 1 to 99 columns away from the seam. The left tile blends each vertex toward
            // the one just adjusted nearer the seam. The right tile blends each vertex toward the
            // seam vertex itself, as y + (seam y - y) / d. d starts at 1.5 and grows by 0.7, so
            // the pull drops from two thirds at step 1 to about 1/70 at step 99.
            for (int l = 1; l < 100; l++)
            {
                navigator.x = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - l).x;
                navigator.z = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - l).z;

                navigator2.x = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret + l).x;
                navigator2.z = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret + l).z;

                // Lo de l'esquerra
                if(dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - (l - 1)).y <
                dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - l).y)
                {
                    navigator.y = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - l).y -
                    (dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - l).y -
                    dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - (l - 1)).y)/dividerFactor;

                    mitjanaRecerca = dm[m, n].GetSorollMapa().GetAlçadaSorollMapa((240 - (l+1)), indexVertex)
                    - (dm[m, n].GetSorollMapa().GetAlçadaSorollMapa((240 - (l+1)), indexVertex)
                    - dm[m, n].GetSorollMapa().GetAlçadaSorollMapa((240 - l), indexVertex));

                }else
                {
                    navigator.y = dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - l).y +
                    (dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - (l - 1)).y -
                    dm[m, n].GetDataDadaMalla().GetPosicioVertex(indexVertexEsq - l).y)/dividerFactor;

                    mitjanaRecerca = dm[m, n].GetSorollMapa().GetAlçadaSorollMapa((240 - (l+1)), indexVertex)
                    + (dm[m, n].GetSorollMapa().GetAlçadaSorollMapa((240 - l), indexVertex)
                    - dm[m, n].GetSorollMapa().GetAlçadaSorollMapa((240 - (l+1)), indexVertex));
                }

                dm[m, n].GetDataDadaMalla().ModificarVertex(indexVertexEsq - l, navigator);

                // Aquest if, indica que ens trovem a la primera columna, i per tant propaga els canvis
                // per tots els vertex de la columna per trobar solució
                if(indexVertex == 0 && m < mapSize - 1)
                {
                    navigator.x = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(58080 - l).x;
                    navigator.z = dm[m + 1, n].GetDataDadaMalla().GetPosicioVertex(58080 - l).z;
                    dm[m + 1, n].GetDataDadaMalla().ModificarVertex(58080 - l, navigator);
                }

                dm[m, n].GetSorollMapa().SetNovaAlçadaSoroll((240 - l), indexVertex, mitjanaRecerca);

                // Lo de la dreta
                if(dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret + l).y <
                dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret).y)
                {
                    navigator2.y = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret + l).y +
                    (dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret).y -
                    dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret + l).y)/dividerFactor;

                    mitjanaRecerca = dm[m, n + 1].GetSorollMapa().GetAlçadaSorollMapa((l+1), indexVertex)
                    + (dm[m, n + 1].GetSorollMapa().GetAlçadaSorollMapa(l, indexVertex)
                    - dm[m, n + 1].GetSorollMapa().GetAlçadaSorollMapa((l+1), indexVertex));

                }else
                {

                    navigator2.y = dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret + l).y -
                    (dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret + l).y -
                    dm[m, n + 1].GetDataDadaMalla().GetPosicioVertex(indexVertexDret).y)/dividerFactor;

                    mitjanaRecerca = dm[m, n + 1].GetSorollMapa().GetAlçadaSorollMapa((l+1), indexVertex)
                    - (dm[m, n + 1].GetSorollMapa().GetAlçadaSorollMapa((l+1), indexVertex)
                    - dm[m, n + 1].GetSorollMapa().GetAlçadaSorollMapa(l, indexVertex));
                }
                dm[m, n + 1].GetDataDadaMalla().ModificarVertex(indexVertexDret + l, navigator2);


                // Aquest if, indica que ens trovem a la primera columna, i per tant propaga els canvis
                // per tots els vertex de la columna per trobar solució
                if(indexVertex == 0 && m < mapSize - 1)
                {
                    // The same for tile (m+1, n+1), whose last row runs from 57840 + l.
                    navigator2.x = dm[m + 1, n + 1].GetDataDadaMalla().GetPosicioVertex(57840 + l).x;
                    navigator2.z = dm[m + 1, n + 1].GetDataDadaMalla().GetPosicioVertex(57840 + l).z;
                    dm[m + 1, n + 1].GetDataDadaMalla().ModificarVertex(57840 + l, navigator2);
                }

                dm[m, n + 1].GetSorollMapa().SetNovaAlçadaSoroll(l, indexVertex, mitjanaRecerca);

                dividerFactor += 0.7F;
            }
        }
    }

    /// <summary>
    /// Unity calls this when inspector values change. It clamps lacunaritat to at least 1, octaves
    /// to at least 0 and mapSize to at least 1, so the grid loops always cover at least one tile.
    /// </summary>
    private void OnValidate(){
        if (lacunaritat < 1){
            lacunaritat = 1;
        }
        if (octaves < 0){
            octaves = 0;
        }
        if (mapSize < 1){
            mapSize = 1;
        }
    }
}
