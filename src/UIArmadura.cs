/*
 * Shows an armor item's stats in a panel. Awake hides the AtributsArmadura panel,
 * EnsenyarAtributsArmadura reveals it when hidden and writes five AtMaterialItems values into the
 * Text fields, and AmagarAtributsArmadura hides it again. The texts are filled even when no panel
 * is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArmadura : MonoBehaviour
{
    public GameObject AtributsArmadura;
    public Text txtDany;
    public Text txtDurabilitat;
    public Text txtResistencia;
    public Text txtPes;
    public Text txtQualitat;

    void Awake()
    {
        AmagarAtributsArmadura();
    }

    public void EnsenyarAtributsArmadura(AtMaterialItems atributItem)
    {
        if (AtributsArmadura != null)
        {
            if (!AtributsArmadura.activeSelf)
            {
                AtributsArmadura.SetActive(true);
            }
        }

        txtDany.text = atributItem.força.ToString();
        txtDurabilitat.text = atributItem.durabilitat.ToString();
        txtResistencia.text = atributItem.resistencia.ToString();
        txtPes.text = atributItem.pes.ToString();
        txtQualitat.text = atributItem.qualitat.ToString();
    }

    public void AmagarAtributsArmadura()
    {
        if (AtributsArmadura != null)
        {
            AtributsArmadura.SetActive(false);
        }
    }

}
