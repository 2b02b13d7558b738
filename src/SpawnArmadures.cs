/*
 * Dresses an enemy in random armour. One roll picks a single armour family for every slot. Then,
 * for each slot, the prefab of that family is spawned at the enemy, its category is initialised,
 * and it is handed to the enemy's pickup controller, which assigns and collects it. The slots run
 * from helmet through arm, leg, upper body and lower body, one per value of nArmadura.
 */
using UnityEngine;

public class SpawnArmadures : MonoBehaviour
{
    private int currentArmour;

    public EsserViuController medEnemic;
    public GameObject[] casc;
    public GameObject[] braçalet;
    public GameObject[] cama;
    public GameObject[] armaduraSuperior;
    public GameObject[] armaduraInferior;

    AtributControllerArmadura armadura;
    GameObject armaduraBorn;

    public SkinnedMeshRenderer CapSpawnEnemy;
    public SkinnedMeshRenderer BraçEsqSpawnEnemy;
    public SkinnedMeshRenderer BraçDretSpawnEnemy;
    public SkinnedMeshRenderer CosSupSpawnEnemy;
    public SkinnedMeshRenderer CosInfSpawnEnemy;
    public SkinnedMeshRenderer CamaDretSpawnEnemy;
    public SkinnedMeshRenderer CamaEsqSpawnEnemy;

    SkinnedMeshRenderer SelectedSkinnedMesh;
    int weaponProb;
    int kindOfWeapon;

    public int probabilitat = 70;
    private int nArmadura = 1;
    public int MaxArmaduraRandom = 5;

    /// <summary>
    /// Only initialises the enemy's pickup weapons; it spawns no armour.
    /// </summary>
    public void IniciaSpawnArmadures()
    {
        medEnemic.GetMedielerController().PickUpItemController().InicialitzarPickUpWeapons();

    }
    /// <summary>
    /// Random.Range(0, 100) gives 0–99. A roll of 40 or above (60 values) selects brimo, 20–39
    /// selects gcivil, and 0–19 selects aporellos. For example, a roll of 25 gives gcivil for every
    /// piece.
    /// </summary>
    public void GenerarArmaduraRandom()
    {
        int result = Random.Range(0, 100);
        tipusArmaduraEnemic tipusArmadura;

        if (result >= 40)
        {
            tipusArmadura = tipusArmaduraEnemic.brimo;
        }

        else if (result >= 20)
        {
            tipusArmadura = tipusArmaduraEnemic.gcivil;

        }

        else
            tipusArmadura = tipusArmaduraEnemic.aporellos;

        // nArmadura is a field that starts at 1 and is not reset here, so pieces are only spawned
        // on an instance's first call. If MaxArmaduraRandom is above 5, the extra steps fall to
        // the default case, which uses the helmet array again.
        while (nArmadura <= MaxArmaduraRandom)
        {
            switch (nArmadura)
            {
                case 1:
                    armaduraBorn = DecideArmourToBorn(casc, tipusArmadura);
                    SelectedSkinnedMesh = CapSpawnEnemy;
                    break;

                case 2:
                    armaduraBorn = DecideArmourToBorn(braçalet, tipusArmadura);
                    SelectedSkinnedMesh = BraçDretSpawnEnemy;
                    break;

                case 3:
                    armaduraBorn = DecideArmourToBorn(cama, tipusArmadura);
                    SelectedSkinnedMesh = CamaDretSpawnEnemy;
                    break;

                case 4:
                    armaduraBorn = DecideArmourToBorn(armaduraSuperior, tipusArmadura);
                    SelectedSkinnedMesh = CosSupSpawnEnemy;
                    break;

                case 5:
                    armaduraBorn = DecideArmourToBorn(armaduraInferior, tipusArmadura);
                    SelectedSkinnedMesh = CosInfSpawnEnemy;
                    break;

                default:
                    armaduraBorn = DecideArmourToBorn(casc, tipusArmadura);
                    SelectedSkinnedMesh = CapSpawnEnemy;
                    break;
            }

            // A null entry in a prefab array skips that slot.
            if (armaduraBorn != null)
            {
                GameObject armor = Instantiate(armaduraBorn, medEnemic.transform.position, medEnemic.transform.rotation, null);
                armadura = armor.GetComponent<AtributControllerArmadura>();
                armadura.armadura.catArmadura.Inicialitza();
                medEnemic.GetMedielerController().PickUpItemController().AssignarItem(armadura);
                medEnemic.GetMedielerController().PickUpItemController().AssignarArmadura(ref armadura);
                medEnemic.GetMedielerController().PickUpItemController().IluminarArmaduraNova(0);
                medEnemic.GetMedielerController().PickUpItemController().Recollir();
            }
            nArmadura++;
        }
    }
    /// <summary>
    /// Maps the family to a fixed index (aporellos 0, gcivil 1, brimo 2), so each prefab array
    /// needs at least three entries.
    /// </summary>
    GameObject DecideArmourToBorn(GameObject[] armaduresCat, tipusArmaduraEnemic tae)
    {
        GameObject result;

        switch (tae)
        {
            case tipusArmaduraEnemic.aporellos:
                result = armaduresCat[0];
                break;
            case tipusArmaduraEnemic.gcivil:
                result = armaduresCat[1];
                break;
            case tipusArmaduraEnemic.brimo:
                result = armaduresCat[2];
                break;
            default:
                result = armaduresCat[0];
                break;
        }

        return result;
    }
}
