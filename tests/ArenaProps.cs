using UnityEngine;

/// <summary>Props of the arena: destructible props, fires, bombs, traps and the exit.</summary>
public static partial class Arena
{
    /// <summary>
    /// A destructible prop on the props layer: a root with one parent collider of each kind, its
    /// sounds and dust, a hanging cloth, and parts that each shatter into three pieces. Durability is
    /// set after waking, as the item generator does, and the prop starts on the next frame.
    /// </summary>
    public static DestruibleController Prop(string name, Vector3 at, int parts, int durabilitat, float porcDestruccio = 30f, bool colisionadorsFills = true)
    {
        var root = Inactive(name);
        root.transform.position = at;
        root.layer = Destruibles;
        var prop = root.AddComponent<DestruibleController>();
        prop.porcDestruccio = porcDestruccio;
        prop.colisionadorsFills = colisionadorsFills;
        prop.parentBox = new[] { root.AddComponent<BoxCollider>() };
        prop.parentCapsule = new[] { root.AddComponent<CapsuleCollider>() };
        prop.parentSphere = new[] { root.AddComponent<SphereCollider>() };
        prop.parentMesh = new[] { root.AddComponent<MeshCollider>() };
        var so = root.AddComponent<SoDestruccio>();
        so.colpejar = new AudioClip { name = "Cop" };
        so.destruir = new AudioClip { name = "Trencar" };
        prop.copFum = Child("CopFum", root).AddComponent<ParticleSystem>();
        var roba = Child("Roba", root).AddComponent<Cloth>();
        roba.coefficients = new ClothSkinningCoefficient[3];

        var fum = Driver.Prefab("FumDestruit").AddComponent<ParticleSystem>();
        var trossos = Driver.Prefab("Trossos");
        for (int i = 0; i < 3; i++)
        {
            PrefabChild("Tros", trossos, new Vector3(0.1f * i - 0.1f, 0.05f, 0f)).AddComponent<Rigidbody>();
        }
        for (int i = 0; i < parts; i++)
        {
            var part = Child("Part" + i, root, new Vector3(0f, 0.3f * i, 0f));
            part.layer = Destruibles;
            part.AddComponent<BoxCollider>();
            part.AddComponent<MeshRenderer>();
            part.AddComponent<DestruiblePart>().fumDestruitPrefab = fum;
            part.GetComponent<SmashElement>().trossosPrefab = trossos;
        }
        root.SetActive(true);
        root.GetComponent<AtMaterialItems>().GenerarItemsAtributs(10, 10, 10, durabilitat, 10, 100, 0);
        return prop;
    }

    /// <summary>A fire that burns while a fighter stands in it: trigger, two flames and its torch light.</summary>
    public static Cremar Fire(Vector3 at)
    {
        var root = Inactive("Foc");
        root.transform.position = at;
        root.AddComponent<BoxCollider>().isTrigger = true;
        Child("Flama", root).AddComponent<ParticleSystem>();
        Child("Espurnes", root).AddComponent<ParticleSystem>();
        var llum = Child("Llum", root, new Vector3(0f, 1f, 0f));
        llum.AddComponent<Light>().intensity = 2f;
        var cremar = root.AddComponent<Cremar>();
        cremar.llumFoc = llum.AddComponent<TorchLight>();
        root.SetActive(true);
        return cremar;
    }

    /// <summary>
    /// A bomb that watches its fall over the ground: landing smoke, and shrapnel puffs whose
    /// splinters fly off.
    /// </summary>
    public static ControlBomba Bomb(Vector3 at, float radi, float power)
    {
        var root = Inactive("Bomba");
        root.transform.position = at;
        root.AddComponent<SphereCollider>().radius = 0.3f;
        root.AddComponent<Rigidbody>();
        var control = root.AddComponent<ControlBomba>();
        control.radi = radi;
        control.power = power;
        root.GetComponent<DetectaTerra>().terra = 1 << Ground;
        var explosio = root.GetComponent<ExplosioController>();
        explosio.fumCaigudaPrefab = Driver.Prefab("FumCaiguda").AddComponent<ParticleSystem>();
        var metralla = Driver.Prefab("Metralla");
        metralla.AddComponent<ParticleSystem>();
        metralla.AddComponent<Rigidbody>();
        metralla.AddComponent<explotar>();
        PrefabChild("Estella", metralla).AddComponent<Rigidbody>();
        var fum = metralla.AddComponent<ExplosioFum>();
        fum.explotar = true;
        explosio.metrallaFumPrefab = fum;
        root.SetActive(true);
        return control;
    }

    /// <summary>
    /// A rotating trap: a turning mechanism holding three variants (blade, mace, spikes), each
    /// striking through its own ImpacteArma; the controller keeps the one of tipus.
    /// </summary>
    public static TrampesController Trap(GameObject parent, Vector3 at, TipusImpacte tipus)
    {
        var root = Child("Trampa", parent, at);
        var trampa = root.AddComponent<TrampesController>();
        trampa.mTrampa = EnumMecanicaTrampa.Girar;
        trampa.tImpacte = tipus;
        trampa.trampaLayer = 1 << Cos;
        var mecanisme = Child("Mecanisme", root, new Vector3(0f, 1f, 0f));
        trampa.rbMecanisme = mecanisme.AddComponent<Rigidbody>();
        trampa.rbMecanisme.isKinematic = true;
        foreach (TipusImpacte t in new[] { TipusImpacte.Tallar, TipusImpacte.Esmicolar, TipusImpacte.Punxar })
        {
            var variant = Child(t.ToString(), mecanisme, new Vector3(1f, 0f, 0f));
            variant.AddComponent<BoxCollider>().size = new Vector3(2f, 0.2f, 0.2f);
            variant.AddComponent<Rigidbody>().isKinematic = true;
            var tipusTrampa = variant.AddComponent<TipusTrampa>();
            tipusTrampa.tImpacte = t;
            tipusTrampa.impArma = variant.AddComponent<ImpacteArma>();
        }
        return trampa;
    }

    /// <summary>
    /// The arena's exit: a trigger, two exit doors, two entrance doors held shut, and the traps it
    /// resets (under one ReiniciarTrampes), switched on together.
    /// </summary>
    public static SortirArena Exit(Vector3 at, TipusImpacte tipusTrampa)
    {
        var trampes = Inactive("Trampes");
        var rt = trampes.AddComponent<ReiniciarTrampes>();
        Trap(trampes, new Vector3(0f, 0f, 5f), tipusTrampa);
        var root = Inactive("SortirArena");
        root.transform.position = at;
        root.AddComponent<BoxCollider>().isTrigger = true;
        var sortir = root.AddComponent<SortirArena>();
        sortir.rt = rt;
        Rigidbody Door(string name, float x, bool kinematic)
        {
            var door = Child(name, root, new Vector3(x, 1f, 1f)).AddComponent<Rigidbody>();
            door.isKinematic = kinematic;
            return door;
        }
        sortir.portaSortidaArenaD = Door("PortaSortidaD", 1f, false);
        sortir.portaSortidaArenaE = Door("PortaSortidaE", -1f, false);
        sortir.entradaPortaDreta = Door("EntradaD", 3f, true);
        sortir.entradaPortaEsquerra = Door("EntradaE", -3f, true);
        trampes.SetActive(true);
        root.SetActive(true);
        return sortir;
    }
}
