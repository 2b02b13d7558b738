/*
 * Tracks the weapons and armour within trigger reach in a wrapping list whose cursor marks the
 * selected, lit item, and fills the right and left weapon slots. Trigger enter lists items that
 * are not equipped, and trigger exit removes them and steps the cursor on. Recollir equips the
 * selected weapon or acquires the selected armour by type; a for-sale item is paid for in Floodies
 * and the shop spawns a new random category. DropItem, TirarArmes and LlençarObjecte empty the
 * slots, with ApagarItems unlighting the list along the way. All of it relies on the list, slots
 * and owner set up in InicialitzarPickUpWeapons.
 */
using System.Linq;
using UnityEngine;

public class PickUpItemsController : MonoBehaviour
{
    /// <summary>
    /// Items in reach with a wrapping cursor; Awake replaces any serialized contents with a new
    /// empty list.
    /// </summary>
    [SerializeField] MedielerList<AtributController> Item;
    /// <summary>
    /// Right-hand slot, whose weapon sets the fighting style; null means empty hands and brings the
    /// fists back. It starts as a fresh EquiparArma, not null.
    /// </summary>
    protected EquiparArma armaEquipadaDreta;
    /// <summary>
    /// Left-hand slot, filled from a main weapon's armaSecundaria when that weapon is picked up.
    /// </summary>
    protected EquiparArma armaEquipadaEsquerra;
    /// <summary>
    /// Last weapon attached to the right hand, set inside EquiparArmaMa.
    /// </summary>
    protected EquiparArma armaActual;


    private EquiparArma thrownWeapon;
    EsserViuController mySelf;
    ShopClient shopCli;
    /// <summary>
    /// Handed to each equipped weapon's LlençarArma as its aim and throw-start points.
    /// </summary>
    public Transform AimTarget;
    public Transform StartThrow;
    /// <summary>
    /// Attachment bodies; EquiparArmaMa picks one by the weapon's posicioMaDreta flag, not by the
    /// slot it fills.
    /// </summary>
    public Rigidbody weaponHandRight;
    public Rigidbody weaponHandLeft;

    /// <summary>
    /// When set, weapons entering reach show their stats on the armour UI.
    /// </summary>
    public bool isMedieler;

    public SoObjecte soArma;
    public AudioClip agafarArma;
    public AudioClip destruirArma;

    /// <summary>
    /// Only colliders on layers in this mask reach the trigger handlers.
    /// </summary>
    public LayerMask capaAItems;

    void Awake()
    {
        InicialitzarPickUpWeapons();
        shopCli = GetComponent<ShopClient>();
    }
    public void InicialitzarPickUpWeapons()
    {
        Item = new MedielerList<AtributController>();
        armaEquipadaDreta = new EquiparArma();
        armaEquipadaEsquerra = new EquiparArma();
        armaActual = new EquiparArma();
        mySelf = GetComponentInParent<EsserViuController>();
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

    /// <summary>
    /// Needs a right-hand weapon; the left slot is emptied only when that weapon has an
    /// armaSecundaria. Each emptied weapon is lit and its slot set to null, then the style is
    /// cleared, fists are enabled and every listed item is unlit.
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

        mySelf.GetMedielerController().DefinirEstilLluitaMedieler(null);
        mySelf.GetMedielerController().ActivarPunysArmes(true);

        ApagarItems();
    }

    /// <summary>
    /// Unlights the item under the cursor, including a weapon's armaSecundaria; an empty list does
    /// nothing.
    /// </summary>
    public void DeseleccionarItem()
    {
        if (Item.Count > 0)
        {
            switch (Item.Current().GetTipusObjecte())
            {
                case TipusObjecte.Arma:
                    AtributControllerArma armaActual = (AtributControllerArma)Item.Current();
                    armaActual.equipar.ActivarArmaSeleccionable(0);

                    if (armaActual.equipar.armaSecundaria != null)
                    {
                        armaActual.equipar.armaSecundaria.ActivarArmaSeleccionable(0);
                    }
                    break;

                case TipusObjecte.Armadura:
                    AtributControllerArmadura armaduraActual = (AtributControllerArmadura)Item.Current();

                    armaduraActual.armadura.ActivarArmaduraSeleccionable(0);
                    break;
            }
        }
    }

    /// <summary>
    /// Steps the cursor, then lights the new current item; an armour with EstaInventari set stays
    /// unlit.
    /// </summary>
    public void SeleccionarItem(bool next)
    {
        if (Item.Count > 0)
        {
            if (next)
            {
                Item.MoveNext();
            }
            else
            {
                Item.MovePrevious();
            }

            switch (Item.Current().GetTipusObjecte())
            {
                case TipusObjecte.Arma:
                    AtributControllerArma armaActual = (AtributControllerArma)Item.Current();
                    armaActual.equipar.ActivarArmaSeleccionable(1);

                    if (armaActual.equipar.armaSecundaria != null)
                    {
                        armaActual.equipar.armaSecundaria.ActivarArmaSeleccionable(1);
                    }
                    break;

                case TipusObjecte.Armadura:
                    AtributControllerArmadura armaduraActual = (AtributControllerArmadura)Item.Current();

                    if (!armaduraActual.armadura.EstaInventari)
                    {
                        armaduraActual.armadura.ActivarArmaduraSeleccionable(1);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Unlighting must come before the step, since DeseleccionarItem acts on the item under the
    /// cursor before it moves.
    /// </summary>
    public void ItemSeguent()
    {
        DeseleccionarItem();
        SeleccionarItem(true);
    }

    public void ItemAnterior()
    {
        DeseleccionarItem();
        SeleccionarItem(false);
    }

    /// <summary>
    /// Returns true only for the Arma and Armadura cases and only while the owner is alive;
    /// Cristall and Objecte do nothing.
    /// </summary>
    public bool DropItem(TipusObjecte tObj)
    {
        bool itemTirat = false;

        if (!mySelf.GetRagdollController().IsDead)
        {
            switch (tObj)
            {
                case TipusObjecte.Arma:
                    if (armaEquipadaDreta.armaSecundaria != null)
                    {
                        armaEquipadaDreta.armaSecundaria.ActivarArmaSeleccionable(1);
                        // With a null weapon, EquiparArmaMa puts the weapon under the cursor into
                        // the hand if there is one not for sale. Otherwise the hand is emptied.
                        EquiparArmaMa(ref armaEquipadaEsquerra, null);
                    }

                    // Needs a right-hand weapon; its RecursHit loses its fighter before the slot
                    // is refilled from the cursor or emptied, and the fists return only if the
                    // slot ends null.
                    armaEquipadaDreta.ActivarArmaSeleccionable(1);
                    armaEquipadaDreta.getRecursHit().AssignarGuerrer(null);

                    EquiparArmaMa(ref armaEquipadaDreta, null);
                    if (armaEquipadaDreta == null)
                    {
                        mySelf.GetMedielerController().ActivarPunysArmes(true);
                    }

                    Item.CalculaIndex();
                    itemTirat = true;
                    break;

                case TipusObjecte.Armadura:
                    // Takes the item under the cursor, which must be an AtributControllerArmadura
                    // or the cast throws, and acquires it much as RecollirArmadura does.
                    AtributControllerArmadura armaduraActual = (AtributControllerArmadura)Item.Current();

                    armaduraActual.armadura.transform.position = mySelf.transform.position;

                    //Adquirit i primera vegada
                    if (!armaduraActual.armadura.EstaEquipada)
                    {
                        mySelf.armaduraController.RecollirArmaduraSeleccionada(armaduraActual.armadura);

                        if (armaduraActual.armadura.categoriaObj.enVenta)
                        {
                            mySelf.GetMedielerController().SonsMedieler().ComprarArticle();
                            mySelf.GetFloodies().RestaFloodies(armaduraActual.armadura.categoriaObj.FloodiesCost);
                            armaduraActual.armadura.categoriaObj.enVenta = false;
                            armaduraActual.armadura.ActivarArmaduraSeleccionable(0);
                            shopCli.shop.InstanciarCategoriaRandom();
                        }
                    }

                    Item.Remove(armaduraActual);
                    Item.CalculaIndex();

                    // Only an armour that becomes current is relit; the ApagarItems call after the
                    // switch then unlights every listed item, this one included.
                    if (Item.Count > 0 && Item.Current() is AtributControllerArmadura)
                    {
                        armaduraActual = (AtributControllerArmadura)Item.Current();
                        armaduraActual.armadura.ActivarArmaduraSeleccionable(1);
                    }
                    itemTirat = true;
                    break;
                case TipusObjecte.Cristall:
                    break;
                case TipusObjecte.Objecte:
                    break;
            }

            ApagarItems();
        }

        return itemTirat;
    }

    /// <summary>
    /// Needs an AtributControllerArma under the cursor. An empty right slot takes it directly;
    /// otherwise it is swapped in only if its idArma differs from the held one. Example: holding
    /// idArma 2 and facing idArma 2 returns false with nothing changed; facing idArma 5 drops the
    /// held weapon and equips the new one.
    /// </summary>
    public bool RecollirArma()
    {
        AtributControllerArma armaActual = (AtributControllerArma)Item.Current();

        if (armaEquipadaDreta == null)
        {
            armaActual.equipar.ActivarArmaSeleccionable(0);
            // EquiparArmaMa fills whichever slot is passed but attaches the weapon to the hand
            // chosen by posicioMaDreta.
            EquiparArmaMa(ref armaEquipadaDreta, armaActual.equipar);

            armaEquipadaDreta.ActivarArma(false);

            if (armaActual.equipar.armaSecundaria != null)
            {
                armaActual.equipar.armaSecundaria.ActivarArmaSeleccionable(0);
                EquiparArmaMa(ref armaEquipadaEsquerra, armaActual.equipar.armaSecundaria);
                armaEquipadaEsquerra.ActivarArma(false);
            }

            mySelf.GetMedielerController().DefinirEstilLluitaMedieler(armaActual.equipar);
            mySelf.GetMedielerController().ActivarPunysArmes(false);
            
            // Binds the owner as fighter and thrower of the RecursHit; DropItem clears the fighter
            // again.
            armaActual.equipar.getRecursHit().AssignarGuerrer(mySelf);
            armaActual.equipar.getRecursHit().AssignarLlençador(mySelf);

            // A for-sale item is paid for on pick-up: the purchase sound plays, FloodiesCost is
            // subtracted, the flag is cleared so it is charged once, and the shop spawns a
            // replacement random category.
            if(armaActual.equipar.categoriaObj.enVenta)
            {
                mySelf.GetMedielerController().SonsMedieler().ComprarArticle();
                mySelf.GetFloodies().RestaFloodies(armaActual.equipar.categoriaObj.FloodiesCost);
                armaActual.equipar.categoriaObj.enVenta = false;
                shopCli.shop.InstanciarCategoriaRandom();
            }

            // The equipped weapon leaves the reach list; CalculaIndex wraps the cursor if it now
            // points past the end.
            Item.Remove(armaActual);
            Item.CalculaIndex();

            return true;
        }
        else if (armaEquipadaDreta.GetEstilLluitaArma().CaracteristiquesCombat().idArma != armaActual.equipar.GetEstilLluitaArma().CaracteristiquesCombat().idArma)
        {
            // When the cursor weapon is not for sale, DropItem may already have moved it into the
            // slots; the calls below assign the slots explicitly either way.
            DropItem(TipusObjecte.Arma);

            if (armaActual.equipar.armaSecundaria != null)
            {
                armaActual.equipar.armaSecundaria.ActivarArmaSeleccionable(0);
                EquiparArmaMa(ref armaEquipadaEsquerra, armaActual.equipar.armaSecundaria);
            }

            armaActual.equipar.ActivarArmaSeleccionable(0);
            EquiparArmaMa(ref armaEquipadaDreta, armaActual.equipar);

            mySelf.GetMedielerController().DefinirEstilLluitaMedieler(armaActual.equipar);
            mySelf.GetMedielerController().ActivarPunysArmes(false);

            if (armaActual.equipar.categoriaObj.enVenta)
            {
                mySelf.GetMedielerController().SonsMedieler().ComprarArticle();
                mySelf.GetFloodies().RestaFloodies(armaActual.equipar.categoriaObj.FloodiesCost);
                armaActual.equipar.categoriaObj.enVenta = false;
                shopCli.shop.InstanciarCategoriaRandom();
            }

            Item.Remove(armaActual);
            Item.CalculaIndex();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Needs an AtributControllerArmadura under the cursor and always returns true. The armour is
    /// moved to the owner's position; if not yet equipped, the armour controller takes it and a
    /// for-sale one is paid for. It then leaves the list, and the item now current is lit if it is
    /// armour.
    /// </summary>
    public bool RecollirArmadura()
    {
        AtributControllerArmadura armaduraActual = (AtributControllerArmadura)Item.Current();

        armaduraActual.armadura.transform.position = mySelf.transform.position;

        //Adquirit i primera vegada
        if (!armaduraActual.armadura.EstaEquipada)
        {
            mySelf.armaduraController.RecollirArmaduraSeleccionada(armaduraActual.armadura);

            if (armaduraActual.armadura.categoriaObj.enVenta)
            {
                mySelf.GetMedielerController().SonsMedieler().ComprarArticle();
                mySelf.GetFloodies().RestaFloodies(armaduraActual.armadura.categoriaObj.FloodiesCost);
                armaduraActual.armadura.categoriaObj.enVenta = false;
                armaduraActual.armadura.ActivarArmaduraSeleccionable(0);
                shopCli.shop.InstanciarCategoriaRandom();
            }
        }
        armaduraActual.armadura.ActivarArmaduraSeleccionable(0);

        Item.Remove(armaduraActual);
        Item.CalculaIndex();

        if (Item.Count > 0 && Item.Current() is AtributControllerArmadura)
        {
            armaduraActual = (AtributControllerArmadura)Item.Current();
            armaduraActual.armadura.ActivarArmaduraSeleccionable(1);
        }

        return true;
    }

    /// <summary>
    /// RecollirItem(false) on the medieler controller runs on every call, even when the owner is
    /// dead or nothing is in reach.
    /// </summary>
    public bool Recollir()
    {
        bool itemRecollit = false;

        mySelf.GetMedielerController().RecollirItem(false);

        if (!mySelf.GetRagdollController().IsDead)
        {
            if (Item.Count > 0)
            {
                ApagarItems();

                // Only weapons and armour can be picked up; any other type returns false.
                switch (Item.Current().GetTipusObjecte())
                {
                    case TipusObjecte.Arma:
                        itemRecollit = RecollirArma();
                        break;
                    case TipusObjecte.Armadura:
                        itemRecollit = RecollirArmadura();
                        break;
                }
            }
        }

        return itemRecollit;
    }

    /// <summary>
    /// Detaches the weapon, reinitialises it and nulls the caller's slot through ref, so any member
    /// access through that slot throws until it is refilled.
    /// </summary>
    public void TirarArmaMa(ref EquiparArma PosicioArma)
    {
        PosicioArma.EquipantArma(null);
        PosicioArma.InitializeWeapon();
        PosicioArma = null;
    }

    /// <summary>
    /// With a weapon, it goes into the slot, gets the aim and throw-start targets if it has a
    /// LlençarArma, attaches to a hand by posicioMaDreta, becomes armaActual when right-handed, and
    /// is then initialised.
    /// </summary>
    public void EquiparArmaMa(ref EquiparArma PosicioArma, EquiparArma arma)
    {
        if (arma != null)
        {
            PosicioArma = arma;
            if (PosicioArma.LlençarArma != null)
            {
                PosicioArma.LlençarArma.aimTarget = AimTarget;
                PosicioArma.LlençarArma.startThrow = StartThrow;
            }

            if (PosicioArma.posicioMaDreta)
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
            // With a null weapon, the weapon under the cursor takes the slot unless it is for sale,
            // or the slot becomes null when no such weapon is in reach.
            if (Item.Count > 0 && Item.Current() is AtributControllerArma armaCursor && !armaCursor.equipar.categoriaObj.enVenta)
            {
                PosicioArma.EquipantArma(null);
                PosicioArma.InitializeWeapon();

                PosicioArma = ((AtributControllerArma)Item.Current()).equipar;
                if (PosicioArma.LlençarArma != null)
                {
                    PosicioArma.LlençarArma.aimTarget = AimTarget;
                }

                if (PosicioArma.posicioMaDreta)
                {
                    PosicioArma.EquipantArma(weaponHandRight);
                    armaActual = ((AtributControllerArma)Item.Current()).equipar;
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
    /// Needs a right-hand weapon with a LlençarArma; it is thrown with the ValorFinal of the
    /// owner's Fisica força skill, the slot is nulled, and when items remain in reach the cursor
    /// steps on and lights the next one.
    /// </summary>
    public void LlençarObjecte()
    {
        armaEquipadaDreta.LlençarArma.Llençar(mySelf.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força).ValorFinal);
        armaEquipadaDreta = null;
        ApagarItems();

        if (Item.Count > 0)
        {
            ItemSeguent();
        }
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
    /// Reads the right-hand weapon's armaSecundaria, not the left slot; the right slot must not be
    /// null.
    /// </summary>
    public bool ExisteixArmaSecundaria()
    {
        if (armaEquipadaDreta.armaSecundaria != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds an item only once; CalculaIndex puts the cursor on 0 when it is the first item (index
    /// -1 becomes Count - 1 = 0) and leaves it alone otherwise.
    /// </summary>
    public void AssignarItem(AtributController item)
    {
        if (!Item.Contains(item))
        {
            Item.Add(item);
            Item.CalculaIndex();
        }
    }

    /// <summary>
    /// MoveNext throws on an empty list.
    /// </summary>
    public void EscullItemSeguent()
    {
        Item.MoveNext();
        Item.CalculaIndex();
    }
    
    /// <summary>
    /// The cast throws InvalidCastException when a weapon is current.
    /// </summary>
    public AtributControllerArmadura ArmaduraActualSeleccionada()
    {
        return (AtributControllerArmadura)Item.Current();
    }

    /// <summary>
    /// Unlights every listed item, including each weapon's armaSecundaria, without moving the
    /// cursor.
    /// </summary>
    public void ApagarItems()
    {
        foreach (AtributController item in Item)
        {
            switch (item.GetTipusObjecte())
            {
                case TipusObjecte.Arma:
                    ((AtributControllerArma)item).equipar.ActivarArmaSeleccionable(0);
                    if (((AtributControllerArma)item).equipar.armaSecundaria != null)
                    {
                        ((AtributControllerArma)item).equipar.armaSecundaria.ActivarArmaSeleccionable(0);
                    }
                    break;
                case TipusObjecte.Armadura:
                    ((AtributControllerArmadura)item).armadura.ActivarArmaduraSeleccionable(0);
                    break;
            }
        }
    }
    /// <summary>
    /// Removal wraps the cursor when it pointed at the last entry: [A, B, C] at 2, remove C, index
    /// 2 passes the end and becomes 0.
    /// </summary>
    public void DesasignarItem(AtributController item)
    {
        if (Item.Contains(item))
        {
            Item.Remove(item);
            Item.CalculaIndex();
        }
    }

    /// <summary>
    /// The mask test checks the collider's layer bit: layer 8 is bit 256, kept when capaAItems has
    /// that bit set.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        //Check layer in LayerMask
        if (!((capaAItems.value & (1 << col.gameObject.layer)) > 0))
        {
            return;
        }

        if (!mySelf.GetRagdollController().IsDead)
        {
            // Looks on the collider's object and its parents, so a child collider of an item still
            // finds it.
            AtributController piezaEquipamiento = col.gameObject.GetComponentInParent<AtributController>();

            if (!Item.Contains(piezaEquipamiento))
            {
                switch (piezaEquipamiento.GetTipusObjecte())
                {
                    case TipusObjecte.Arma:
                        AtributControllerArma armaEnAgafar = (AtributControllerArma)piezaEquipamiento;
                        armaEnAgafar.equipar.ActivarArmaSeleccionable(0);

                        // Weapons already equipped or flagged esSecudnaria are not listed; a
                        // secondary is handled through its main weapon.
                        if (!armaEnAgafar.equipar.EstaEquipada() && !armaEnAgafar.equipar.esSecudnaria)
                        {
                            // Only the first weapon into an empty list is lit: after AssignarItem
                            // the cursor is 0, so Current is that weapon. Later weapons are listed
                            // unlit.
                            if (Item.Count == 0)
                            {
                                AssignarItem(armaEnAgafar);
                                ApagarItems();
                                armaEnAgafar = (AtributControllerArma)Item.Current();
                                armaEnAgafar.equipar.ActivarArmaSeleccionable(1);

                                if (armaEnAgafar.equipar.armaSecundaria != null)
                                {
                                    armaEnAgafar.equipar.armaSecundaria.ActivarArmaSeleccionable(1);
                                }
                            }
                            else if (!Item.Contains(armaEnAgafar))
                            {
                                AssignarItem(armaEnAgafar);
                            }
                            if (isMedieler)
                                mySelf.armaduraController.EnsenyarAtributsArmaduraUI(armaEnAgafar.equipar.getRecursHit().GetAtributsArma());
                        }
                        break;
                    case TipusObjecte.Armadura:
                        AtributControllerArmadura armaduraEnAgafar = (AtributControllerArmadura)piezaEquipamiento;

                        // Equipped armour is ignored. An armour entering an empty list is tied to
                        // the owner's meshes, lit, and acquired at once when
                        // equiparArmaduraDefault is set.
                        if (!armaduraEnAgafar.armadura.EstaEquipada)
                        {
                            if (Item.Count == 0)
                            {
                                AssignarItem(armaduraEnAgafar);
                                AssignarArmadura(ref armaduraEnAgafar);

                                IluminarArmaduraNova(1);

                                if (armaduraEnAgafar.armadura.equiparArmaduraDefault)
                                {
                                    RecollirArmadura();
                                    DeseleccionarItem();
                                }
                            }
                            else
                            {
                                if (!Item.Contains(armaduraEnAgafar))
                                {
                                    // The armour was just appended, so the cursor loop below ends
                                    // within Count steps.
                                    AssignarItem(armaduraEnAgafar);
                                    AssignarArmadura(ref armaduraEnAgafar);
                                    // The cursor steps on until it lands on the new armour.
                                    while (Item.MoveNext() != armaduraEnAgafar) { }
                                }

                                // Armour flagged equiparArmaduraDefault is acquired as soon as it
                                // is in reach, through the cursor just moved onto it.
                                if (armaduraEnAgafar.armadura.equiparArmaduraDefault)
                                {
                                    RecollirArmadura();
                                }
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// For each armour part, fetches the owner's skinned mesh for that part's tArmadura, calls the
    /// part's SkinnedMeshEquipar with it once per piece, and sets each piece's evc to the owner.
    /// </summary>
    public void AssignarArmadura(ref AtributControllerArmadura armadura)
    {
        foreach (PartArmadura armaduraPart in armadura.armadura.GetPartsArmadures())
        {
            SkinnedMeshRenderer skinnedMeshArmadura = mySelf.GetPartSkinnedMeshArmadura(armaduraPart.tArmadura).GetSkinnedMeshPart();

            foreach (Equipar clotheEquipar in armaduraPart.GetPartsPerEquipar())
            {
                armaduraPart.SkinnedMeshEquipar(skinnedMeshArmadura);
                clotheEquipar.evc = mySelf;
            }
        }
    }
    /// <summary>
    /// Only listed armour is touched. Each piece's evc is cleared; Remove sits inside the part
    /// loop, so after the first pass it finds nothing. The cursor index is not rewrapped here, so
    /// it can point one past the end until the next MoveNext.
    /// </summary>
    public void DesasignarArmadura(AtributControllerArmadura armadura)
    {
        if (Item.Contains(armadura))
        {
            foreach (PartArmadura armaduraPart in armadura.armadura.GetPartsArmadures())
            {
                foreach (Equipar clotheEquipar in armaduraPart.GetPartsPerEquipar())
                {
                    clotheEquipar.evc = null;
                }

                Item.Remove(armadura);
            }
        }
    }
    public void IluminarArmaduraNova(int ilumina)
    {
        // Only the listed armour is lit or unlit; weapons in the list are skipped.
        foreach (AtributControllerArmadura item in Item.OfType<AtributControllerArmadura>())
        {
            // 1 lights and 0 unlights, matching SeleccionarItem and ApagarItems.
            item.armadura.ActivarArmaduraSeleccionable(ilumina);
        }
    }

    /// <summary>
    /// Only the item under the cursor is unlit and stepped past; any item that leaves is then
    /// removed and the armour stats UI hidden.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        //Check layer in LayerMask
        if (!((capaAItems.value & (1 << col.gameObject.layer)) > 0))
        {
            return;
        }

        if (!mySelf.GetRagdollController().IsDead)
        {
            try
            {
                AtributController piezaEquipamiento = col.gameObject.GetComponentInParent<AtributController>();

                // On an empty list Current throws here, and the empty catch skips the removal and
                // the UI hide.
                if (Item.Current() == piezaEquipamiento)
                {
                    switch (Item.Current().GetTipusObjecte())
                    {
                        case TipusObjecte.Arma:
                            AtributControllerArma armaEnAgafar = (AtributControllerArma)Item.Current();
                            armaEnAgafar.equipar.ActivarArmaSeleccionable(0);

                            if (armaEnAgafar.equipar.armaSecundaria != null)
                            {
                                armaEnAgafar.equipar.armaSecundaria.ActivarArmaSeleccionable(0);
                            }
                            // The cursor steps before removal, so it can skip an entry: [A, B, C]
                            // at 0, A leaves, the index becomes 1, then A is removed and index 1
                            // is C.
                            Item.MoveNext();
                            break;

                        case TipusObjecte.Armadura:
                            AtributControllerArmadura armaduraEnAgafar = (AtributControllerArmadura)Item.Current();
                            IluminarArmaduraNova(0);
                            DesasignarArmadura(armaduraEnAgafar);
                            // The armour is already out of the list; the last one leaves it empty.
                            if (Item.Count > 0)
                            {
                                Item.MoveNext();
                                armaduraEnAgafar = Item.Current() as AtributControllerArmadura;
                            }
                            break;
                    }
                }

                // Runs for every item that leaves, current or not; an armour already removed by
                // DesasignarArmadura is not found, so nothing happens.
                DesasignarItem(piezaEquipamiento);
                mySelf.armaduraController.AmagarAtributsArmaduraUI();
            }
            catch { }
        }
    }
}
