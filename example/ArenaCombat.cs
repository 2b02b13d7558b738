using UnityEngine;

/// <summary>
/// Combat parts of the arena's prefabs: the ultimate attack's effects, the corpse of an enemy, a
/// limb that can be cut off and a sand pickup.
/// </summary>
public static partial class Arena
{
    static ParticleSystem Particles(string name, GameObject parent) => Child(name, parent).AddComponent<ParticleSystem>();

    /// <summary>
    /// The camera a fighter's shake moves; the sand level of an empty hourglass; the particles and
    /// blast of its ultimate attack; on enemies, the essence left at death and the count-down that
    /// removes the corpse.
    /// </summary>
    static void CombatParts(GameObject root, UltimateAttack attack, Transform camera, bool player)
    {
        root.GetComponent<CameraShake>().camara = camera;
        root.GetComponentInChildren<SandClock>(true).minFloodiesLevel = 20f;

        var fx = attack.gameObject;
        attack.chargingPowerUp = Particles("CarregantPoder", fx);
        attack.TransitionLvl1 = Particles("TransicioLvl1", fx);
        attack.TransitionLvl2 = Particles("TransicioLvl2", fx);
        attack.TransitionLvl3 = Particles("TransicioLvl3", fx);
        attack.jumpSmoke = Particles("FumSalt", fx);
        attack.breakGroundRight = Particles("TrencarTerraDreta", fx);
        attack.breakGroundLeft = Particles("TrencarTerraEsquerra", fx);
        attack.smashGround = Particles("ColpejarTerra", fx);
        attack.impulsLvl3 = Child("Impuls", fx).AddComponent<pushElements>();
        Child("EmissorMa", fx, new Vector3(0f, 1f, 1f)).AddComponent<HandEmmiter>().sourceEmmiter = root.GetComponentInChildren<PickUpItemsController>(true).weaponHandRight;

        if (!player)
        {
            var ragdoll = root.GetComponent<RagdollController>();
            ragdoll.ActivarFloodies = true;
            ragdoll.FloodiesEssense = Driver.Prefab("EsenciaFloodies");
            ragdoll.floodyBirth = Child("NeixFloodies", root, new Vector3(0f, 1f, 0f)).transform;
            Child("CompteEnrere", root).AddComponent<CountDown>();
        }
    }

    /// <summary>
    /// An awake fighter gets a limb it can lose: under a shoulder, an arm bone with a hand bone and,
    /// beside it, the severed copy (a limp body named DESMEMBRAT with the same bone names), hidden
    /// until the cut. The fighter is given the controller that cuts its limbs.
    /// </summary>
    public static DesmembrarPart Limb(EsserViuController owner, string name = "BraçDret")
    {
        var espatlla = Inactive("Espatlla");
        espatlla.transform.SetParent(owner.transform, false);
        espatlla.transform.localPosition = new Vector3(0.3f, 1.4f, 0f);
        var limb = Child(name, espatlla, new Vector3(0.3f, 0f, 0f));
        limb.layer = Medieler;
        limb.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.15f, 0.15f);
        Bone(limb, 3f).isKinematic = true;
        Bone(Child("Ma", limb, new Vector3(0.4f, 0f, 0f)), 0.5f).isKinematic = true;
        var part = limb.AddComponent<DesmembrarPart>();
        part.armaduraCos = TipusArmadura.BraçDret;

        var tallat = Child(name + " DESMEMBRAT", espatlla);
        Child("Terra", tallat);
        tallat.AddComponent<EsserViuController>();
        tallat.AddComponent<Animator>();
        tallat.AddComponent<CharacterController>();
        tallat.AddComponent<EstilLluitaController>();
        tallat.AddComponent<SonsMedielerController>();
        tallat.AddComponent<MedielerControllerDesmembrat>().esUnMembreTallat = true;
        tallat.AddComponent<RagdollController>();
        tallat.AddComponent<SoDesmembrat>();
        Bone(Child("Ma", Bone(Child(name, tallat), 1f).gameObject), 1f);
        part.PartTallada = tallat;
        espatlla.SetActive(true);
        owner.gameObject.AddComponent<DesmembrarController>();
        return part;
    }

    /// <summary>A weapon's charge glow: its plain mesh, its glowing mesh and the emissive material.</summary>
    public static ArmaFX ChargeGlow(GameObject parent)
    {
        var go = Inactive("BrillArma");
        go.transform.SetParent(parent.transform, false);
        var glow = go.AddComponent<ArmaFX>();
        glow.smr = Child("Arma", go).AddComponent<SkinnedMeshRenderer>();
        glow.currentSmrCharge = Child("ArmaCarregada", go).AddComponent<SkinnedMeshRenderer>();
        glow.armaMat = new Material(Shader.Find("Standard"));
        go.SetActive(true);
        return glow;
    }

    static Rigidbody Bone(GameObject bone, float mass)
    {
        var rb = bone.AddComponent<Rigidbody>();
        rb.mass = mass;
        rb.drag = mass / 10f;
        return rb;
    }

    /// <summary>A sand pickup lying at a point; touching the player adds vida floodies.</summary>
    public static Sorra Sand(Vector3 at, int vida = 500)
    {
        var go = Inactive("Sorra");
        go.transform.position = at;
        go.layer = Items;
        go.AddComponent<SphereCollider>().radius = 0.3f;
        var sorra = go.AddComponent<Sorra>();
        sorra.vida = vida;
        go.SetActive(true);
        return sorra;
    }
}
