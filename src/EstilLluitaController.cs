/*
 * Gives each fighting-style component a sequential id and fills a _TipusLluita record with the
 * style's name, id and combo limit. The style is taken from the inspector's estilLluita in Awake,
 * and CaracteristiquesCombat returns the record.
 */
using UnityEngine;

public class EstilLluitaController : MonoBehaviour
{
    private _TipusLluita tLluita;

    public EnumTipusEstilLluita estilLluita;

    /// <summary>
    /// Shared by all instances. Each Awake takes the current value and then increments it, so ids
    /// follow Awake order starting from 0.
    /// </summary>
    public static int idArma;

    void Awake()
    {
        tLluita.idArma = idArma;
        idArma++;

        DefinirEstilLluita(estilLluita);
    }

    public void DefinirEstilLluita(EnumTipusEstilLluita estilLluita = EnumTipusEstilLluita.Punys)
    {
        // Called with no argument, it applies Punys. Each style maps to a fixed idLluita from 1 to
        // 9, and a value outside the switch leaves tLluita's style fields as they were.
        switch (estilLluita)
        {
            case EnumTipusEstilLluita.Punys:
                tLluita.EstilLluita = "punys";
                tLluita.idLluita = 1;
                tLluita.maxCombo = 6;
                tLluita.maxCombo = 10;
                break;
            case EnumTipusEstilLluita.ArmaPesada:
                tLluita.EstilLluita = "destral";
                tLluita.idLluita = 2;
                tLluita.maxCombo = 7;
                tLluita.maxCombo = 3;
                break;
            case EnumTipusEstilLluita.EspasaEscut:
                tLluita.EstilLluita = "espasEscut";
                tLluita.idLluita = 3;
                tLluita.maxCombo = 6;
                tLluita.maxCombo = 15;
                break;
            case EnumTipusEstilLluita.Llança:
                tLluita.EstilLluita = "llança";
                tLluita.idLluita = 4;
                tLluita.maxCombo = 6;
                tLluita.maxCombo = 5;
                break;
            case EnumTipusEstilLluita.Mandoble:
                tLluita.EstilLluita = "mandoble";
                tLluita.idLluita = 5;
                tLluita.maxCombo = 7;
                break;
            case EnumTipusEstilLluita.Dagues:
                tLluita.EstilLluita = "dagues";
                tLluita.idLluita = 6;
                tLluita.maxCombo = 6;
                tLluita.maxCombo = 15;
                break;
            case EnumTipusEstilLluita.Magia:
                tLluita.EstilLluita = "magia";
                tLluita.idLluita = 7;
                tLluita.maxCombo = 1;
                break;
            case EnumTipusEstilLluita.Arc:
                tLluita.EstilLluita = "arc";
                tLluita.idLluita = 8;
                tLluita.maxCombo = 1;
                break;
            case EnumTipusEstilLluita.Ballesta:
                tLluita.EstilLluita = "ballesta";
                tLluita.idLluita = 9;
                tLluita.maxCombo = 1;
                break;
        }
    }

    public _TipusLluita CaracteristiquesCombat()
    {
        return tLluita;
    }
}
