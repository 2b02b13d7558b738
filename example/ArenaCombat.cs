using UnityEngine;

/// <summary>Combat parts of a fighter's prefab: the ultimate attack's effects and the corpse of an enemy.</summary>
public static partial class Arena
{
    static ParticleSystem Particles(string name, GameObject parent) => Child(name, parent).AddComponent<ParticleSystem>();

    /// <summary>
    /// The camera a fighter's shake moves; the sand level of an empty hourglass; the particles and
    /// blast of its ultimate attack; on enemies, the essence left at death and the count-down that
    /// removes the corpse.
    /// </summary>
    static void CombatParts(GameObject root, GameObject fx, UltimateAttack attack, Transform camera, bool player)
    {
        root.GetComponent<CameraShake>().camara = camera;
        root.GetComponentInChildren<SandClock>(true).minFloodiesLevel = 20f;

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
}
