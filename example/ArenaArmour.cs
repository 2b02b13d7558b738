using System.Linq;
using UnityEngine;

/// <summary>
/// Armour and clothing as the game's prefabs hold them, and the body a fighter wears them on.
/// </summary>
public static partial class Arena
{
    /// <summary>The layer of armour pieces, the one the armour pick-up listens to.</summary>
    public const int Armadures = 16;

    static readonly TipusArmadura[] PartsCos =
    {
        TipusArmadura.Cap, TipusArmadura.TroncSuperior, TipusArmadura.TroncInferior, TipusArmadura.BraçDret,
        TipusArmadura.BraçEsquerra, TipusArmadura.CamaDreta, TipusArmadura.CamaEsquerra
    };
    static readonly PosicioArmaduraInventari[] SlotsCos =
    {
        PosicioArmaduraInventari.Cap, PosicioArmaduraInventari.TroncSuperior, PosicioArmaduraInventari.TroncInferior,
        PosicioArmaduraInventari.Braç, PosicioArmaduraInventari.Braç, PosicioArmaduraInventari.Cama, PosicioArmaduraInventari.Cama
    };
    static readonly Vector3[] OssosCos =
    {
        new Vector3(0f, 1.7f, 0f), new Vector3(0f, 1.3f, 0f), new Vector3(0f, 0.95f, 0f), new Vector3(0.35f, 1.3f, 0f),
        new Vector3(-0.35f, 1.3f, 0f), new Vector3(0.15f, 0.5f, 0f), new Vector3(-0.15f, 0.5f, 0f)
    };

    /// <summary>
    /// The body armour is fitted on: a bone for each body part (the slot that covers it, a kinematic
    /// Rigidbody and a collider on the body layer, which fists, traps, fires and the exit meet) and
    /// a skinned mesh for each part over the whole skeleton. The player's meshes carry PartSkinnedMeshArmadura; an enemy's are named in its
    /// SpawnArmadures, which marks them when it is born. Also the armour sounds, the player's armour
    /// panel and the armour layer in the item reach.
    /// </summary>
    static void CosArmadura(GameObject root, ArmaduraController armadures)
    {
        armadures.soArmadura = Child("SoArmadura", root).AddComponent<SoObjecte>();
        if (armadures.isMedieler) root.AddComponent<UIArmadura>();
        root.GetComponentInChildren<PickUpItemsController>(true).capaAItems |= 1 << Armadures;
        var esquelet = Child("Esquelet", root);
        var ossos = new Transform[PartsCos.Length];
        var malles = new SkinnedMeshRenderer[PartsCos.Length];
        var spawn = root.GetComponent<SpawnArmadures>();
        for (int i = 0; i < PartsCos.Length; i++)
        {
            var os = Child("Os" + PartsCos[i], esquelet, OssosCos[i]);
            os.layer = Cos;
            os.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            os.AddComponent<Rigidbody>().isKinematic = true;
            os.AddComponent<BoneController>().pai = SlotsCos[i];
            ossos[i] = os.transform;
        }
        var cos = Child("Cos", root);
        for (int i = 0; i < PartsCos.Length; i++)
        {
            malles[i] = Child(PartsCos[i].ToString(), cos).AddComponent<SkinnedMeshRenderer>();
            malles[i].bones = ossos;
            malles[i].rootBone = ossos[2];
            if (spawn == null) malles[i].gameObject.AddComponent<PartSkinnedMeshArmadura>().tArmadura = PartsCos[i];
        }
        if (spawn != null)
        {
            spawn.CapSpawnEnemy = malles[0];
            spawn.CosSupSpawnEnemy = malles[1];
            spawn.CosInfSpawnEnemy = malles[2];
            spawn.BraçDretSpawnEnemy = malles[3];
            spawn.BraçEsqSpawnEnemy = malles[4];
            spawn.CamaDretSpawnEnemy = malles[5];
            spawn.CamaEsqSpawnEnemy = malles[6];
        }
    }

    /// <summary>A skinned mesh on a bone of its own, as a piece lies before it is worn.</summary>
    static GameObject Peça(GameObject parent)
    {
        var os = Child("Os", parent);
        var peça = Child("Malla", parent);
        var malla = peça.AddComponent<SkinnedMeshRenderer>();
        malla.bones = new[] { os.transform };
        malla.rootBone = os.transform;
        return peça;
    }

    /// <summary>
    /// A piece of armour for one inventory slot, covering the body parts given: each part is a
    /// collider on the armour layer holding one skinned mesh (Equipar, outline, colour). As a prefab
    /// it stays out of the scene for Instantiate; otherwise it lies in the scene at the point given.
    /// </summary>
    public static Armadura Armour(string name, Vector3 at, PosicioArmaduraInventari pai, TipusCategoriaObjecte classe,
        bool prefab, params TipusArmadura[] parts)
    {
        var root = prefab ? Driver.Prefab(name) : Inactive(name);
        root.transform.position = at;
        root.AddComponent<Rigidbody>();
        root.AddComponent<AtributControllerArmadura>();
        root.GetComponent<CategoriaObjecte>().classeObjecte = classe;
        root.AddComponent<StructCategoriaArmadura>();
        root.AddComponent<ObjecteSeleccionable>().esSkin = true;
        var armadura = root.AddComponent<Armadura>();
        armadura.posArmaduraInventari = pai;
        foreach (var tipus in parts)
        {
            var part = Child(tipus.ToString(), root);
            part.layer = Armadures;
            part.AddComponent<BoxCollider>();
            var partArmadura = part.AddComponent<PartArmadura>();
            partArmadura.tArmadura = tipus;
            partArmadura.posArmInventari = pai;
            var peça = Peça(part);
            peça.AddComponent<OutlineMaterial>().OutlineMat = Shader.Find("Shader Graphs/Outline");
            peça.AddComponent<ChangeColorArmadura>();
            peça.AddComponent<Equipar>();
        }
        if (!prefab) root.SetActive(true);
        return armadura;
    }

    /// <summary>
    /// The armour prefabs an enemy's SpawnArmadures is born with: three a slot, ordered aporellos,
    /// gcivil, brimo (Militar, Obrer, Pobre). Arm and leg pieces cover both sides.
    /// </summary>
    public static void ArmaduresEnemic(SpawnArmadures sa)
    {
        GameObject[] Tres(PosicioArmaduraInventari pai, params TipusArmadura[] parts) =>
            new[] { TipusCategoriaObjecte.Militar, TipusCategoriaObjecte.Obrer, TipusCategoriaObjecte.Pobre }
                .Select(c => Armour(pai + "_" + c, Vector3.zero, pai, c, true, parts).gameObject).ToArray();
        sa.casc = Tres(PosicioArmaduraInventari.Cap, TipusArmadura.Cap);
        sa.braçalet = Tres(PosicioArmaduraInventari.Braç, TipusArmadura.BraçDret, TipusArmadura.BraçEsquerra);
        sa.cama = Tres(PosicioArmaduraInventari.Cama, TipusArmadura.CamaDreta, TipusArmadura.CamaEsquerra);
        sa.armaduraSuperior = Tres(PosicioArmaduraInventari.TroncSuperior, TipusArmadura.TroncSuperior);
        sa.armaduraInferior = Tres(PosicioArmaduraInventari.TroncInferior, TipusArmadura.TroncInferior);
    }

    /// <summary>A piece of clothing for one body part, fitted on the fighter's mesh for that part.</summary>
    static Vestimenta PeçaRoba(EsserViuController evc, TipusArmadura part, GameObject parent)
    {
        var root = Inactive("Roba" + part);
        if (parent != null) root.transform.SetParent(parent.transform, false);
        var vestimenta = root.AddComponent<Vestimenta>();
        vestimenta.ubicacioGenerica = part;
        var peça = Peça(root);
        peça.AddComponent<PartVestimenta>().ubicacionsPossibles = new[] { part };
        peça.GetComponent<Equipar>().targetMeshRenderer = evc.GetPartSkinnedMeshArmadura(part).GetSkinnedMeshPart();
        root.SetActive(true);
        return vestimenta;
    }

    /// <summary>A loose piece of clothing with the warmth (textil) given, ready to be put on.</summary>
    public static Vestimenta Roba(EsserViuController evc, TipusArmadura part, int textil)
    {
        var vestimenta = PeçaRoba(evc, part, null);
        vestimenta.GetAtributsVestimenta().GenerarItemsAtributs(0, 0, 0, 0, 0, 0, textil);
        return vestimenta;
    }

    /// <summary>
    /// The clothes a fighter wears from the start, one a body part with its warmth (textil), under
    /// a VestimentaController.
    /// </summary>
    public static VestimentaController Roba(EsserViuController evc, params (TipusArmadura part, int textil)[] peces)
    {
        var roba = Inactive("Roba");
        roba.transform.SetParent(evc.transform, false);
        var vestimentes = peces.Select(p => PeçaRoba(evc, p.part, roba)).ToArray();
        var controller = roba.AddComponent<VestimentaController>();
        roba.SetActive(true);
        for (int i = 0; i < peces.Length; i++)
        {
            vestimentes[i].GetAtributsVestimenta().GenerarItemsAtributs(0, 0, 0, 0, 0, 0, peces[i].textil);
        }
        return controller;
    }
}
