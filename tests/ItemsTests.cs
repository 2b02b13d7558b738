/*
 * Builds a player with Arena and drives it through Driver triggers, key presses and animation
 * events. The tests check how weapons are highlighted, picked up, bought from a shop, swapped,
 * dropped and thrown, on both the current reach collider and the legacy sphere reach. Other tests
 * roll item stats for a category and check the ranges, derived values and level caps the rolls
 * must respect. Outlines reads the _ActivarOutline flag of two weapons as a pair.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Weapons (pick up, cycle, buy, drop, throw) and item stats by category.</summary>
public class ItemsTests : SceneTest
{
    /// <summary>The level caps of the classes, Pobre 20 … Reial 99.</summary>
    static readonly Dictionary<TipusCategoriaObjecte, int> Sostres = new Dictionary<TipusCategoriaObjecte, int>
    {
        { TipusCategoriaObjecte.Pobre, 20 }, { TipusCategoriaObjecte.Obrer, 40 }, { TipusCategoriaObjecte.Militar, 60 },
        { TipusCategoriaObjecte.Noble, 80 }, { TipusCategoriaObjecte.Reial, 99 }
    };

    static Collider Col(Component c) => c.GetComponent<Collider>();
    static Collider Reach(EsserViuController f, string name = "Abast") => f.transform.Find(name).GetComponent<Collider>();
    static Material Mat(EquiparArma a) => a.GetComponent<MeshRenderer>().sharedMaterial;
    static (int, int) Outlines(EquiparArma a, EquiparArma b) => (Mat(a).GetInt("_ActivarOutline"), Mat(b).GetInt("_ActivarOutline"));
    /// <summary>
    /// Buying an article clears enVenta, so this leaves out bought weapons and finds the shop's
    /// restock.
    /// </summary>
    static EquiparArma[] ForSale() => Object.FindObjectsOfType<EquiparArma>().Where(a => a.categoriaObj.enVenta).ToArray();
    static float Floodies(EsserViuController f) => f.GetFloodies().GetCurrentFloodies();

    static void Scroll(float y)
    {
        // A negative y moves the highlight to the next weapon in reach and a positive y moves it
        // back, as the outline pairs show.
        Driver.Press("<Mouse>/scroll", new Vector2(0f, y));
        Driver.Release("<Mouse>/scroll");
    }

    /// <summary>
    /// Enters reach of the shop, its article and an axe, buys the highlighted spear through the
    /// pick-up event, then throws it with shift and g.
    /// </summary>
    [Fact]
    public void PlayerCyclesBuysPicksUpAndThrowsAWeapon()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var botiga = Arena.Shop(new Vector3(0f, 0f, 2f), Arena.Weapon("Llança", Vector3.zero, EnumTipusEstilLluita.Llança, prefab: true));
        var destral = Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1f), EnumTipusEstilLluita.ArmaPesada);
        Driver.Frame();
        var llança = ForSale().Single();
        Assert.Equal(botiga.aparador.position, llança.transform.position);

        Driver.Trigger(Reach(player), Col(botiga));
        Driver.Trigger(Reach(player), Col(llança));
        Driver.Trigger(Reach(player), Col(destral));
        // The first weapon to enter reach is the one highlighted.
        Assert.Equal((1, 0), Outlines(llança, destral));
        Scroll(-1f);
        Assert.Equal((0, 1), Outlines(llança, destral));
        Scroll(1f);
        Assert.Equal((1, 0), Outlines(llança, destral));

        var anim = player.GetComponent<Animator>();
        Driver.Press("<Keyboard>/e");
        Driver.Release("<Keyboard>/e");
        Assert.True(anim.GetBool("PickUp"));
        float floodies = Floodies(player);
        // The purchase completes on AgafarObjecteTerra, not on the key, which only sets PickUp.
        Driver.AnimationEvent(anim, "AgafarObjecteTerra");
        Driver.Frame();
        Assert.Equal(floodies - llança.categoriaObj.FloodiesCost, Floodies(player), 2);
        Assert.False(anim.GetBool("PickUp"));
        Assert.True(llança.EstaEquipada());
        Assert.Equal("MaDreta", llança.transform.parent.name);
        Assert.True(llança.GetComponent<Rigidbody>().isKinematic);
        // EstilLluita 4 is the Llança style; the throw below returns it to 1.
        Assert.Equal(4, anim.GetInteger("EstilLluita"));
        Assert.Same(player, llança.GetComponent<ImpacteArma>().mySelf);
        Assert.False(llança.categoriaObj.enVenta);
        // The shop has put a new article at its display position.
        Assert.Equal(botiga.aparador.position, ForSale().Single().transform.position);

        Driver.Press("<Keyboard>/leftShift");
        Driver.Press("<Keyboard>/g");
        Driver.Frame();
        Assert.True(anim.GetBool("LlençarObjecte"));
        Assert.Equal(1, anim.GetInteger("EstilLluita"));
        Driver.AnimationEvent(anim, "LlençarObjecte");
        var rb = llança.GetComponent<Rigidbody>();
        Assert.False(llança.EstaEquipada());
        Assert.Null(llança.transform.parent);
        Assert.False(rb.isKinematic);
        int força = player.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força).ValorFinal;
        var pui = player.GetComponentInChildren<PickUpItemsController>();
        // The throw's speed is força / mass; for example, força 30 on a mass 6 spear gives 5. It
        // is aimed from StartThrow to AimTarget within 0.1 degrees.
        Assert.Equal(força / rb.mass, rb.velocity.magnitude, 3);
        Assert.True(Vector3.Angle(pui.AimTarget.position - pui.StartThrow.position, rb.velocity) < 0.1f);
        // The thrown spear keeps the player as its owner.
        Assert.Same(player, llança.GetComponent<ImpacteArma>().mySelf);
        Assert.Null(pui.ArmaEquipadaActualment());
        NoExceptions();
    }

    /// <summary>
    /// Picking up a second loose weapon replaces the held one, and buying a shop article while
    /// armed charges its cost and swaps it in. The sword has its ThrowWeapon removed and is set up
    /// again, so these swaps run without that component.
    /// </summary>
    [Fact]
    public void SwappingTheHeldWeaponTakesOneWithoutAThrowAndPaysForAnArticle()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var botiga = Arena.Shop(new Vector3(0f, 0f, 2f), Arena.Weapon("Llança", Vector3.zero, EnumTipusEstilLluita.Llança, prefab: true));
        var destral = Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1f), EnumTipusEstilLluita.ArmaPesada);
        var espasa = Arena.Weapon("Espasa", new Vector3(-0.5f, 0.5f, 1f));
        Object.DestroyImmediate(espasa.GetComponent<ThrowWeapon>());
        espasa.InitializeWeapon();
        Driver.Frame();
        var llança = ForSale().Single();
        Driver.Trigger(Reach(player), Col(destral));
        Driver.AnimationEvent(player, "AgafarObjecteTerra");
        Driver.Trigger(Reach(player), Col(espasa));
        Driver.AnimationEvent(player, "AgafarObjecteTerra");
        Assert.True(espasa.EstaEquipada() && !destral.EstaEquipada());

        Driver.Trigger(Reach(player), Col(botiga));
        Driver.Trigger(Reach(player), Col(llança));
        float floodies = Floodies(player);
        Driver.AnimationEvent(player, "AgafarObjecteTerra");
        Driver.Frame();
        Assert.True(llança.EstaEquipada() && !espasa.EstaEquipada());
        Assert.Equal(floodies - llança.categoriaObj.FloodiesCost, Floodies(player), 2);
        // The bought spear no longer counts as for sale; the single article left is a different,
        // restocked one.
        Assert.NotSame(llança, ForSale().Single());
        NoExceptions();
    }

    /// <summary>
    /// Rolls a Noble sword, shows its stats in the reach panel and levels its força to the class
    /// cap of 80.
    /// </summary>
    [Fact]
    public void AWeaponRollsItsClassStatsShowsThemInReachAndLevelsUpToTheClassCap()
    {
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var espasa = Arena.Weapon("Espasa", new Vector3(0f, 0.5f, 1f), EnumTipusEstilLluita.EspasaEscut, TipusCategoriaObjecte.Noble);
        Driver.Frame();
        var at = espasa.getRecursHit().GetAtributsArma();
        Assert.Contains("Afegint atributs a l'arma: Espasa", Driver.Logs);
        // Noble: força 70, quality 40, durability 38000, weight 23, each ± 5; a sword and shield adds 2 força, 5 weight and 7000 ± 5 % durability.
        Assert.Equal(5, espasa.categoriaObj.margeValors);
        Assert.InRange(at.atData.atrForça.valorAtr, 67, 76);
        Assert.InRange(at.qualitat, 35, 44);
        // força is valorAtr scaled by quality and rounded: 70 × 40 / 100 = 28.
        Assert.Equal(Mathf.RoundToInt(at.atData.atrForça.valorAtr * at.qualitat / 100f), at.força);
        Assert.InRange(at.DurabilitatOriginal, 37995 * 35 / 100 + 6650, 38004 * 44 / 100 + 7349);
        Assert.Equal(at.DurabilitatOriginal, at.durabilitat);
        Assert.InRange(at.atData.atrPes.valor, 23, 32);
        // The rolled weight becomes the rigidbody mass.
        Assert.Equal(at.atData.atrPes.valor, espasa.GetComponent<Rigidbody>().mass);
        // Noble items are tinted magenta.
        Assert.Equal(Color.magenta, Mat(espasa).GetColor("_ColorObject"));

        Driver.Trigger(Reach(player), Col(espasa));
        var ui = player.GetComponent<UIArmadura>();
        Assert.True(ui.AtributsArmadura.activeSelf);
        Assert.Equal((at.força.ToString(), at.durabilitat.ToString(), at.qualitat.ToString()), (ui.txtDany.text, ui.txtDurabilitat.text, ui.txtQualitat.text));

        int força = at.atData.atrForça.valorAtr;
        // PujarNivell returns the points actually added, so asking for 10000 from 72 gives 8 and
        // stops at 80.
        Assert.Equal(80 - força, espasa.GetComponent<AtributControllerArma>().PujarNivell(TipusAtributsItem.Força, 10000));
        Assert.Equal(80, at.atData.atrForça.valorAtr);
        // Leaving reach hides the panel.
        Driver.Trigger(Reach(player), Col(espasa), false);
        Assert.False(ui.AtributsArmadura.activeSelf);
        NoExceptions();
    }

    /// <summary>
    /// 200 with quality 75 gives 150 durability, both on the item and on its clone, so cloning does
    /// not scale the stats a second time.
    /// </summary>
    [Fact]
    public void MaterialStatsScaleByQualityOnceAlsoWhenClonedAndWearIntoADestructionGrade()
    {
        var item = new GameObject("Item").AddComponent<AtMaterialItems>();
        item.GenerarItemsAtributs(50, 0, 50, 200, 0, 75, -1);
        var clon = new GameObject("Clon").AddComponent<AtMaterialItems>();
        item.ClonarAtributs(clon);
        Assert.Equal((150, 150, 150), (item.durabilitat, clon.DurabilitatOriginal, clon.durabilitat));

        // With 80: 50 × 80 / 100 = 40 for força and resistencia, and durability is 120 × 80 / 100
        // = 96, so 24 left is 1 − 24 / 96 = 0.75 destroyed.
        item.GenerarItemsAtributs(50, 0, 50, 120, 0, 80, -1);
        Assert.Equal((40, 40), (item.força, item.resistencia));
        item.durabilitat = 24;
        Assert.Equal(0.75f, item.GrauDestruccio, 4);
        // At zero durability the item counts as destroyed and both stats fall to 1.
        item.durabilitat = 0;
        Assert.Equal((1, 1, true), (item.força, item.resistencia, item.ItemDestruit()));
    }

    /// <summary>
    /// A shop of Pobre daggers restocks twelve times at random classes. Raising each article's
    /// quality far past any cap stops at its class cap from Sostres, and the second material shows
    /// the class colour.
    /// </summary>
    [Fact]
    public void ARestockedArticleTakesTheLevelCapOfItsRolledClass()
    {
        var dagues = Arena.Weapon("Dagues", Vector3.zero, EnumTipusEstilLluita.Dagues, TipusCategoriaObjecte.Pobre, true);
        var malla = dagues.GetComponent<MeshRenderer>();
        // A second material slot is added to carry the class colour.
        malla.sharedMaterials = new[] { malla.sharedMaterial, new Material(Shader.Find("Standard")) };
        var botiga = Arena.Shop(Vector3.zero, dagues);
        for (int i = 0; i < 12; i++) botiga.InstanciarCategoriaRandom();
        Driver.Frame();
        var articles = ForSale();
        // The original article plus twelve restocks.
        Assert.Equal(13, articles.Length);
        Assert.True(articles.Select(a => a.categoriaObj.classeObjecte).Distinct().Count() > 2);
        foreach (var a in articles)
        {
            a.GetComponent<AtributControllerArma>().PujarNivell(TipusAtributsItem.Qualitat, 100000);
            Assert.Equal(Sostres[a.categoriaObj.classeObjecte], a.getRecursHit().GetAtributsArma().qualitat);
            Assert.Equal(a.categoriaObj.GetColorClasse(), a.GetComponent<MeshRenderer>().sharedMaterials[1].GetColor("_ColorObject"));
        }
        NoExceptions();
    }

    /// <summary>
    /// On the legacy sphere reach, the mouse wheel axis moves the highlight and E sets PickUp. The
    /// Recollir event buys the on-sale axe for 25 floodies and equips it, and a second E drops it
    /// at dropArma.
    /// </summary>
    [Fact]
    public void LegacyReachHighlightsTheFirstWeaponCyclesWithTheWheelBuysWithEAndDropsWithEAgain()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var reach = Arena.LegacyReach(player);
        var botiga = Arena.Shop(new Vector3(0f, 0f, 2f), Arena.Weapon("Mandoble", Vector3.zero, EnumTipusEstilLluita.Mandoble, prefab: true));
        var espasa = Arena.Weapon("Espasa", new Vector3(0f, 0.5f, 1f));
        var destral = Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1f), EnumTipusEstilLluita.ArmaPesada);
        destral.categoriaObj.enVenta = true;
        destral.categoriaObj.FloodiesCost = 25f;
        Driver.Frame();
        Driver.Trigger(reach.GetComponent<SphereCollider>(), Col(botiga));
        Driver.Trigger(reach.GetComponent<SphereCollider>(), Col(espasa));
        Assert.Equal((1, 0), Outlines(espasa, destral));
        Driver.Trigger(reach.GetComponent<SphereCollider>(), Col(destral));
        // Here a positive wheel axis moves the highlight from the sword to the axe, while the
        // input system scroll above uses a negative y.
        Driver.SetAxis("Mouse ScrollWheel", 0.1f);
        Driver.Frame();
        Driver.SetAxis("Mouse ScrollWheel", 0f);
        Assert.Equal((0, 1), Outlines(espasa, destral));

        var anim = player.GetComponent<Animator>();
        Driver.Press(KeyCode.E);
        Driver.Frame();
        Driver.Release(KeyCode.E);
        Driver.Frame();
        Assert.True(anim.GetBool("PickUp"));
        float floodies = Floodies(player);
        Driver.AnimationEvent(reach, "Recollir");
        Driver.Frame();
        Assert.Equal(floodies - 25f, Floodies(player), 2);
        Assert.True(destral.EstaEquipada());
        // EstilLluita 2 is the ArmaPesada style.
        Assert.Equal(2, anim.GetInteger("EstilLluita"));
        Assert.Equal(2, ForSale().Length);

        Driver.Press(KeyCode.E);
        Driver.Frame();
        Assert.Contains("Tirar arma dreta", Driver.Logs);
        Assert.False(destral.EstaEquipada());
        Assert.Equal(player.dropArma.position, destral.transform.position);
        Assert.Equal(1, anim.GetInteger("EstilLluita"));
        NoExceptions();
    }

    /// <summary>
    /// The tuple assignment marks the shield as secondary for the left hand and pairs it with the
    /// sword. Taking the sword drops the axe and fits both pieces, and taking the axe back drops
    /// sword and shield together.
    /// </summary>
    [Fact]
    public void LegacySwapDropsTheHeldWeaponWithItsShieldAndTakesTheNewOneWithItsOwn()
    {
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var reach = Arena.LegacyReach(player);
        var espasa = Arena.Weapon("Espasa", new Vector3(0f, 0.5f, 1f));
        var escut = Arena.Weapon("Escut", new Vector3(-0.5f, 0.5f, 1f));
        (escut.esSecudnaria, escut.posicioMaDreta, espasa.armaSecundaria) = (true, false, escut);
        var destral = Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1f), EnumTipusEstilLluita.ArmaPesada);
        Driver.Frame();
        var abast = reach.GetComponent<SphereCollider>();
        Driver.Trigger(abast, Col(destral));
        Driver.AnimationEvent(reach, "Recollir");
        Driver.Trigger(abast, Col(espasa));
        Driver.AnimationEvent(reach, "Recollir");
        Assert.Equal((false, "MaDreta", "MaEsquerra"), (destral.EstaEquipada(), espasa.transform.parent?.name, escut.transform.parent?.name));
        // The dropped axe loses its owner.
        Assert.Equal((player, null), (espasa.GetComponent<ImpacteArma>().mySelf, destral.GetComponent<ImpacteArma>().mySelf));

        Driver.Trigger(abast, Col(destral));
        Driver.AnimationEvent(reach, "Recollir");
        Assert.Equal((true, false, false), (destral.EstaEquipada(), espasa.EstaEquipada(), escut.EstaEquipada()));
        NoExceptions();
    }

    /// <summary>
    /// Colliding with a loose weapon picks it up only while space is held. The pick-up event with
    /// nothing in reach then drops what is held as a free, ownerless rigidbody.
    /// </summary>
    [Fact]
    public void DashingIntoALooseWeaponPicksItUpAndThePickUpEventWithNothingInReachDropsIt()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var espasa = Arena.Weapon("Espasa", new Vector3(0f, 0.5f, 1f));
        Driver.Frame(3);
        Driver.Trigger(Reach(player), Col(espasa));
        var body = player.GetComponent<CharacterController>();
        Driver.Collide(Col(espasa), body, espasa.transform.position);
        Assert.False(espasa.EstaEquipada());
        Driver.Press("<Keyboard>/space");
        Driver.Collide(Col(espasa), body, espasa.transform.position);
        Assert.True(espasa.EstaEquipada());

        Driver.AnimationEvent(player.GetComponent<Animator>(), "AgafarObjecteTerra");
        Assert.False(espasa.EstaEquipada());
        Assert.Null(espasa.transform.parent);
        Assert.False(espasa.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(espasa.GetComponent<ImpacteArma>().mySelf);
        NoExceptions();
    }

    /// <summary>
    /// Dropping a spear through the pick-up event restores the Punys style and EstilLluita 1, and
    /// fist punches land and log damage again.
    /// </summary>
    [Fact]
    public void DroppingASpearWithThePickUpEventBringsBackTheFists()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var enemy = Arena.Fighter("Bandit", new Vector3(0f, 0f, 1f), false);
        var llança = Arena.Weapon("Llança", new Vector3(0.5f, 0.5f, 1f), EnumTipusEstilLluita.Llança);
        Driver.Frame();
        Driver.Trigger(Reach(player), Col(llança));
        Driver.AnimationEvent(player, "AgafarObjecteTerra");
        Assert.True(llança.EstaEquipada());
        Driver.AnimationEvent(player, "AgafarObjecteTerra");
        Assert.Equal(EnumTipusEstilLluita.Punys, player.GetMedielerController().EstilDeLluita().estilLluita);
        Assert.Equal(1, player.GetComponent<Animator>().GetInteger("EstilLluita"));
        Driver.AnimationEvent(player, "CheckComboChain", 1);
        Driver.AnimationEvent(player, "ActivarAtacantArma", 1);
        var fist = player.transform.Find("PunyDret");
        fist.position += Vector3.forward * (200f / 60f);
        Driver.Frame();
        Driver.Collide(Col(fist), enemy.transform.Find("Esquelet/OsTroncSuperior").GetComponent<Collider>(), fist.position);
        Assert.Contains(Driver.Logs, l => l.StartsWith("Has causat"));
        NoExceptions();
    }
}
