using System;
using UnityEngine;

/// <summary>
/// A fighter's armour inventory. While it is open the fighter stands still, up and down move
/// between the armour slots (in PosicioArmaduraInventari order, wrapping round) and left and right
/// put on the previous or next piece kept for the selected slot, whose worn piece is outlined.
/// </summary>
public class InventariController : MonoBehaviour
{
    public bool UsantInventari;

    PosicioArmaduraInventari posicio = PosicioArmaduraInventari.Cap;
    EsserViuController evc;

    void Awake()
    {
        evc = GetComponentInParent<EsserViuController>();
    }

    public void ObrirInventari()
    {
        UsantInventari = true;
        evc.GetComponent<Animator>().SetBool("ObrirInventari", true);
        evc.armaduraController.IluminarArmaduresPosicio(1, posicio);
    }

    public void TancarInventari()
    {
        UsantInventari = false;
        evc.GetMedielerController().StopObrirInventari();
        evc.armaduraController.IluminarTotesArmaduresInventari(0);
    }

    public void NavegarInventariAmunt()
    {
        CanviarPosicio(-1);
    }

    public void NavegarInventariAvall()
    {
        CanviarPosicio(1);
    }

    /// <summary>
    /// direccio 1 puts on the next piece of the slot, -1 the previous one; past either end the
    /// slot is left bare.
    /// </summary>
    public void NavegarInventariMateixaPosicioArmadura(int direccio)
    {
        evc.armaduraController.SeleccionarArmadura(posicio, direccio);
        evc.armaduraController.IluminarArmaduresPosicio(1, posicio);
    }

    void CanviarPosicio(int pas)
    {
        int posicions = Enum.GetValues(typeof(PosicioArmaduraInventari)).Length;
        evc.armaduraController.IluminarArmaduresPosicio(0, posicio);
        posicio = (PosicioArmaduraInventari)(((int)posicio + pas + posicions) % posicions);
        evc.armaduraController.IluminarArmaduresPosicio(1, posicio);
    }
}
