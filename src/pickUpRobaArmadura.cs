/*
 * Tracks armour pieces inside the player's trigger volume and lets the player cycle through them
 * and take them. Trigger callbacks for layer 16 add armours to armaduraMedieler and remove them,
 * and its current entry is the highlighted one. AssignarArmadura binds each part to the
 * character's skinned mesh. In LateUpdate, the local player's Q or gamepad Y moves the current
 * armour to the character and takes it out of range, while the scroll wheel and D-pad change the
 * selection. RecollirRobaArmadura and AgafarArmaduraGenerada hand the current armour to the armour
 * controller, and only the first one charges Floodies for shop items.
 */
using Cinemachine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pickUpRobaArmadura : MonoBehaviour
{
    /// <summary>
    /// Armours in trigger range; Current() is the highlighted candidate.
    /// </summary>
    public MedielerList<Armadura> armaduraMedieler;

    private ShopClient shopCli;
    private EsserViuController mySelf;

    private void Awake()
    {
        InicialitzarPickUpArmour();
        shopCli = GetComponent<ShopClient>();
    }

    public void InicialitzarPickUpArmour()
    {
        armaduraMedieler = new MedielerList<Armadura>();

        mySelf = GetComponentInParent<EsserViuController>();
    }

    private void LateUpdate()
    {
        if (mySelf.tMonstre == TipusMonstre.myself)
        {
            CheckPickUp();
        }
    }
    /// <summary>
    /// Unhighlights the current armour, steps forward and highlights the new one unless it is
    /// EstaInventari. The new current armour is returned.
    /// </summary>
    public Armadura NextArmadura()
    {
        armaduraMedieler.Current().ActivarArmaduraSeleccionable(0);
        armaduraMedieler.MoveNext();           
        Armadura arm = armaduraMedieler.Current();
        if (!arm.EstaInventari)
        {
            arm.ActivarArmaduraSeleccionable(1);
        }
        return arm;
    }
    /// <summary>
    /// Backward step. Here the check that skips the highlight is EstaEquipada.
    /// </summary>
    public Armadura PreviousArmadura()
    {
        armaduraMedieler.Current().ActivarArmaduraSeleccionable(0);
        armaduraMedieler.MovePrevious();
        
        Armadura arm = armaduraMedieler.Current();
        if (!arm.EstaEquipada)
        {
            arm.ActivarArmaduraSeleccionable(1);
        }
        
        return arm;
    }

    /// <summary>
    /// Same latching as in the weapon pickup: keyPressed for Q or Y, axisPressed for the D-pad and
    /// seguent for the direction.
    /// </summary>
    bool keyPressed;
    bool axisPressed;
    bool changeArmour;
    int seguent;

    private void CheckPickUp()
    {
        if (!mySelf.GetRagdollController().IsDead)
        {
            // A press is acted on only while the latch is clear, and releasing Q or Y clears it.
            if (!keyPressed)
            {
                if (Input.GetKeyDown(KeyCode.Q) || Input.GetButtonDown("GamePad_Y"))
                {
                    keyPressed = true;
                    if (armaduraMedieler.Count > 0)
                    {
                        // The armour is moved to the character before AgafarObjecteTerra runs,
                        // then it leaves the in-range list. The next remaining armour, if there is
                        // one, gets the highlight.
                        armaduraMedieler.Current().transform.position = mySelf.transform.position;
                        mySelf.GetMedielerController().AgafarObjecteTerra();
                        armaduraMedieler.Remove(armaduraMedieler.Current());
                        armaduraMedieler.CalculaIndex();
                        if (armaduraMedieler.Count > 0)
                            armaduraMedieler.Current().ActivarArmaduraSeleccionable(1);
                    }
                }
            }
            else if (Input.GetKeyUp(KeyCode.Q) || Input.GetButtonUp("GamePad_Y"))
            {
                keyPressed = false;
            }

            if (armaduraMedieler.Count > 0)
            {
                // The scroll wheel moves the selection on every frame it reports motion. The D-pad
                // moves it once per push, until its axis reads exactly zero.
                if (Input.GetAxis("Mouse ScrollWheel") > 0f || (Input.GetAxis("GamePad_DPadX") > 0f && !axisPressed)) // forward
                {
                    axisPressed = true;
                    seguent = 1;
                    changeArmour = true;
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f || (Input.GetAxis("GamePad_DPadX") < 0f && !axisPressed)) // backwards
                {
                    axisPressed = true;
                    seguent = -1;
                    changeArmour = true;
                }

                if (Input.GetAxis("GamePad_DPadX") == 0f) axisPressed = false;

                if (changeArmour)
                {
                    changeArmour = false;
                    switch (seguent)
                    {
                        case -1:
                            PreviousArmadura();
                            break;
                        case 1:
                            NextArmadura();
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands the current armour to the armour controller unless it is already equipped, and the
    /// armour stays in range. A shop item is paid for here: FloodiesCost is subtracted, the item
    /// stops being for sale, it loses its highlight and the shop spawns a new random category.
    /// </summary>
    public void RecollirRobaArmadura()
    {
        if (armaduraMedieler.Count > 0 &&
            !armaduraMedieler.Current().EstaEquipada)
        {
            mySelf.armaduraController.RecollirArmaduraSeleccionada(armaduraMedieler.Current());

            if (armaduraMedieler.Current().categoriaObj.enVenta)
            {
                mySelf.GetMedielerController().SonsMedieler().ComprarArticle();
                mySelf.GetFloodies().RestaFloodies(armaduraMedieler.Current().categoriaObj.FloodiesCost);
                armaduraMedieler.Current().categoriaObj.enVenta = false;

                armaduraMedieler.Current().ActivarArmaduraSeleccionable(0);
                shopCli.shop.InstanciarCategoriaRandom();
            }
        }
        
    }
    /// <summary>
    /// Adds the armour, which is ignored if already listed, then steps the selection and highlights
    /// whatever is current.
    /// </summary>
    public void DetectarArmadura(Armadura armadura)
    {
        AssignarArmadura(armadura);
        armaduraMedieler.MoveNext();
        armaduraMedieler.Current().ActivarArmaduraSeleccionable(1);
    }

    /// <summary>
    /// Equips the current armour through the armour controller without charging for it, then
    /// removes it from range.
    /// </summary>
    public void AgafarArmaduraGenerada()
    {
        if (armaduraMedieler.Count > 0 &&
            !armaduraMedieler.Current().EstaEquipada)
        {
            armaduraMedieler.Current().transform.position = mySelf.transform.position;
            mySelf.armaduraController.RecollirArmaduraSeleccionada(armaduraMedieler.Current());
            armaduraMedieler.Remove(armaduraMedieler.Current());
            armaduraMedieler.CalculaIndex();
        }
    }
    /// <summary>
    /// Runs only for an armour not yet listed. Each part gets the character's skinned mesh for its
    /// tArmadura type, each Equipar piece is linked to this character through evc, and then the
    /// armour is added.
    /// </summary>
    public void AssignarArmadura(Armadura armadura)
    {
        if (!armaduraMedieler.Contains(armadura))
        {
            foreach (PartArmadura part in armadura.GetPartsArmadures())
            {
                SkinnedMeshRenderer personatgeArmadura = mySelf.GetPartSkinnedMeshArmadura(part.tArmadura).GetSkinnedMeshPart();
                foreach (Equipar equipar in part.GetPartsPerEquipar())
                {
                    part.SkinnedMeshEquipar(personatgeArmadura);
                    equipar.evc = this.mySelf;
                }
            }
            armaduraMedieler.Add(armadura);
        }
    }
    /// <summary>
    /// Runs only for a listed armour. It unlinks every Equipar piece from the character and removes
    /// the armour from the list.
    /// </summary>
    public void DesasignarArmadura(Armadura armadura)
    {
        if (armaduraMedieler.Contains(armadura))
        {
            foreach (PartArmadura part in armadura.GetPartsArmadures())
            {
                foreach (Equipar equipar in part.GetPartsPerEquipar())
                {
                    equipar.evc = null;
                }
                armaduraMedieler.Remove(armadura);
            }
        }
    }
    public void ApagarArmadures()
    {
        foreach(Armadura arm in armaduraMedieler)
        {
            arm.ActivarArmaduraSeleccionable(0);
        }
    }

    
    private void OnTriggerEnter(Collider col)
    {
        // Only colliders on layer 16 whose parent has an Armadura that is not equipped are taken.
        // All highlights are cleared, and the selection steps forward to highlight its current
        // entry.
        if (!mySelf.GetRagdollController().IsDead)
        {
            if (col.gameObject.layer == 16)
            {
                Armadura arm = col.gameObject.GetComponentInParent<Armadura>();
                if (arm != null && !arm.EstaEquipada)
                {
                    ApagarArmadures();
                    AssignarArmadura(arm);
                    armaduraMedieler.MoveNext();
                    armaduraMedieler.Current().ActivarArmaduraSeleccionable(1);
                }
            }
        }
    }
    void OnTriggerExit(Collider col)
    {

        if (!mySelf.GetRagdollController().IsDead)
        {
            if (col.gameObject.layer == 16)
            {
                // Clears the highlights, removes the leaving armour and highlights the next
                // current one. Any exception from these steps is discarded.
                try
                {
                    Armadura arm = col.gameObject.GetComponentInParent<Armadura>();
                        ApagarArmadures();
                        DesasignarArmadura(arm);
                        
                        
                        armaduraMedieler.MoveNext();
                        armaduraMedieler.Current().ActivarArmaduraSeleccionable(1);
                    
                }
                catch { }
            }
        }
    }
}
