/*
 * Tracks the garment worn at each generic location in a dictionary keyed by ubicacioGenerica,
 * starting from the Vestimenta children found in Awake. Equipping first strips and removes any
 * garment already at that location, then dresses the new garment's parts, records it and parents
 * it under this object. Unequipping strips the parts, unparents the garment and recalculates
 * termic, the sum of textil over the worn garments. ObtenirVestimentesUbicacio collects into
 * engantxaParts each worn part that covers a given location.
 */
using System.Collections.Generic;
using UnityEngine;

public class VestimentaController : MonoBehaviour
{

    private Vestimenta[] vestimenta;
    private Dictionary<TipusArmadura, Vestimenta> vestimentaEquipada = new Dictionary<TipusArmadura, Vestimenta>();


    private List<PartVestimenta> engantxaParts = new List<PartVestimenta>();


    private EsserViuController evc;

    private float termic = 0f;

    void Awake()
    {
        vestimenta = GetComponentsInChildren<Vestimenta>();
        foreach(Vestimenta v in vestimenta)
        {
            // Dictionary.Add throws if two child garments share the same ubicacioGenerica.
            vestimentaEquipada.Add(v.ubicacioGenerica, v);
        }

        evc = GetComponentInParent<EsserViuController>();
    }

    /// <summary>
    /// Returns null when nothing is worn at that location.
    /// </summary>
    public Vestimenta GetPartVestimenta(TipusArmadura tVestimenta)
    {
        if(vestimentaEquipada.ContainsKey(tVestimenta))
        {
            return vestimentaEquipada[tVestimenta];
        }
        return null;

    }

    public List<PartVestimenta> GetPartsTalladesUbicacio()
    {
        return engantxaParts;
    }

    public bool ExisteixPartVestimenta(TipusArmadura tVestimenta)
    {
        if (vestimentaEquipada.ContainsKey(tVestimenta))
        {
            return true;
        }
        return false;
    }

    public void EquiparVestimentaSeleccionada(Vestimenta ve)
    {
        //Si ja tenim la peça, primer desequipar i després afegir la nova vestimenta.
        Debug.Log("Armadura de la part de cos: " + ve.ubicacioGenerica.ToString() + ", existeix? " + vestimentaEquipada.ContainsKey(ve.ubicacioGenerica));        
        // Removing the old entry first keeps one garment per location; without it, the Add below
        // would throw an ArgumentException.
        if(vestimentaEquipada.ContainsKey(ve.ubicacioGenerica))
        {
            foreach (PartVestimenta pv in vestimentaEquipada[ve.ubicacioGenerica].GetPartsPerVestir())
            {
                pv.GetPartPerEquipar().Despullar();
                pv.GetPartPerEquipar().estaEquipada = false;
            }
            vestimentaEquipada.Remove(ve.ubicacioGenerica);
        }

        foreach(PartVestimenta pv in ve.GetPartsPerVestir())
        {
            pv.GetPartPerEquipar().Vestir();
            pv.GetPartPerEquipar().estaEquipada = true;
        }

        // If ve was already the garment at this location, it was stripped above and is now dressed
        // again.
        vestimentaEquipada.Add(ve.ubicacioGenerica, ve);

        ve.transform.SetParent(this.transform);
    }

    public void DesequiparVestimentaSeleccionada(Vestimenta ve)
    {
        foreach (PartVestimenta pv in ve.GetPartsPerVestir())
        {
            pv.GetPartPerEquipar().Despullar();
            pv.GetPartPerEquipar().estaEquipada = false;
        }
        // The entry is removed by location alone, without checking that it holds ve.
        vestimentaEquipada.Remove(ve.ubicacioGenerica);
        ve.transform.SetParent(null);

        // Only unequipping recalculates termic. After equipping, TermicActual keeps the last total
        // until TermicVestimentaRecalculant is called.
        CalculaTermicVestimenta();
        
    }

    public float TermicActual()
    {
        return termic;
    }

    public float TermicVestimentaRecalculant()
    {
        CalculaTermicVestimenta();
        return termic;
    }

    private void CalculaTermicVestimenta()
    {
        // For example, two worn garments with textil 1.5 and 2 give a termic of 3.5; with none
        // worn, termic is 0.
        termic = 0;
        if (vestimentaEquipada.Count > 0)
        {
            foreach (KeyValuePair<TipusArmadura, Vestimenta> kv in vestimentaEquipada)
            {
                termic += kv.Value.GetAtributsVestimenta().textil;
            }
            Debug.Log("Termic Total: " + termic);
        }
    }

    /// <summary>
    /// Obté una llista de parts de vestimenta en l'ubicació que li passem per paràmetre (sempre que hi sigui).
    /// </summary>
    /// <param name="armaduraCos"></param>
    public void ObtenirVestimentesUbicacio(TipusArmadura armaduraCos)
    {
        // Cleared on every call, so the list holds only the latest location's parts;
        // GetPartsTalladesUbicacio returns this same list.
        engantxaParts.Clear();
        foreach (KeyValuePair<TipusArmadura, Vestimenta> kv in vestimentaEquipada)
        {
            // Each garment refills its own vestTrobat, and the matches are read from it right
            // after this query.
            kv.Value.DetectaVestimentaUbicacio(armaduraCos);

            List<PartVestimenta> lpttmp = new List<PartVestimenta>();
            foreach (PartVestimenta pvTmp in kv.Value.GetVestimentaTrobat())
            {
                Debug.Log("Afegint la part de la vestimenta retornada...: " + pvTmp.name);
                lpttmp.Add(pvTmp);
            }
            if (lpttmp.Count > 0)
            {
                foreach (PartVestimenta pvmp in lpttmp)
                {
                    engantxaParts.Add(pvmp);
                    Debug.Log("Afegint la part: " + pvmp.name + " a les vestimentes a tallar...");
                }
            }
        }
    }
}
