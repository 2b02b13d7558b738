/*
 * Lets the player-controlled character collect, cycle, equip, drop and throw weapons inside its
 * trigger volume. Trigger callbacks add and remove weapons in range in the Armes list, whose
 * Current() entry is the highlighted candidate. FixedUpdate polls E, the scroll wheel and the
 * gamepad D-pad to start a pickup, drop what is held or move that selection. Recollir then moves
 * the candidate into the right-hand slot and its secondary into the left, charges Floodies for
 * shop items and takes it out of range. The two slot fields are replaced through ref helpers that
 * attach weapons to, or release them from, the hand rigidbodies.
 */
using Cinemachine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PickUpWeapons : MonoBehaviour
{
    /// <summary>
    /// Weapons currently within trigger range; the one at Current() is the highlighted candidate.
    /// Secondary weapons are never added on their own; they are reached through their primary's
    /// armaSecundaria.
    /// </summary>
    private MedielerList<EquiparArma> Armes;
    
    /// <summary>
    /// Right-hand slot, holding the main weapon or null when empty. Recollir, TirarArmes and
    /// LlençarObjecte all branch on it or reset it.
    /// </summary>
    [SerializeField] protected EquiparArma armaEquipadaDreta;
    /// <summary>
    /// Left-hand slot, filled only with the armaSecundaria of the right-hand weapon.
    /// </summary>
    [SerializeField] protected EquiparArma armaEquipadaEsquerra;
    /// <summary>
    /// Last weapon attached to the right hand by EquiparArmaMa. TirarArmes uses it to place the
    /// dropped weapon after the slot field has been nulled.
    /// </summary>
    [SerializeField] protected EquiparArma armaActual;


    private EsserViuController mySelf;
    private ShopClient shopCli;
    
    public Transform AimTarget;

    public Rigidbody weaponHandRight;
    public Rigidbody weaponHandLeft;

    

    /// <summary>
    /// Latch for the E key, so one press triggers a single pickup or drop. It is cleared when E or
    /// GamePad_Y is released.
    /// </summary>
    bool keyPressed;
    bool releaseWeapons;
    bool changeWeapon;

    public bool isMedieler;

    /// <summary>
    /// Direction of the pending selection change: 1 moves forward and -1 moves backward. It is
    /// consumed once changeWeapon is set.
    /// </summary>
    int seguent;
    /// <summary>
    /// Latch for the D-pad axis. Holding the pad steps the selection only once, until the axis
    /// reads exactly zero again.
    /// </summary>
    bool axisPressed;

    public SoObjecte soArma;
    public AudioClip agafarArma;
    public AudioClip destruirArma;
    /// <summary>
    /// Layers whose colliders count as weapons for the trigger callbacks.
    /// </summary>
    public LayerMask capaArma;

    private int IndexArma;
    private void Awake()
    {
        // The list and slots are created here, before any trigger callback can touch Armes.
        InicialitzarPickUpWeapons();

        shopCli = GetComponent<ShopClient>();
    }
    public void InicialitzarPickUpWeapons()
    {
        Armes = new MedielerList<EquiparArma>();
        armaEquipadaDreta = new EquiparArma();
        armaEquipadaEsquerra = new EquiparArma();
        mySelf = GetComponentInParent<EsserViuController>();
    }

    private void FixedUpdate()
    {
        // Only the player-controlled character reads input. Other characters still track weapons
        // in range through the trigger callbacks.
        if (mySelf.tMonstre == TipusMonstre.myself)
        {           
            CheckPickUp();
        }
    }
    public EquiparArma MaArmaDominant()
    {
        return armaEquipadaDreta;
    }
    public void SoDestruirArma()
    {
        soArma.PlaySo(destruirArma);
    }
    public void SoAgafarArma()
    {
        soArma.PlaySo(agafarArma);
    }
    private void CheckPickUp()
    {
        if (!mySelf.GetRagdollController().IsDead)
        {

            if (Input.GetKeyDown(KeyCode.E))
            {
                if (!keyPressed)
                {
                    Debug.Log("armaEquipadaDreta " + armaEquipadaDreta + " && Armes.Count " + Armes.Count);
                    // An empty right hand with something in range starts a pickup, but the weapon
                    // is moved into the hand later by Recollir, not here. When a weapon is already
                    // held, E drops it instead.
                    if (armaEquipadaDreta == null && Armes.Count > 0)
                    {
                        mySelf.GetMedielerController().RecollirArma(true);
                        SoAgafarArma();
                        keyPressed = true;
                    }
                    else if (armaEquipadaDreta != null && !keyPressed)
                    {
                        TirarArmes();
                    
                    keyPressed = true;
                    }
                }
            }
            else if (Input.GetKeyUp(KeyCode.E) || Input.GetButtonUp("GamePad_Y"))
            {
                // Releasing either E or the gamepad Y button clears the latch.
                keyPressed = false;
            }

            if (Armes.Count > 0)
            {
                // The scroll wheel steps on every frame it reports movement, while the D-pad is
                // gated by axisPressed. Example: holding the D-pad right at 1 for several frames
                // sets seguent to 1 only once, and it steps again only after the axis reads 0.
                if (Input.GetAxis("Mouse ScrollWheel") > 0f || (Input.GetAxis("GamePad_DPadX") > 0f && !axisPressed)) // forward
                {
                    axisPressed = true;
                    seguent = 1;
                    changeWeapon = true;
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f || (Input.GetAxis("GamePad_DPadX") < 0f && !axisPressed)) // backwards
                {
                    axisPressed = true;
                    seguent = -1;
                    changeWeapon = true;
                }

                if (Input.GetAxis("GamePad_DPadX") == 0f) axisPressed = false;
            }

            // The flag is cleared before dispatch, so each change is applied once. A seguent value
            // other than 1 or -1 does nothing.
            if (changeWeapon)
            {
                changeWeapon = false;
                switch (seguent)
                {
                    case -1:
                        ArmaAnterior();
                        break;
                    case 1:
                        ArmaSeguent();
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Drops whatever is held. The right-hand weapon and its secondary become highlightable again,
    /// the left slot is emptied before the right one, and the character goes back to fists with no
    /// fighting style. It needs a right-hand weapon, since armaEquipadaDreta is dereferenced first.
    /// </summary>
    public void TirarArmes()
    {
        armaEquipadaDreta.ActivarArmaSeleccionable(1);
        if (armaEquipadaDreta.armaSecundaria != null)
        {   
            armaEquipadaDreta.armaSecundaria.ActivarArmaSeleccionable(1);
            Debug.Log("Tirar arma esquerra");
            TirarArmaMa(ref armaEquipadaEsquerra);
        }

        Debug.Log("Tirar arma dreta");
        TirarArmaMa(ref armaEquipadaDreta);

        
        // armaActual still refers to the dropped right-hand weapon here, because TirarArmaMa only
        // nulled the slot field.
        armaActual.transform.position = mySelf.dropArma.position;
        mySelf.GetMedielerController().DefinirEstilLluitaMedieler(null);
        mySelf.GetMedielerController().ActivarPunysArmes(true);

        // Clears every in-range highlight, so no candidate is shown after the drop.
        ApagarArmes();

    }
    /// <summary>
    /// Moves the selection one step forward. The old current weapon and its secondary lose their
    /// highlight, the list advances, and the new current weapon and its secondary gain it. It does
    /// nothing when the list is empty.
    /// </summary>
    void ArmaSeguent()
    {
        if(Armes.Count > 0)
        {
            Armes.Current().ActivarArmaSeleccionable(0);
            if(Armes.Current().armaSecundaria != null)
            {
                Armes.Current().armaSecundaria.ActivarArmaSeleccionable(0);
            }
            Armes.MoveNext();
            Armes.Current().ActivarArmaSeleccionable(1);
            if (Armes.Current().armaSecundaria != null)
            {
                Armes.Current().armaSecundaria.ActivarArmaSeleccionable(1);
            }
        }
    }
    /// <summary>
    /// Mirror of ArmaSeguent that moves one step back. Unlike ArmaSeguent, it calls CalculaIndex
    /// after the move.
    /// </summary>
    void ArmaAnterior()
    {
        if(Armes.Count > 0)
        {
            Armes.Current().ActivarArmaSeleccionable(0);
            if (Armes.Current().armaSecundaria != null)
            {
                Armes.Current().armaSecundaria.ActivarArmaSeleccionable(0);
            }
            Armes.MovePrevious();
            Armes.Current().ActivarArmaSeleccionable(1);
            if (Armes.Current().armaSecundaria != null)
            {
                Armes.Current().armaSecundaria.ActivarArmaSeleccionable(1);
            }
            Armes.CalculaIndex();
        }
        
    }

   
    
    /// <summary>
    /// Completes a pickup of the current candidate. RecollirArma(false) runs first, even when the
    /// character is dead or nothing is in range. There are three cases: an empty right hand takes
    /// the candidate; a held weapon with a different idArma is swapped for it; a held weapon with
    /// the same idArma is dropped and the selection moves on. Only the empty-hand case charges
    /// Floodies for an item marked enVenta.
    /// </summary>
    public void Recollir()
    {
        mySelf.GetMedielerController().RecollirArma(false);
        if (!mySelf.GetRagdollController().IsDead && Armes.Count > 0)
        {
            // SI NO TENS ARMA A LA MA DRETA, L'AGAFA
            if (armaEquipadaDreta == null)
            {
                Armes.Current().ActivarArmaSeleccionable(0);
                // The candidate is equipped before it is removed from Armes, because EquiparArmaMa
                // and the following lines read Armes.Current().
                EquiparArmaMa(ref armaEquipadaDreta, Armes.Current());
                armaEquipadaDreta.ActivarArma(false);

                if (Armes.Current().armaSecundaria != null)
                {
                    Armes.Current().armaSecundaria.ActivarArmaSeleccionable(0);
                    EquiparArmaMa(ref armaEquipadaEsquerra, Armes.Current().armaSecundaria);
                    armaEquipadaEsquerra.ActivarArma(false);
                }

                mySelf.GetMedielerController().DefinirEstilLluitaMedieler(Armes.Current());
                mySelf.GetMedielerController().ActivarPunysArmes(false);
                // Hits from this weapon are credited to this character both as wielder and as
                // thrower.
                Armes.Current().getRecursHit().AssignarGuerrer(mySelf);
                Armes.Current().getRecursHit().AssignarLlençador(mySelf);
                // Shop items are paid for on pickup. The purchase sound plays, FloodiesCost is
                // subtracted, the item stops being for sale so it cannot be charged twice, and the
                // shop spawns a new random category.
                if (Armes.Current().categoriaObj.enVenta)
                {                   
                    mySelf.GetMedielerController().SonsMedieler().ComprarArticle();
                    mySelf.GetFloodies().RestaFloodies(Armes.Current().categoriaObj.FloodiesCost);
                    Armes.Current().categoriaObj.enVenta = false;
                    shopCli.shop.InstanciarCategoriaRandom();
                }

                // Once held, the weapon leaves the in-range list so it can no longer be selected.
                // The index is recalculated after the removal.
                Armes.Remove(Armes.Current());
                Armes.CalculaIndex();
            }      
            //  SINO I L'ARMA QUE AGAFO ES DIFERENT QUE LA QUE TINC
            else if (armaEquipadaDreta.GetEstilLluitaArma().CaracteristiquesCombat().idArma != Armes.Current().GetEstilLluitaArma().CaracteristiquesCombat().idArma)
            {
                // This branch is reached when the weapons differ by the idArma of their combat
                // characteristics rather than by reference, so two separate copies of one weapon
                // type count as the same. The outgoing weapon becomes highlightable and, two lines
                // down, stops crediting hits to this character.
                armaEquipadaDreta.ActivarArmaSeleccionable(1);
                if (armaEquipadaDreta.armaSecundaria != null)
                {
                    armaEquipadaDreta.armaSecundaria.ActivarArmaSeleccionable(1);
                }
                armaEquipadaDreta.getRecursHit().AssignarGuerrer(null);
                armaEquipadaDreta.getRecursHit().AssignarLlençador(null);

                if (armaEquipadaDreta.armaSecundaria != null)
                {
                    TirarArmaMa(ref armaEquipadaEsquerra);
                }

                // Called with a null weapon, EquiparArmaMa releases the held weapon and puts
                // Armes.Current() into the right-hand slot. From here on, armaEquipadaDreta is the
                // candidate.
                EquiparArmaMa(ref armaEquipadaDreta, null);


                // This checks the candidate's secondary, because the slot already holds the
                // candidate.
                if (armaEquipadaDreta.armaSecundaria != null)
                {
                    armaEquipadaDreta.armaSecundaria.ActivarArmaSeleccionable(0);
                    EquiparArmaMa(ref armaEquipadaEsquerra, Armes.Current().armaSecundaria);
                }

                armaEquipadaDreta.ActivarArmaSeleccionable(0);
                EquiparArmaMa(ref armaEquipadaDreta, Armes.Current());

                mySelf.GetMedielerController().DefinirEstilLluitaMedieler(Armes.Current());
                mySelf.GetMedielerController().ActivarPunysArmes(false);
                Armes.Remove(Armes.Current());
                Armes.CalculaIndex();
            }
            // SINO I L'ARMA QUE AGAFO ES LA MATEIXA QUE LA QUE TINC
            else
            {
                // The held weapon has the same type as the candidate. Both hands are emptied,
                // fists come back and the selection steps forward, while the candidate stays in
                // Armes.
                armaEquipadaDreta.ActivarArmaSeleccionable(1);
                armaEquipadaDreta.getRecursHit().AssignarGuerrer(null);
                armaEquipadaDreta.getRecursHit().AssignarLlençador(null);
                if (armaEquipadaDreta.armaSecundaria != null)
                {
                    armaEquipadaDreta.armaSecundaria.ActivarArmaSeleccionable(1);
                    TirarArmaMa(ref armaEquipadaEsquerra);
                }
                TirarArmaMa(ref armaEquipadaDreta);


                mySelf.GetMedielerController().DefinirEstilLluitaMedieler(null);
                mySelf.GetMedielerController().ActivarPunysArmes(true);
                ArmaSeguent();
            }
        }
    }
    /// <summary>
    /// Applies the highlight value resalta to the current candidate and its secondary. The
    /// exception is a candidate identical to the right-hand weapon, which is always unhighlighted.
    /// For a medieler character, the candidate's attributes are also shown in the armour UI.
    /// </summary>
    public void ResaltaArma(int resalta)
    {
        if (Armes.Count > 0)
        {
            if (IndexArma != -1)
            {
            if (armaEquipadaDreta == Armes.Current())
            {
                Armes.Current().ActivarArmaSeleccionable(0);
                if (Armes.Current().armaSecundaria != null)
                {
                    Armes.Current().armaSecundaria.ActivarArmaSeleccionable(0);
                }
            }
            else
            {
                Armes.Current().ActivarArmaSeleccionable(resalta);
                if (Armes.Current().armaSecundaria != null)
                {
                    Armes.Current().armaSecundaria.ActivarArmaSeleccionable(resalta);
                }
            }
                                

            }
            if (isMedieler)
            {
                mySelf.armaduraController.EnsenyarAtributsArmaduraUI(Armes.Current().getRecursHit().GetAtributsArma());
            }
        }
    }
    /// <summary>
    /// Releases the weapon in the given slot from its hand, reinitialises it and then nulls the
    /// caller's field through ref. The slot must hold a weapon.
    /// </summary>
    public void TirarArmaMa(ref EquiparArma PosicioArma)
    {
        PosicioArma.EquipantArma(null);
        PosicioArma.InitializeWeapon();
        PosicioArma = null;
    }
    /// <summary>
    /// Puts a weapon into the slot passed by ref and attaches it to the right or left hand
    /// rigidbody according to posicioMaDreta; only right-handed weapons update armaActual. When
    /// arma is null, the slot's current weapon is released and replaced by Armes.Current(), or the
    /// slot is simply emptied when nothing is in range.
    /// </summary>
    public void EquiparArmaMa(ref EquiparArma PosicioArma, EquiparArma arma)
    {
        if (arma != null)
        {
            PosicioArma = arma;
            // Only throwable weapons have LlençarArma, and they get AimTarget as their aim.
            if (PosicioArma.LlençarArma != null)
            {
                PosicioArma.LlençarArma.aimTarget = AimTarget;
            }
            if (PosicioArma.posicioMaDreta == true)
            {
                PosicioArma.EquipantArma(weaponHandRight);
                armaActual = arma;
            }
            else
            {
                PosicioArma.EquipantArma(weaponHandLeft);
            }
            PosicioArma.InitializeWeapon();
        }
        else
        {
            if (Armes.Count > 0)
            {
                PosicioArma.EquipantArma(null);
                PosicioArma.InitializeWeapon();
                PosicioArma = Armes.Current();
                PosicioArma.LlençarArma.aimTarget = AimTarget;
                if (PosicioArma.posicioMaDreta == true)
                {
                    PosicioArma.EquipantArma(weaponHandRight);
                    armaActual = Armes.Current();
                }
                else
                {
                    PosicioArma.EquipantArma(weaponHandLeft);
                }
            }
            else
            {
                PosicioArma.EquipantArma(null);
                PosicioArma.InitializeWeapon();
                PosicioArma = null;
            }

            
        }
    }
    
    
    /// <summary>
    /// The weapon is released from the hand before it is thrown, with the character's final força
    /// value as the throw strength. The slot is nulled last because DesasignarArma still needs the
    /// reference.
    /// </summary>
    public void LlençarObjecte()
    {
        armaEquipadaDreta.EquipantArma(null);
        
        armaEquipadaDreta.LlençarArma.Llençar(
            mySelf.AtributController().ObtenirHabilitats(
                TipusGrupSkill.Fisica,
                TipusAtributsEsserViu.força)
                .ValorFinal);
        
        ApagarArmes();
        DesasignarArma(armaEquipadaDreta);
        if (Armes.Count > 0)
        {
            // After all highlights were cleared, ArmaSeguent highlights a remaining candidate.
            ArmaSeguent();
        }
        armaEquipadaDreta = null;
    }

    public EquiparArma ArmaEquipadaActualment()
    {
        return armaEquipadaDreta;
    }
    public EquiparArma ArmaSecundariaEquipadaActualment()
    {
        return armaEquipadaEsquerra;
    }
    /// <summary>
    /// Expects a weapon in the right hand and reports whether that weapon carries a secondary.
    /// </summary>
    public bool ExisteixArmaSecundaria()
    {        
        if(armaEquipadaDreta.armaSecundaria != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds a weapon to the in-range list only once. A duplicate is ignored, and the index is
    /// recalculated only after an actual add.
    /// </summary>
    public void AssignarArma(EquiparArma arma)
    {
        if (!Armes.Contains(arma))
        {
            Armes.Add(arma);
            Armes.CalculaIndex();
        }
    }

    /// <summary>
    /// Advances the selection without changing any highlight, unlike ArmaSeguent.
    /// </summary>
    public void EscullArmaSeguent()
    {
        Armes.MoveNext();
        Armes.CalculaIndex();
    }
    public void ApagarArmes()
    {
        foreach(EquiparArma e in Armes)
        {
            e.ActivarArmaSeleccionable(0);
            if (e.armaSecundaria != null)
            {
                e.armaSecundaria.ActivarArmaSeleccionable(0);
            }
        }
    }
    /// <summary>
    /// Removes a weapon from range if it is listed; otherwise nothing changes.
    /// </summary>
    public void DesasignarArma(EquiparArma arma)
    {
        if (Armes.Contains(arma))
        {
            
            Armes.Remove(arma);
            Armes.CalculaIndex();
            
        }
    }
    private void OnTriggerEnter(Collider col)
    {

        // Bitmask test that requires the collider's layer to be set in capaArma. Example: an
        // object on layer 9 gives 1 << 9 = 512, so it passes only if capaArma contains bit 512.
        if (!((capaArma.value & (1 << (col.gameObject.layer))) > 0)) return;
        
        if (!mySelf.GetRagdollController().IsDead)
        {
            EquiparArma arm = col.gameObject.GetComponentInParent<EquiparArma>();
            // Weapons that are already equipped, already in range, or secondaries are ignored.
            if (!arm.EstaEquipada() && !Armes.Contains(arm) && !arm.esSecudnaria)
            {
                AssignarArma(arm);
                // The first weapon to enter range is highlighted at once, together with its
                // secondary, after MoveNext has run and Current() is read. Later arrivals are
                // added without changing the highlight.
                if (Armes.Count == 1)
                {
                    ApagarArmes();
                    Armes.MoveNext();
                    Armes.Current().ActivarArmaSeleccionable(1);
                    if (Armes.Current().armaSecundaria != null)
                    {
                        Armes.Current().armaSecundaria.ActivarArmaSeleccionable(1);

                    }

                }
                // This shows the entering weapon's attributes, which may not be those of the
                // highlighted candidate.
                if (isMedieler)
                {
                    mySelf.armaduraController.EnsenyarAtributsArmaduraUI(arm.getRecursHit().GetAtributsArma());
                }



            }

        }
    }
    void OnTriggerExit(Collider col)
    {
        // Same layer filter as in OnTriggerEnter.
        if (!((capaArma.value & (1 << (col.gameObject.layer))) > 0)) return;

        if(!mySelf.GetRagdollController().IsDead)
        {
                
            try
            {
                // If the weapon leaving range is the selected one, the selection moves on before
                // it is removed, and the leaving weapon loses its highlight. Any exception here is
                // discarded.
                if (Armes.Count > 0 && Armes.Current() == col.gameObject.GetComponentInParent<EquiparArma>())
                {

                    Armes.MoveNext();
                    Armes.Current().ActivarArmaSeleccionable(1);
                    if (Armes.Current().armaSecundaria != null)
                    {
                        Armes.Current().armaSecundaria.ActivarArmaSeleccionable(1);
                    }
                    EquiparArma sortint = col.gameObject.GetComponentInParent<EquiparArma>();
                    sortint.ActivarArmaSeleccionable(0);
                    if (sortint.armaSecundaria != null)
                    {
                        sortint.armaSecundaria.ActivarArmaSeleccionable(0);
                    }
                }
                // The weapon leaves the in-range list whether or not it was selected, and the
                // armour attribute panel is hidden.
                DesasignarArma(col.gameObject.GetComponentInParent<EquiparArma>());
                mySelf.armaduraController.AmagarAtributsArmaduraUI();
            }
            catch
            {
            }
            
        }
    }
}
