using System.Linq;
using UnityEngine;

/// <summary>
/// The hub of a living being: it hands each of its scripts the being's sibling controllers, found
/// on the being or under it the first time they are asked for, and keeps what kind of being it is.
/// </summary>
public class EsserViuController : MonoBehaviour
{
    public ArmaduraController armaduraController;
    public AtributsController atributs;
    public DissolveHitController dissolveHit;
    public Transform dropArma;
    public LayerMask monstresCapa;
    public TipusActitud tActitud;
    public TipusEsserViu tEsserViu;
    public TipusMonstre tMonstre;
    /// <summary>The camera rig that follows this being; only the player has one.</summary>
    public CineController cineController;

    PartSkinnedMeshArmadura[] partsCos;

    void Awake()
    {
        AtributController();
        DissoldreHit();
        if (armaduraController == null)
        {
            armaduraController = GetComponentInChildren<ArmaduraController>(true);
        }
    }

    T Buscar<T>() where T : Component
    {
        T trobat = GetComponent<T>();
        return trobat != null ? trobat : GetComponentInChildren<T>(true);
    }

    public AtributsController AtributController()
    {
        if (atributs == null)
        {
            atributs = GetComponent<AtributsController>();
        }
        return atributs;
    }

    public DissolveHitController DissoldreHit()
    {
        if (dissolveHit == null)
        {
            dissolveHit = GetComponent<DissolveHitController>();
        }
        return dissolveHit;
    }

    public MedielerController GetMedielerController() { return GetComponent<MedielerController>(); }
    public RagdollController GetRagdollController() { return GetComponent<RagdollController>(); }
    public MagiaController Magia() { return GetComponent<MagiaController>(); }
    public InventariController Inventari() { return Buscar<InventariController>(); }
    public SandClock GetFloodies() { return Buscar<SandClock>(); }
    public FloodPowerEsenceController FloodEsenceMedieler() { return Buscar<FloodPowerEsenceController>(); }
    public TargetEnemies GetMedielerTargets() { return Buscar<TargetEnemies>(); }
    public MomentumController GetMomentum() { return Buscar<MomentumController>(); }
    public CineController GetCineController() { return cineController; }

    public bool EstaDefensant() { return GetMedielerController().EstaDefensant(); }
    public bool EstaContraAtacant() { return GetMedielerController().EstaContraAtacant(); }

    /// <summary>
    /// This being, counter-attacking, has its defence broken: its guard ends, as when it stops
    /// defending. It gets no hit reaction of its own.
    /// </summary>
    public void TrencarDefensa(ContactPoint contact, Vector3 direccio)
    {
        GetMedielerController().DesactivarDefensa();
    }

    /// <summary>
    /// Finds the body parts that armour is fitted on, each by the slot it covers.
    /// </summary>
    public void LoadSkinnedMeshPartCos()
    {
        partsCos = GetComponentsInChildren<PartSkinnedMeshArmadura>(true);
    }

    public PartSkinnedMeshArmadura GetPartSkinnedMeshArmadura(TipusArmadura tArmadura)
    {
        if (partsCos == null)
        {
            LoadSkinnedMeshPartCos();
        }
        return partsCos.FirstOrDefault(p => p.tArmadura == tArmadura);
    }

    /// <summary>
    /// A spawned enemy takes the body meshes its armour spawner names as the parts that armour is
    /// fitted on.
    /// </summary>
    public void AssignarSkinnedMeshAlNeixerEnemic()
    {
        SpawnArmadures sa = GetComponent<SpawnArmadures>();
        if (sa == null)
        {
            return;
        }
        AssignarPartCos(sa.CapSpawnEnemy, TipusArmadura.Cap);
        AssignarPartCos(sa.CosSupSpawnEnemy, TipusArmadura.TroncSuperior);
        AssignarPartCos(sa.CosInfSpawnEnemy, TipusArmadura.TroncInferior);
        AssignarPartCos(sa.BraçDretSpawnEnemy, TipusArmadura.BraçDret);
        AssignarPartCos(sa.BraçEsqSpawnEnemy, TipusArmadura.BraçEsquerra);
        AssignarPartCos(sa.CamaDretSpawnEnemy, TipusArmadura.CamaDreta);
        AssignarPartCos(sa.CamaEsqSpawnEnemy, TipusArmadura.CamaEsquerra);
    }

    void AssignarPartCos(SkinnedMeshRenderer malla, TipusArmadura tArmadura)
    {
        if (malla != null && malla.GetComponent<PartSkinnedMeshArmadura>() == null)
        {
            malla.gameObject.AddComponent<PartSkinnedMeshArmadura>().tArmadura = tArmadura;
        }
    }
}
