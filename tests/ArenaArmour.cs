using System.Linq;
using UnityEngine;

/// <summary>Armour and clothing as the game's prefabs hold them.</summary>
public static partial class Arena
{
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
