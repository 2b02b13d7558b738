using UnityEngine;

/// <summary>Combat parts of the arena's prefabs: a limb that can be cut off, a weapon's glow and a sand pickup.</summary>
public static partial class Arena
{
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
