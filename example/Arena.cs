/*
 * Builds game objects in code the way the arena's scene would hold them. Inactive and Child are
 * the building blocks: a root starts switched off, and every child made under it stays off with
 * it. Fighter is the main path. It adds and wires the body's components, then hands the same root
 * to Magia, the optional peces callback, CombatParts and CosArmadura, which look up components
 * added earlier. Only after all of that does it switch the root on, because Unity runs Awake on
 * activation and every reference has to be set by then. Floor is created active at once.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;

/// <summary>
/// What the arena's scene and prefabs hold: each object is built inactive with its components and
/// the references an editor would set, then switched on so the game's scripts wake as in a scene.
/// </summary>
public static partial class Arena
{
    /// <summary>
    /// Layer indices are looked up by name once, when the class is first used, and the masks below
    /// shift 1 by them.
    /// </summary>
    public static readonly int Ground = LayerMask.NameToLayer("Ground");
    public static readonly int Medieler = LayerMask.NameToLayer("Medieler");
    public static readonly int Items = LayerMask.NameToLayer("Items");

    /// <summary>
    /// Components added to this object, or to children made under it, do not wake until
    /// SetActive(true) is called.
    /// </summary>
    public static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// With worldPositionStays false, at is an offset in the parent's space. A child of an inactive
    /// root stays inactive in the hierarchy until the root is switched on.
    /// </summary>
    public static GameObject Child(string name, GameObject parent, Vector3 at = default)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = at;
        return go;
    }

    static T Text<T>(GameObject parent, string name) where T : Component => Child(name, parent).AddComponent<T>();

    /// <summary>
    /// The blast particles sit on their own child named after the effect, e.g. ChargeLvl1 gives
    /// ChargeLvl1Blow.
    /// </summary>
    static CustomFX Effect(string name, GameObject parent)
    {
        var fx = Child(name, parent);
        var effect = fx.AddComponent<CustomFX>();
        effect.ps = fx.AddComponent<ParticleSystem>();
        effect.psBlow = Child(name + "Blow", fx).AddComponent<ParticleSystem>();
        return effect;
    }

    /// <summary>A flat floor on the Ground layer, its top at height 0.</summary>
    public static GameObject Floor(float size = 40f)
    {
        // The box is 1 high and centred at -0.5, so it spans from -0.5 up to 0.
        var floor = new GameObject("Terra") { layer = Ground };
        floor.transform.position = new Vector3(0f, -0.5f, 0f);
        floor.AddComponent<BoxCollider>().size = new Vector3(size, 1f, size);
        return floor;
    }

    /// <summary>
    /// A fighter: the player (tag Player, input, camera and stamina texts) or an enemy. Its body
    /// carries the hourglass of floodies, two fists, the ultimate attack and the pick-up, target and
    /// momentum reach, and its magic. An enemy's parts may add what its kind needs (peces), its own
    /// enemy controller included, before it wakes.
    /// </summary>
    public static EsserViuController Fighter(string name, Vector3 at, bool player, System.Action<GameObject> peces = null)
    {
        var root = Inactive(name);
        root.transform.position = at;
        root.layer = Medieler;
        // Both tags must be defined in the project's tag list, since Unity throws on an unknown
        // tag.
        root.tag = player ? "Player" : "Enemic";
        Child("GroundChecker", root);

        var evc = root.AddComponent<EsserViuController>();
        evc.tMonstre = player ? TipusMonstre.myself : TipusMonstre.Enemic;
        evc.tEsserViu = TipusEsserViu.Medieler;
        // This is the mask of the body layer: 1 << 12 gives 4096.
        evc.monstresCapa = 1 << Cos;
        evc.dropArma = Child("DropArma", root, new Vector3(0f, 0.5f, 1f)).transform;
        var atributs = root.AddComponent<AtributsController>();
        root.AddComponent<SonsMedielerController>();
        root.AddComponent<CameraShake>();
        var steps = root.AddComponent<Trepitjar>();
        steps.peuDret = Child("PeuDret", root).AddComponent<ParticleSystem>();
        steps.peuEsquerre = Child("PeuEsquerre", root).AddComponent<ParticleSystem>();
        root.AddComponent<Animator>().applyRootMotion = true;
        root.AddComponent<CharacterController>();
        root.AddComponent<RagdollController>();
        root.AddComponent<EstilLluitaController>();
        root.AddComponent<MagiaController>();
        root.AddComponent<InventariController>();
        var dissolve = root.AddComponent<DissolveHitController>();
        dissolve.Event = ScriptableObject.CreateInstance<GameEvent>();
        // These arrays are empty but not null, so no floodies are wired for hits or slow-down.
        dissolve.FloodiesHit = new GameObject[0];
        dissolve.FloodiesSlowDown = new GameObject[0];
        var skin = Child("Pell", root);
        skin.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Shader Graphs/Dissolve"));
        skin.AddComponent<dissolvePart>();
        var armadures = root.AddComponent<ArmaduraController>();
        armadures.dropArmadures = evc.dropArma;
        armadures.evc = evc;
        armadures.isMedieler = player;

        var clock = Child("RellotgeFloodies", root, new Vector3(0f, 2.5f, 0f));
        clock.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Shader Graphs/Floodies"));
        clock.AddComponent<SandClock>();

        // The fists are mirrored on x: PunyDret at 0.4 and PunyEsquerre at -0.4, both 1.2 up and
        // 0.4 ahead.
        foreach (var side in new[] { "PunyDret", "PunyEsquerre" })
        {
            var fist = Child(side, root, new Vector3(side == "PunyDret" ? 0.4f : -0.4f, 1.2f, 0.4f));
            fist.layer = Medieler;
            fist.AddComponent<SphereCollider>().radius = 0.15f;
            // Kinematic, so physics does not move the fist while its collider still takes part in
            // contacts. Each fist's masks are the body layer (4096) and the destructible layer (1
            // << 13, 8192).
            fist.AddComponent<Rigidbody>().isKinematic = true;
            fist.AddComponent<ImpacteArma>();
            var hits = fist.AddComponent<DetectarCollisions>();
            hits.esserViuLayer = 1 << Cos;
            hits.collisionableObjects = 1 << Destruibles;
        }

        var reach = Child("Abast", root, new Vector3(0f, 1f, 0f));
        reach.AddComponent<SphereCollider>().isTrigger = true;
        var pickUp = reach.AddComponent<PickUpItemsController>();
        // This is set before CosArmadura runs, because CosArmadura ORs the armour layer bit into
        // this mask; assigning it afterwards would drop that bit.
        pickUp.capaAItems = 1 << Items;
        pickUp.isMedieler = player;
        pickUp.soArma = reach.AddComponent<SoObjecte>();
        pickUp.weaponHandRight = Child("MaDreta", root, new Vector3(0.4f, 1.2f, 0.3f)).AddComponent<Rigidbody>();
        pickUp.weaponHandLeft = Child("MaEsquerra", root, new Vector3(-0.4f, 1.2f, 0.3f)).AddComponent<Rigidbody>();
        pickUp.AimTarget = Child("Apuntar", root, new Vector3(0f, 1.5f, 10f)).transform;
        pickUp.StartThrow = Child("Llançar", root, new Vector3(0.4f, 1.6f, 0.5f)).transform;
        reach.AddComponent<ShopClient>();
        reach.AddComponent<pickUpRobaArmadura>();
        reach.AddComponent<PickUpFloodEsence>().PosicioCristall = Child("Cristall", root).AddComponent<Rigidbody>();
        var momentum = reach.AddComponent<MomentumController>();
        momentum.MomentumEffect = reach.AddComponent<VisualEffect>();
        momentum.PosicioMomentum = Child("Momentum", root, new Vector3(0f, 1.5f, 2f)).transform;
        // Left at the scene root rather than under the fighter, so it does not follow the
        // fighter's moves.
        momentum.TargetMomentum = new GameObject("ObjectiuMomentum").transform;

        var targets = Child("Objectius", root).AddComponent<TargetEnemies>();
        // Targets are searched on the layer that both fighter roots were given.
        targets.targetLayer = 1 << Medieler;
        targets.fov = targets.gameObject.AddComponent<FieldOfView>();
        targets.fov.viewAngle = 120f;
        var marker = Driver.Prefab("MarcaObjectiu");
        Child("Marca", marker).AddComponent<FollowTargetEnemic>();
        targets.targetInstance = marker;
        Child("EsenciaFloodies", root).AddComponent<FloodPowerEsenceController>();

        // Magia looks up the MagiaController added above, so it has to run after that
        // AddComponent.
        Magia(root);
        // Runs before the controller choice below, so an enemy controller added by peces is reused
        // instead of a second one being added.
        peces?.Invoke(root);
        var medieler = player ? root.AddComponent<MedielerController>() : root.GetComponent<MedielerEnemicController>() ?? root.AddComponent<MedielerEnemicController>();
        var ultimate = Child("UltimateAttack", root);
        var attack = root.AddComponent<UltimateAttack>();
        attack.ChargeLvl1 = Effect("ChargeLvl1", ultimate);
        attack.ChargeLvl2 = Effect("ChargeLvl2", ultimate);
        attack.ChargeLvl3 = Effect("ChargeLvl3", ultimate);
        attack.ChargeLvl3.gameObject.AddComponent<SoGeneric>();

        if (!player)
        {
            ((MedielerEnemicController)medieler).esserEnemic = evc;
            var spawnArmadures = root.AddComponent<SpawnArmadures>();
            spawnArmadures.medEnemic = evc;
            // Chained assignment: casc, braçalet and cama refer to one shared array of three empty
            // slots, and the next line does the same for the two armour fields.
            spawnArmadures.casc = spawnArmadures.braçalet = spawnArmadures.cama = new GameObject[3];
            spawnArmadures.armaduraSuperior = spawnArmadures.armaduraInferior = new GameObject[3];
        }
        medieler.Ground = 1 << Ground;
        medieler.massa = 10f;
        // Each fighter makes its own GameOptions at the scene root; that object is active, so it
        // wakes at once.
        medieler.gameOptions = new GameObject("Opcions").AddComponent<GameOptions>();
        // Built inactive because CamEffectsFloodiesView.Awake stops efecteFloodies. Activating
        // only after the assignment keeps that call from meeting a null effect.
        var camEffect = Inactive("EfecteCamera");
        medieler.camEffect = camEffect.AddComponent<CamEffectsFloodiesView>();
        medieler.camEffect.efecteFloodies = camEffect.AddComponent<VisualEffect>();
        camEffect.SetActive(true);
        var camera = new GameObject("CameraMediepolys").AddComponent<CinemachineVirtualCamera>();
        // The camera sits 2 up and 5 behind the spawn point, e.g. a fighter at the origin gets its
        // camera at (0, 2, -5).
        camera.transform.position = at + new Vector3(0f, 2f, -5f);
        medieler.cameraMediepolys = camera;
        // Called while the root is still off, so CombatParts searches children with
        // includeInactive true.
        CombatParts(root, ultimate, attack, camera.transform, player);

        if (player)
        {
            var ui = new GameObject("UI");
            medieler.numStamina = Text<TMPro.TextMeshProUGUI>(ui, "Stamina");
            atributs.numCardio = Text<Text>(ui, "Cardio");
            atributs.numConstitucio = Text<Text>(ui, "Constitucio");
            atributs.numDestresa = Text<Text>(ui, "Destresa");
            atributs.numForça = Text<Text>(ui, "Força");
            atributs.numInteligencia = Text<Text>(ui, "Inteligencia");
            atributs.numPrecisio = Text<Text>(ui, "Precisio");
            atributs.numRecuperaçao = Text<Text>(ui, "Recuperacio");
            atributs.numResistencia = Text<Text>(ui, "Resistencia");
            atributs.numSensibilitat = Text<Text>(ui, "Sensibilitat");
            var uiArmadura = root.AddComponent<UIArmadura>();
            uiArmadura.AtributsArmadura = Child("AtributsArmadura", ui);
            uiArmadura.txtDany = Text<Text>(uiArmadura.AtributsArmadura, "Dany");
            uiArmadura.txtDurabilitat = Text<Text>(uiArmadura.AtributsArmadura, "Durabilitat");
            uiArmadura.txtResistencia = Text<Text>(uiArmadura.AtributsArmadura, "Resistencia");
            uiArmadura.txtPes = Text<Text>(uiArmadura.AtributsArmadura, "Pes");
            uiArmadura.txtQualitat = Text<Text>(uiArmadura.AtributsArmadura, "Qualitat");
            root.AddComponent<InSysMedielerController>().evc = evc;
        }
        // Must follow the enemy's SpawnArmadures, which CosArmadura checks to decide who gets the
        // body meshes, and must follow the pick-up mask set above.
        CosArmadura(root, armadures);
        // Switching the root on wakes every component added above, with all references already in
        // place.
        root.SetActive(true);
        return evc;
    }
}
