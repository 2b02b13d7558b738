/*
 * Keeps a creature's armour inventory and the set of equipped pieces. Picked-up Armadura go into
 * one list per inventory position, and at most one piece per position is equipped at a time;
 * equipped pieces are tracked in armaduraEquipada and their parts in partArmaduraEquipada.
 * SeleccionarArmadura cycles through a position's list using a stored index, where -1 means
 * nothing is worn, and it unequips the old piece before equipping the next. Incoming hits go
 * through ImpacteArmadura, which lets the equipped pieces absorb damage and returns what is left.
 * The defence total is cached in defensaArmadura and recomputed after every equip, unequip or
 * drop.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmaduraController : MonoBehaviour
{
    public Transform dropArmadures;

    /// <summary>
    /// Keyed by part type. Dictionary.Add throws on a repeated key, so a type's part must be
    /// removed before another part of that type is equipped.
    /// </summary>
    private Dictionary<TipusArmadura, PartArmadura> partArmaduraEquipada = new Dictionary<TipusArmadura, PartArmadura>();
    private Armadura[] armadura;
    public EsserViuController evc;


    /// <summary>
    /// Inventory for each position. DeterminarPosicioArmadura hands back the list itself, so
    /// callers that add or remove entries change the inventory directly.
    /// </summary>
    private List<Armadura> ArmaduresCasc = new List<Armadura>();
    private List<Armadura> ArmaduresBraç = new List<Armadura>();
    private List<Armadura> ArmaduresTroncSup = new List<Armadura>();
    private List<Armadura> ArmaduresTroncInf = new List<Armadura>();
    private List<Armadura> ArmaduresCames = new List<Armadura>();

    /// <summary>
    /// Selected index for each position within its list; -1 means nothing from that position is
    /// worn.
    /// </summary>
    private int indexArmaduraCasc = -1;
    private int indexArmaduraBraç = -1;
    private int indexArmaduraTroncS = -1;
    private int indexArmaduraTroncI = -1;
    private int indexArmaduraCama = -1;


    /// <summary>
    /// Scratch index. DeterminarPosicioArmadura loads it from the position's stored index,
    /// SeleccionarArmadura moves it, and CopiarIndexActual writes it back, so it only means
    /// something between those calls for one position.
    /// </summary>
    private int indexGeneral = -1;

    /// <summary>
    /// Holds at most one equipped piece per position. The indexer throws when a position is empty,
    /// so callers check ContainsKey or rely on an earlier equip.
    /// </summary>
    private Dictionary<PosicioArmaduraInventari, Armadura> armaduraEquipada = new Dictionary<PosicioArmaduraInventari, Armadura>();

    private float defensaArmadura = 0;

    public bool isMedieler;
    public SoObjecte soArmadura;
    public AudioClip agafarArmadura;
    public AudioClip destruirArmadura;

    /// <summary>
    /// Only fetched when isMedieler is true; the UI methods below call it without a check.
    /// </summary>
    UIArmadura uiar;
    void Awake()
    {
        armadura = GetComponentsInChildren<Armadura>();
        if (isMedieler)
        {
            uiar = GetComponent<UIArmadura>();
        }
    }

    /// <summary>
    /// Passes the same outline value to every equipped piece; pieces that are only in the inventory
    /// are left as they are.
    /// </summary>
    public void IluminarTotesArmaduresInventari(int iluminar)
    {
        foreach (var aux in armaduraEquipada)
        {
            aux.Value.ActivarArmaduraSeleccionable(iluminar);
        }


    }

    public void IluminarArmaduresPosicio(int iluminar, PosicioArmaduraInventari pos)
    {
        foreach (var aux in armaduraEquipada)
        {
            if (aux.Key == pos)
            {
                aux.Value.ActivarArmaduraSeleccionable(iluminar);
            }
        }
    }

    /// <summary>
    /// Returns default(KeyValuePair), whose Value is null, when nothing is equipped at _pai;
    /// callers test Value for null rather than testing the key.
    /// </summary>
    public KeyValuePair<PosicioArmaduraInventari, Armadura> GetKeyValuePosicioArmadura(PosicioArmaduraInventari _pai)
    {
        KeyValuePair<PosicioArmaduraInventari, Armadura> result = new KeyValuePair<PosicioArmaduraInventari, Armadura>();
        if (armaduraEquipada.Count == 0)
        {
            return result;
        }

        else
        {
            foreach (var armadura in armaduraEquipada)
            {
                if (armadura.Key == _pai)
                {
                    return armadura;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same null-Value result when nothing is equipped or every equipped piece is
    /// destroyed.
    /// </summary>
    public KeyValuePair<PosicioArmaduraInventari, Armadura> GetAlgunaArmaduraViva()
    {
        KeyValuePair<PosicioArmaduraInventari, Armadura> result = new KeyValuePair<PosicioArmaduraInventari, Armadura>();
        if (armaduraEquipada.Count == 0)
        {
            return result;
        }
        else
        {
            foreach (var arm in armaduraEquipada)
            {
                if (!arm.Value.destruida)
                {
                    return arm;
                }
            }
        }
        return result;
    }

    public bool QuedaAlgunaArmaduraViva()
    {
        if (armaduraEquipada.Count == 0)
        {
            return false;
        }
        else
        {
            foreach (var arm in armaduraEquipada)
            {
                if (!arm.Value.destruida)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public PartArmadura GetPartArmadura(TipusArmadura tArmadura)
    {
        if (partArmaduraEquipada.ContainsKey(tArmadura))
        {
            return partArmaduraEquipada[tArmadura];
        }
        return null;
    }

    public bool ExisteixPartArmadura(TipusArmadura tArmadura)
    {
        if (partArmaduraEquipada.ContainsKey(tArmadura))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Treats the return of DanyarArmadura as the damage left over. With no live piece, the full
    /// damage passes through.
    /// </summary>
    private int ReduirDurabilitatAlgunaArmadura(int dany)
    {
        KeyValuePair<PosicioArmaduraInventari, Armadura> armaduraViva = GetAlgunaArmaduraViva();
        if (armaduraViva.Value != null)
        {
            return armaduraViva.Value.DanyarArmadura(dany);
        }

        return dany;
    }


    /// <summary>
    /// Damage goes first to the piece at the hit position if it is equipped and intact, otherwise
    /// to the first live piece. Any leftover above zero is sent to a live piece again by recursion,
    /// so damage keeps spreading over the set until it is used up or no live piece remains. The
    /// final leftover is returned and may be zero or negative.
    /// </summary>
    private int ReduirDurabilitatArmadura(int dany, KeyValuePair<PosicioArmaduraInventari, Armadura> a)
    {
        int danyActualitzat;
        if (!armaduraEquipada.ContainsKey(a.Key))
        {
            danyActualitzat = ReduirDurabilitatAlgunaArmadura(dany);
        }
        else
        {
            if (!armaduraEquipada[a.Key].destruida)
            {
                danyActualitzat = armaduraEquipada[a.Key].DanyarArmadura(dany);
            }
            else
            {
                danyActualitzat = ReduirDurabilitatAlgunaArmadura(dany);
            }
        }
        if (danyActualitzat > 0)
        {
            if (QuedaAlgunaArmaduraViva())
            {
                KeyValuePair<PosicioArmaduraInventari, Armadura> armaduraViva = GetAlgunaArmaduraViva();
                return ReduirDurabilitatArmadura(danyActualitzat, armaduraViva);
            }
        }

        return danyActualitzat;
    }

    /// <summary>
    /// Rounds the force up to whole damage, so 7.2 becomes 8. With no armour equipped, the 8 comes
    /// straight back. Otherwise the BoneController position of the hit rigidbody picks which piece
    /// takes the hit first, so while armour is on, the rigidbody must carry a BoneController.
    /// </summary>
    public float ImpacteArmadura(Rigidbody rb, float forçaImpacte)
    {
        int danyComparable = (int)System.Math.Ceiling(forçaImpacte);

        BoneController bc = rb.GetComponent<BoneController>();

        if (armaduraEquipada.Count == 0)
        {
            return danyComparable;
        }
        else
        {
            danyComparable = ReduirDurabilitatArmadura(danyComparable, GetKeyValuePosicioArmadura(bc.pai));
            // A hit that is fully absorbed is clamped to 0 and plays the destruction sound.
            if (danyComparable <= 0)
            {
                danyComparable = 0;
                SoDestruirArmadura();
            }
        }
        return danyComparable;

    }

    public void SoDestruirArmadura()
    {
        soArmadura.PlaySo(destruirArmadura);
    }
    public void SoAgafarArmadura()
    {
        soArmadura.PlaySo(agafarArmadura);
    }

    /// <summary>
    /// Picks the first live piece in dictionary order.
    /// </summary>
    private Armadura GetPrimeraArmaduraViva()
    {
        Armadura arResult = null;

        foreach (var item in armaduraEquipada.Values)
        {
            if (!item.destruida)
            {
                arResult = item;
                return arResult;
            }
        }
        return arResult;
    }

    /// <summary>
    /// Turns off the outline and the collider, calls Vestir on every Equipar part, and registers
    /// the piece and its parts. Both dictionaries use Add, so the position and the part types must
    /// be free; this is why SeleccionarArmadura unequips the position first.
    /// </summary>
    public void EquiparArmaduraSeleccionada(Armadura ar)
    {
        ar.ActivarArmaduraSeleccionable(0);
        foreach (var par in ar.GetPartsArmadures())
        {
            par.ActivarCollider(false);
            foreach (var part in par.GetPartsPerEquipar())
            {
                part.Vestir();
                part.estaEquipada = true;
                part.GuardarInventari(false);
                part.ReduirBlendMesh();
            }
            partArmaduraEquipada.Add(par.tArmadura, par);
        }
        armaduraEquipada.Add(ar.posArmaduraInventari, ar);
        armaduraEquipada[ar.posArmaduraInventari].EstaEquipada = true;

        CalculaDefensaArmadura();
    }

    /// <summary>
    /// Undoes EquiparArmaduraSeleccionada but keeps the piece in its inventory list. Its parts get
    /// GuardarInventari(true) rather than Despullar, and the defence total is recomputed. The
    /// position must hold an equipped piece, or the indexer throws.
    /// </summary>
    public void DesequiparArmaduraSeleccionada(PosicioArmaduraInventari pai)
    {
        armaduraEquipada[pai].ActivarArmaduraSeleccionable(0);
        foreach (var par in armaduraEquipada[pai].GetPartsArmadures())
        {
            foreach (var part in par.GetPartsPerEquipar())
            {
                part.estaEquipada = false;
                part.GuardarInventari(true);
                part.AugmentarBlendMesh();
            }
            partArmaduraEquipada.Remove(par.tArmadura);
        }
        armaduraEquipada[pai].EstaEquipada = false;
        armaduraEquipada.Remove(pai);


        CalculaDefensaArmadura();
    }

    /// <summary>
    /// Adds a picked-up piece to its position list, marks its parts unequipped with
    /// GuardarInventari(true), and parents it under this creature. If the position is empty,
    /// SeleccionarArmadura runs with -1: from a stored index of -1 it steps to -2, wraps to Count-1
    /// and so equips the piece just added.
    /// </summary>
    public void RecollirArmaduraSeleccionada(Armadura ar)
    {


        DeterminarPosicioArmadura(ar.posArmaduraInventari).Add(ar);
        ar.EstaInventari = true;
        foreach (var par in ar.GetPartsArmadures())
        {
            par.ActivarCollider(false);
            foreach (var part in par.GetPartsPerEquipar())
            {
                part.estaEquipada = false;
                part.GuardarInventari(true);
            }
        }
        if (!armaduraEquipada.ContainsKey(ar.posArmaduraInventari))
        {
            SeleccionarArmadura(ar.posArmaduraInventari, -1);
        }
        ar.RigidbodyArmadura(true);
        SoAgafarArmadura();
        ar.transform.SetParent(this.transform);
    }

    /// <summary>
    /// Linear search by armaduraId; returns false for an empty list.
    /// </summary>
    public bool ContainsArmaduraID(List<Armadura> ar, int idArmadura)
    {
        bool result = false;
        for (int i = 0; i < ar.Count; i++)
        {
            if (ar[i].armaduraId == idArmadura)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    public int QuantitatArmadures(PosicioArmaduraInventari pai)
    {
        return DeterminarPosicioArmadura(pai).Count;
    }
    /// <summary>
    /// The position must have an equipped piece. If that piece is not in the position's list, the
    /// method returns with nothing changed. Otherwise the piece leaves the inventory, its parts get
    /// Despullar with their colliders turned back on, the position index resets to -1, and the
    /// object is unparented and placed at dropArmadures.
    /// </summary>
    public void DropArmaduraSeleccionada(PosicioArmaduraInventari pai)
    {
        List<Armadura> ar = DeterminarPosicioArmadura(pai);
        Armadura armaduraRemoguda = armaduraEquipada[pai];
        Debug.Log(armaduraRemoguda.name);
        if (ar.Contains(armaduraRemoguda))
        {
            armaduraRemoguda.EstaInventari = false;
            armaduraRemoguda.EstaEquipada = false;
            ar.Remove(armaduraRemoguda);
        }
        else return;


        foreach (var par in armaduraRemoguda.GetPartsArmadures())
        {
            foreach (var part in par.GetPartsPerEquipar())
            {
                part.Despullar();
                part.estaEquipada = false;
                part.GuardarInventari(false);
                part.AugmentarBlendMesh();
            }
            par.ActivarCollider(true);
            partArmaduraEquipada.Remove(par.tArmadura);
        }

        armaduraEquipada.Remove(pai);
        CopiarIndexActual(-1, pai);
        CalculaDefensaArmadura();
        armaduraRemoguda.RigidbodyArmadura(false);
        armaduraRemoguda.transform.SetParent(null);
        armaduraRemoguda.transform.position = dropArmadures.position;
    }

    /// <summary>
    /// Moves one step through a position's list, with -1 acting as a "nothing worn" stop between
    /// the last and first entries. With 3 pieces: forward from 2 goes to -1 and leaves the slot
    /// empty, and forward from -1 equips index 0; backward from 0 goes to -1, and backward from -1
    /// reaches -2 and wraps to 2. An empty list returns right after the unequip.
    /// </summary>
    public void SeleccionarArmadura(PosicioArmaduraInventari pai, int seguent)
    {
        List<Armadura> arList = new List<Armadura>();

        if (armaduraEquipada.ContainsKey(pai))
        {
            DesequiparArmaduraSeleccionada(pai);
        }
        // Must run after the unequip and before indexGeneral is read, because this call loads
        // indexGeneral from the position's stored index.
        arList = DeterminarPosicioArmadura(pai);

        if (arList.Count == 0)
        {
            return;
        }

        if (seguent > 0)
        {
            indexGeneral++;
            if (indexGeneral > arList.Count - 1)
            {
                if (arList.Count > 0)
                {
                    indexGeneral = -1;
                }
                CopiarIndexActual(indexGeneral, pai);
                return;
            }
        }

        if (seguent < 0)
        {
            indexGeneral--;
            if (indexGeneral == -1)
            {
                CopiarIndexActual(indexGeneral, pai);
                return;
            }
            if (indexGeneral < -1)
            {
                indexGeneral = arList.Count - 1;
            }
        }
        EquiparArmaduraSeleccionada(arList[indexGeneral]);

        CopiarIndexActual(indexGeneral, pai);
    }

    public void EnsenyarAtributsArmaduraUI(AtMaterialItems atItem)
    {
        uiar.EnsenyarAtributsArmadura(atItem);
    }

    public void AmagarAtributsArmaduraUI()
    {
        uiar.AmagarAtributsArmadura();
    }

    public float DefensaArmaduraActual()
    {
        return defensaArmadura;
    }

    public float DefensaArmaduraRecalculant()
    {
        CalculaDefensaArmadura();
        return defensaArmadura;
    }

    /// <summary>
    /// Each equipped piece adds resistencia scaled by qualitat as a percentage, rounded to an int;
    /// for example, resistencia 40 with qualitat 80 adds 32. With nothing equipped the total is 0.
    /// </summary>
    private void CalculaDefensaArmadura()
    {
        defensaArmadura = 0;

        if (armaduraEquipada.Count > 0)
        {
            foreach (var arm in armaduraEquipada)
            {
                defensaArmadura += Mathf.RoundToInt(arm.Value.GetAtributsArmadura().resistencia * (arm.Value.GetAtributsArmadura().qualitat / 100f));

            }
            Debug.Log("Armadura Total: " + defensaArmadura);
        }
    }

    /// <summary>
    /// Unknown positions fall back to the helmet index, matching the fallback list in
    /// DeterminarPosicioArmadura.
    /// </summary>
    public void CopiarIndexActual(int index, PosicioArmaduraInventari pai)
    {
        switch (pai)
        {
            case PosicioArmaduraInventari.Cap:
                indexArmaduraCasc = index;
                break;
            case PosicioArmaduraInventari.Braç:
                indexArmaduraBraç = index;
                break;
            case PosicioArmaduraInventari.TroncSuperior:
                indexArmaduraTroncS = index;
                break;
            case PosicioArmaduraInventari.TroncInferior:
                indexArmaduraTroncI = index;
                break;
            case PosicioArmaduraInventari.Cama:
                indexArmaduraCama = index;
                break;
            default:
                indexArmaduraCasc = index;
                break;
        }
    }

    /// <summary>
    /// Side effect: loads indexGeneral from the position's stored index. The default case is the
    /// exception: it returns the helmet list and leaves indexGeneral unchanged.
    /// </summary>
    public List<Armadura> DeterminarPosicioArmadura(PosicioArmaduraInventari pai)
    {
        List<Armadura> armaduraList;
        switch (pai)
        {
            case PosicioArmaduraInventari.Cap:
                indexGeneral = indexArmaduraCasc;
                armaduraList = ArmaduresCasc;
                break;
            case PosicioArmaduraInventari.Braç:
                indexGeneral = indexArmaduraBraç;
                armaduraList = ArmaduresBraç;
                break;
            case PosicioArmaduraInventari.TroncSuperior:
                indexGeneral = indexArmaduraTroncS;
                armaduraList = ArmaduresTroncSup;
                break;
            case PosicioArmaduraInventari.TroncInferior:
                indexGeneral = indexArmaduraTroncI;
                armaduraList = ArmaduresTroncInf;
                break;
            case PosicioArmaduraInventari.Cama:
                indexGeneral = indexArmaduraCama;
                armaduraList = ArmaduresCames;
                break;
            default:
                armaduraList = ArmaduresCasc;
                break;
        }
        return armaduraList;
    }

    /// <summary>
    /// Loops until a non-empty slot other than except is found; if none exists it returns an empty
    /// list. Random.Range with int bounds excludes 6, giving 1–5.
    /// </summary>
    public List<Armadura> EscollirLlistaArmaduraRandom(PosicioArmaduraInventari except)
    {
        List<Armadura> armaduraList = new List<Armadura>();

        // If every stored piece is in the excluded slot, no other slot can be found. For example,
        // two helmets and nothing else with except Cap gives 2 == 2. This check keeps the loop
        // below from running forever. Note that QuantitatArmadures also overwrites indexGeneral.
        if (ArmaduresCasc.Count + ArmaduresBraç.Count + ArmaduresTroncSup.Count + ArmaduresTroncInf.Count + ArmaduresCames.Count == QuantitatArmadures(except))
        {
            return armaduraList;
        }

        bool trobada = false;
        do
        {
            int n = Random.Range(1, 6);
            switch (n)
            {
                case 1:
                    if (except != PosicioArmaduraInventari.Cap)
                    {
                        if (ArmaduresCasc.Count > 0)
                        {
                            armaduraList = ArmaduresCasc;
                            trobada = true;
                        }
                    }
                    break;
                case 2:
                    if (except != PosicioArmaduraInventari.Braç)
                    {
                        if (ArmaduresBraç.Count > 0)
                        {
                            armaduraList = ArmaduresBraç;
                            trobada = true;
                        }
                    }
                    break;
                case 3:
                    if (except != PosicioArmaduraInventari.TroncSuperior)
                    {
                        if (ArmaduresTroncSup.Count > 0)
                        {
                            armaduraList = ArmaduresTroncSup;
                            trobada = true;
                        }
                    }
                    break;
                case 4:
                    if (except != PosicioArmaduraInventari.TroncInferior)
                    {
                        if (ArmaduresTroncInf.Count > 0)
                        {
                            armaduraList = ArmaduresTroncInf;
                            trobada = true;
                        }
                    }
                    break;
                case 5:
                    if (except != PosicioArmaduraInventari.Cama)
                    {
                        if (ArmaduresCames.Count > 0)
                        {
                            armaduraList = ArmaduresCames;
                            trobada = true;
                        }
                    }
                    break;


                default:
                    if (except != PosicioArmaduraInventari.Cap)
                    {
                        if (ArmaduresCasc.Count > 0)
                        {
                            armaduraList = ArmaduresCasc;
                            trobada = true;
                        }
                    }
                    break;
            }
        } while (!trobada);

        // The list returned for a found slot is the inventory list itself, not a copy.
        return armaduraList;
    }

}
