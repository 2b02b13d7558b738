/*
 * Drives the armour and clothing of one player fighter through whole frames of the scene. Each
 * test places pieces with Arena.Armour or Arena.Roba, brings them to the player through trigger
 * contacts, the Q key or animation events, and then checks slot counts, worn and inventory flags,
 * meshes, outlines and logged totals. Peça fixes the stats after Start has run, so the expected
 * defence, durability and warmth numbers follow from the values a test passes in. Every test ends
 * with NoExceptions.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Armour is picked up into its slot, worn, browsed in the inventory, worn down by hits and dropped; clothes keep warm.</summary>
public class ArmourTests : SceneTest
{
    /// <summary>
    /// xUnit builds a new instance for each Fact, so every test gets its own floor and player with
    /// no armour picked up yet.
    /// </summary>
    readonly EsserViuController player;

    public ArmourTests()
    {
        Arena.Floor();
        // The true argument builds the player fighter whose reach, pickUpRobaArmadura and
        // inventory the tests drive.
        player = Arena.Fighter("Medieler", Vector3.zero, true);
    }

    /// <summary>A piece lying by the player; once its Start has rolled its stats they are set as given (defence resistencia/2 · qualitat 50 %, durability half the one given).</summary>
    Armadura Peça(string name, PosicioArmaduraInventari pai, int resistencia, int durabilitat, params TipusArmadura[] parts)
    {
        var armadura = Arena.Armour(name, new Vector3(0f, 0f, 1f), pai, TipusCategoriaObjecte.Militar, false, parts);
        // One frame lets Start roll random stats first; set earlier, the given values would be
        // overwritten and the worked numbers below would not hold.
        Driver.Frame(1);
        // With resistencia 40 and durabilitat 40 this gives defence 40/2 × 50 % = 10 and
        // durability 20, the numbers the hit tests count from.
        armadura.GetAtributsArmadura().GenerarItemsAtributs(0, 0, resistencia, durabilitat, 0, 50, -1);
        return armadura;
    }

    void Recollir(Armadura armadura)
    {
        var reach = player.GetComponentInChildren<PickUpItemsController>().GetComponent<Collider>();
        // The piece's part collider enters the player's reach, which lists it; only then does Q
        // pick it up.
        Driver.Trigger(reach, armadura.GetComponentInChildren<PartArmadura>().GetComponent<Collider>());
        // Q is held for one frame and released on the next, so a press and a release are each seen
        // before the checks run.
        Driver.Press(KeyCode.Q);
        Driver.Frame(1);
        Driver.Release(KeyCode.Q);
        Driver.Frame(1);
    }

    /// <summary>
    /// The outline flag on the piece's material reads 1 while the inventory highlights it and 0
    /// otherwise.
    /// </summary>
    static int Outline(Armadura a) => a.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.GetInt("_ActivarOutline");
    static SkinnedMeshRenderer Malla(Armadura a) => a.GetComponentInChildren<SkinnedMeshRenderer>();
    /// <summary>
    /// First throws if no bone of the player has that slot, so each slot used here needs a
    /// BoneController.
    /// </summary>
    Rigidbody Os(PosicioArmaduraInventari pai) => player.GetComponentsInChildren<BoneController>().First(b => b.pai == pai).GetComponent<Rigidbody>();

    [Fact]
    public void PickedArmourIsWornShownInTheInventoryAndHoldsAHit()
    {
        var casc = Peça("Casc", PosicioArmaduraInventari.Cap, 40, 40, TipusArmadura.Cap);
        Recollir(casc);

        var armadures = player.armaduraController;
        Assert.Equal(1, armadures.QuantitatArmadures(PosicioArmaduraInventari.Cap));
        Assert.True(casc.EstaEquipada && casc.EstaInventari);
        // One helmet of defence 10 is the whole armour total.
        Assert.Contains("Armadura Total: 10", Driver.Logs);
        Assert.Same(player.transform, casc.transform.parent);
        // Worn, the piece's mesh takes the bones of the player's head mesh in place of its own
        // single bone.
        Assert.Equal(player.GetPartSkinnedMeshArmadura(TipusArmadura.Cap).GetSkinnedMeshPart().bones, Malla(casc).bones);
        Assert.True(Malla(casc).enabled);

        var inventari = player.Inventari();
        inventari.ObrirInventari();
        Assert.True(inventari.UsantInventari);
        Assert.Equal(1, Outline(casc));
        inventari.TancarInventari();

        // A 12.2 hit on the head is absorbed whole; the helmet's durability drops from 20 by 13,
        // to 7.
        Assert.Equal(0f, armadures.ImpacteArmadura(Os(PosicioArmaduraInventari.Cap), 12.2f));
        Assert.Equal(7, casc.GetAtributsArmadura().durabilitat);
        NoExceptions();
    }

    [Fact]
    public void PickUpListsAPieceOnceAndEquipsOnlyIntoAnEmptySlot()
    {
        var braçalet = Peça("Braçalet", PosicioArmaduraInventari.Braç, 40, 40, TipusArmadura.BraçDret, TipusArmadura.BraçEsquerra);
        var roba = player.GetComponentInChildren<pickUpRobaArmadura>();
        Driver.Trigger(roba.GetComponent<Collider>(), braçalet.GetComponentInChildren<PartArmadura>().GetComponent<Collider>());
        // Touching the arm piece lists it once, though it has two parts, right and left.
        Assert.Single(roba.armaduraMedieler);
        Driver.Press(KeyCode.Q);
        Driver.Frame(1);
        Driver.Release(KeyCode.Q);
        Driver.Frame(1);
        Assert.True(braçalet.EstaEquipada);
        Assert.Empty(roba.armaduraMedieler);
        Assert.Equal(0, Outline(braçalet));
        // Wearing the piece sets the first blend shape of the left arm mesh to 100; dropping a
        // piece sets it back to 0.
        Assert.Equal(100f, player.GetPartSkinnedMeshArmadura(TipusArmadura.BraçEsquerra).GetSkinnedMeshPart().GetBlendShapeWeight(0));

        var segon = Peça("Braçalet2", PosicioArmaduraInventari.Braç, 40, 40, TipusArmadura.BraçDret, TipusArmadura.BraçEsquerra);
        // The slot already has a worn piece, so the second one only goes to the inventory: hidden,
        // parented to the player, its collider off.
        Recollir(segon);
        Assert.Equal(2, player.armaduraController.QuantitatArmadures(PosicioArmaduraInventari.Braç));
        Assert.True(braçalet.EstaEquipada);
        Assert.True(segon.EstaInventari && !segon.EstaEquipada);
        Assert.False(Malla(segon).enabled);
        Assert.Same(player.transform, segon.transform.parent);
        Assert.False(segon.GetComponentInChildren<PartArmadura>().GetComponent<Collider>().enabled);
        NoExceptions();
    }

    [Fact]
    public void TheInventoryMovesBetweenSlotsAndCyclesThePiecesOfOne()
    {
        var a = Peça("CascA", PosicioArmaduraInventari.Cap, 40, 40, TipusArmadura.Cap);
        Recollir(a);
        var b = Peça("CascB", PosicioArmaduraInventari.Cap, 40, 40, TipusArmadura.Cap);
        Recollir(b);
        var animator = player.GetComponent<Animator>();
        var inventari = player.Inventari();
        inventari.ObrirInventari();
        Assert.True(animator.GetBool("ObrirInventari"));
        Assert.Equal(1, Outline(a));
        // Moving up takes the highlight off the head slot and moving down brings it back.
        inventari.NavegarInventariAmunt();
        Assert.Equal(0, Outline(a));
        inventari.NavegarInventariAvall();
        Assert.Equal(1, Outline(a));

        // Stepping with +1 goes a → b → nothing worn, and -1 walks back b → a, so an empty choice
        // sits between the ends of the slot's list.
        inventari.NavegarInventariMateixaPosicioArmadura(1);
        Assert.True(b.EstaEquipada && !a.EstaEquipada);
        Assert.False(Malla(a).enabled);
        Assert.Equal(1, Outline(b));
        inventari.NavegarInventariMateixaPosicioArmadura(1);
        Assert.False(a.EstaEquipada || b.EstaEquipada);
        inventari.NavegarInventariMateixaPosicioArmadura(-1);
        Assert.True(b.EstaEquipada);
        inventari.NavegarInventariMateixaPosicioArmadura(-1);
        Assert.True(a.EstaEquipada && !b.EstaEquipada);

        inventari.TancarInventari();
        Assert.False(inventari.UsantInventari);
        Assert.False(animator.GetBool("ObrirInventari"));
        Assert.Equal(0, Outline(a));
        NoExceptions();
    }

    [Fact]
    public void HitsWearTheCoveringPieceThenOthersAndPassOnceAllAreBroken()
    {
        var armadures = player.armaduraController;
        // Unarmoured, a 12.2 hit passes as 13, the amount the helmet loses below.
        Assert.Equal(13f, armadures.ImpacteArmadura(Os(PosicioArmaduraInventari.Cap), 12.2f));
        var casc = Peça("Casc", PosicioArmaduraInventari.Cap, 40, 40, TipusArmadura.Cap);
        Recollir(casc);
        var cuirassa = Peça("Cuirassa", PosicioArmaduraInventari.TroncSuperior, 40, 40, TipusArmadura.TroncSuperior);
        Recollir(cuirassa);
        // Helmet 10 plus breastplate 10.
        Assert.Equal(20f, armadures.DefensaArmaduraActual());

        // The leg has no piece, so the helmet takes the hit: 20 − 13 = 7, while the breastplate
        // keeps 20.
        Assert.Equal(0f, armadures.ImpacteArmadura(Os(PosicioArmaduraInventari.Cama), 12.2f));
        Assert.Equal(7, casc.GetAtributsArmadura().durabilitat);
        Assert.Equal(20, cuirassa.GetAtributsArmadura().durabilitat);
        // A hit of 30 uses up the helmet's 7 and the breastplate's 20, and 30 − 27 = 3 passes
        // through, breaking both.
        Assert.Equal(3f, armadures.ImpacteArmadura(Os(PosicioArmaduraInventari.Cap), 30f));
        Assert.True(casc.destruida && cuirassa.destruida);
        // With every piece broken nothing absorbs, and the whole 13 passes.
        Assert.Equal(13f, armadures.ImpacteArmadura(Os(PosicioArmaduraInventari.TroncSuperior), 12.2f));
        Assert.Equal(0f, armadures.DefensaArmaduraRecalculant());
        NoExceptions();
    }

    [Fact]
    public void DroppingAWornPieceTakesItsDefenceOffAndLaysItDown()
    {
        var casc = Peça("Casc", PosicioArmaduraInventari.Cap, 40, 40, TipusArmadura.Cap);
        Recollir(casc);
        var armadures = player.armaduraController;
        armadures.DropArmaduraSeleccionada(PosicioArmaduraInventari.Cap);

        Assert.Equal(0f, armadures.DefensaArmaduraActual());
        Assert.Equal(0, armadures.QuantitatArmadures(PosicioArmaduraInventari.Cap));
        Assert.False(casc.EstaEquipada || casc.EstaInventari);
        Assert.Null(casc.transform.parent);
        // A dropped piece is laid at the player's dropArma point and falls freely, with its
        // collider on and its mesh back on its own single bone.
        Assert.Equal(player.dropArma.position, casc.transform.position);
        Assert.False(casc.GetComponent<Rigidbody>().isKinematic);
        Assert.True(casc.GetComponentInChildren<PartArmadura>().GetComponent<Collider>().enabled);
        Assert.True(Malla(casc).enabled);
        Assert.Single(Malla(casc).bones);
        Assert.Equal(0f, player.GetPartSkinnedMeshArmadura(TipusArmadura.Cap).GetSkinnedMeshPart().GetBlendShapeWeight(0));

        // The bare slot takes the next piece picked for it; a random pick outside it finds nothing.
        var segon = Peça("Casc2", PosicioArmaduraInventari.Cap, 40, 40, TipusArmadura.Cap);
        Recollir(segon);
        Assert.True(segon.EstaEquipada);
        // The call runs on another task so that one which never returns fails after two seconds
        // instead of blocking the test.
        var tria = Task.Run(() => armadures.EscollirLlistaArmaduraRandom(PosicioArmaduraInventari.Cap));
        Assert.True(tria.Wait(2000) && tria.Result.Count == 0);
        NoExceptions();
    }

    [Fact]
    public void ArmourBesideWeaponsInReachLeavesTheListOrIsPickedUpAtOnce()
    {
        var abast = player.GetComponentInChildren<PickUpItemsController>().GetComponent<Collider>();
        var espasa = Arena.Weapon("Espasa", new Vector3(0.5f, 0.5f, 1f));
        var destral = Arena.Weapon("Destral", new Vector3(-0.5f, 0.5f, 1f), EnumTipusEstilLluita.ArmaPesada);
        var casc = Peça("Casc", PosicioArmaduraInventari.Cap, 40, 40, TipusArmadura.Cap);
        var cuirassa = Peça("Cuirassa", PosicioArmaduraInventari.TroncSuperior, 40, 40, TipusArmadura.TroncSuperior);
        // With this flag set, touching the breastplate wears it at once, without Q.
        cuirassa.equiparArmaduraDefault = true;
        Collider Part(Armadura a) => a.GetComponentInChildren<PartArmadura>().GetComponent<Collider>();

        Driver.Trigger(abast, espasa.GetComponent<Collider>());
        Driver.Trigger(abast, Part(casc));
        // The false argument is the helmet leaving the reach; the armour stats panel stays hidden.
        Driver.Trigger(abast, Part(casc), false);
        Assert.False(player.GetComponent<UIArmadura>().AtributsArmadura.activeSelf);
        Driver.Trigger(abast, destral.GetComponent<Collider>());
        Driver.Trigger(abast, Part(cuirassa));
        Assert.True(cuirassa.EstaEquipada);
        // This clip event picks up the sword; the helmet has already left the list, so no head
        // piece is taken.
        Driver.AnimationEvent(player, "AgafarObjecteTerra");
        Assert.True(espasa.EstaEquipada());
        Assert.Equal(0, player.armaduraController.QuantitatArmadures(PosicioArmaduraInventari.Cap));
        NoExceptions();
    }

    [Fact]
    public void ClothesSumTheirWarmthAndANewPieceReplacesTheOneOnItsPart()
    {
        // Warmth 5 on the head and 12 on the trunk sum to 17.
        var roba = Arena.Roba(player, (TipusArmadura.Cap, 5), (TipusArmadura.TroncSuperior, 12));
        Assert.Equal(17f, roba.TermicVestimentaRecalculant());
        Assert.Contains("Termic Total: 17", Driver.Logs);

        var vell = roba.GetPartVestimenta(TipusArmadura.Cap);
        var barret = Arena.Roba(player, TipusArmadura.Cap, 8);
        // The new hat replaces the old one on the head, moves under the controller and takes the
        // head mesh's bones, while the old one is unequipped.
        roba.EquiparVestimentaSeleccionada(barret);
        Assert.Same(barret, roba.GetPartVestimenta(TipusArmadura.Cap));
        Assert.Same(roba.transform, barret.transform.parent);
        Assert.Equal(player.GetPartSkinnedMeshArmadura(TipusArmadura.Cap).GetSkinnedMeshPart().bones,
            barret.GetComponentInChildren<SkinnedMeshRenderer>().bones);
        Assert.False(vell.GetComponentInChildren<Equipar>().estaEquipada);
        // 8 + 12 = 20 with the hat in place of the head piece of 5.
        Assert.Equal(20f, roba.TermicVestimentaRecalculant());
        roba.ObtenirVestimentesUbicacio(TipusArmadura.Cap);
        roba.ObtenirVestimentesUbicacio(TipusArmadura.TroncSuperior);
        // After asking for both locations, the cut parts match those of the trunk piece, the last
        // one asked for.
        Assert.Equal(roba.GetPartVestimenta(TipusArmadura.TroncSuperior).GetPartsPerVestir(), roba.GetPartsTalladesUbicacio());

        roba.DesequiparVestimentaSeleccionada(roba.GetPartVestimenta(TipusArmadura.TroncSuperior));
        // Taking the trunk piece off leaves the hat's 8.
        Assert.Equal("Termic Total: 8", Driver.Logs.Last());
        roba.DesequiparVestimentaSeleccionada(barret);
        Assert.False(barret.GetComponentInChildren<Equipar>().estaEquipada);
        // Unequipped, the hat's mesh is back on its own single bone.
        Assert.Single(barret.GetComponentInChildren<SkinnedMeshRenderer>().bones);
        NoExceptions();
    }
}
