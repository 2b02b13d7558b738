using UnityEngine;

/// <summary>The body a fighter wears armour on.</summary>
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
}
