/*
 * Marks a clothing part with the armour locations it can cover. Awake reads its Equipar,
 * ChangeColorArmadura and BoxCollider.
 */
using UnityEngine;

[RequireComponent(typeof(Equipar))]
public class PartVestimenta : MonoBehaviour
{
    public TipusArmadura[] ubicacionsPossibles;
    private ChangeColorArmadura cca;
    /// <summary>
    /// Static, so every Awake increments one shared count, and GetVestimentaID returns that shared
    /// count rather than a value per part.
    /// </summary>
    private static int vestimentaId;

    private Equipar partPerEquipar;
    public BoxCollider bCol;

    
    private void Awake()
    {
        vestimentaId++;        
        partPerEquipar = GetComponent<Equipar>();

        cca = GetComponent<ChangeColorArmadura>();

        bCol = gameObject.GetComponent<BoxCollider>();

    }

    public bool ContePartEspecifica(TipusArmadura partEsp)
    {
        for(int i = 0; i < ubicacionsPossibles.Length; i++)
        {
            // Locations are matched by comparing their enum names as strings.
            if(ubicacionsPossibles[i].ToString() == partEsp.ToString())
            {
                return true;
            }
        }
        return false;
    }

    public Equipar GetPartPerEquipar()
    {
        return partPerEquipar;
    }

    public int GetVestimentaID()
    {
        return vestimentaId;
    }

}
