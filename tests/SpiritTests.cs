/*
 * Tests the floodies view and dimension objects, the sand hourglass, flood-essence crystals and
 * momentum rewind of broken props. `Player` stores the fighter and its spirit events in fields
 * that the helper properties read. `Tap` presses and releases a control across two frames.
 * `BreakProp` smashes a rewindable prop inside the momentum reach, then `Fall` moves its pieces
 * 0.04 along z per fixed step, so that `Rewind` and the rewind tests can check positions stepping
 * back by the same amount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Floodies view and dimensions, flood-essence crystals, time rewind.</summary>
public class SpiritTests : SceneTest
{
    EsserViuController player;
    Dictionary<TipusEventMedieler, GameEvent> events;

    void Player()
    {
        Arena.Floor();
        player = Arena.Fighter("Jugador", Vector3.zero, true);
        events = Arena.SpiritEvents(player);
    }

    /// <summary>
    /// A tap spans two frames: press, frame, release, frame.
    /// </summary>
    static void Tap(string control) { Driver.Press(control); Driver.Frame(); Driver.Release(control); Driver.Frame(); }
    static void Tap(KeyCode key) { Driver.Press(key); Driver.Frame(); Driver.Release(key); Driver.Frame(); }
    bool InView => player.GetMedielerController().IsInFloodiesView();
    /// <summary>
    /// Reads the alpha cutoff of the player's skin material, which drops when the view changes.
    /// </summary>
    float Skin => player.GetComponentInChildren<SkinnedMeshRenderer>().material.GetFloat("_Cutoff");

    /// <summary>
    /// A crystal that adds enough força experience to lift strength from 10 to 15. It charges 100
    /// floodies every `ratio` seconds while active and rests for 1 s afterwards.
    /// </summary>
    static FloodPowerEsence Força(int ratio, float duracio = 3f) => new FloodPowerEsence
    {
        nomCristall = "Força",
        skillsAfectades = new AdaptativeSkillParameter { tGrupHabilitat = TipusGrupSkill.Fisica, tHabilitatAfectada = TipusAtributsEsserViu.força, experienciaHabilitat = 5 },
        consumirFloodies = 100, ratioFloodies = ratio, duracio = duracio, coolDown = 1f
    };

    int Strength(EsserViuController evc) => evc.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força).ValorFinal;

    [Fact]
    public void VisionKeySwitchesTheViewUntilTheHourglassRunsOut()
    {
        Player();
        // One object for the normal view, one for the spirit view, one for both, plus a slow-down
        // object that shows only in the spirit view.
        GameObject normal = new GameObject("Casa"), spirit = new GameObject("Esperit"), both = new GameObject("Font"), slow = new GameObject("Lent");
        Arena.Dimension(events, new DimensioObjecte { obj = normal, mediepolysView = true }, new DimensioObjecte { obj = spirit, floodiesView = true },
            new DimensioObjecte { obj = both, mediepolysView = true, floodiesView = true });
        player.dissolveHit.FloodiesSlowDown = new[] { slow };
        // The hourglass drains 250 floodies per fixed step while the view is on.
        var sand = Arena.SandTime(player, 250f);
        Driver.Frame(4);
        // Before switching, the normal and shared objects show and the spirit object is hidden.
        Assert.True(normal.activeSelf && both.activeSelf);
        Assert.False(spirit.activeSelf);
        // V turns the view on. The assertions then expect the objects swapped, the camera effect
        // playing, the skin cutoff lowered and sand spent.
        Tap("<Keyboard>/v");
        float skin = Skin;
        Driver.Frame(3);
        Assert.True(InView);
        Assert.True(spirit.activeSelf && both.activeSelf && slow.activeSelf);
        Assert.False(normal.activeSelf);
        Assert.True(player.GetMedielerController().camEffect.efecteFloodies.isPlaying);
        Assert.True(Skin < skin);
        Assert.True(sand.GetSandLevel() < 100f);

        Driver.Seconds(0.8f);   // 10000 floodies at 250 a step: empty after 40 steps
        Assert.False(InView);
        Driver.Frame(3);
        Assert.True(normal.activeSelf && both.activeSelf);
        Assert.False(spirit.activeSelf || slow.activeSelf);
        Assert.False(player.GetMedielerController().camEffect.efecteFloodies.isPlaying);

        // Once the view is off, the sand refills, rising by more than 5 in 1 s.
        float empty = sand.GetSandLevel();
        Driver.Seconds(1f);
        Assert.True(sand.GetSandLevel() > empty + 5f);
        NoExceptions();
    }

    [Fact]
    public void AQuickSwitchBackRestoresTheSkin()
    {
        Player();
        Driver.Frame(2);
        Tap("<Keyboard>/v");
        // A full switch cycle first sets the restored skin value. A quick on-off within 0.2 s must
        // return to that value after 2 s.
        Driver.Seconds(1.5f);
        Tap("<Keyboard>/v");
        Driver.Seconds(2f);
        float restored = Skin;
        Tap("<Keyboard>/v");
        Driver.Seconds(0.2f);
        Tap("<Keyboard>/v");
        Assert.False(InView);
        Driver.Seconds(2f);
        Assert.Equal(restored, Skin, 0);
        NoExceptions();
    }

    [Fact]
    public void APickedCrystalPowersTheFighterOnItsEvent()
    {
        Player();
        // A crystal bound to the Dash event. It is picked up by entering the player's reach and
        // pressing Q, and its parent is then named "Cristall".
        var cristall = Arena.Crystal("Essencia", new Vector3(0f, 1f, 1f), events[TipusEventMedieler.Dash], Força(2));
        Driver.Frame(3);
        Driver.Trigger(player.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>(), cristall.GetComponent<Collider>());
        Tap(KeyCode.Q);
        Assert.Equal("Cristall", cristall.transform.parent.name);
        Assert.True(cristall.esencia.cristallEquipat);
        float floodies = player.GetFloodies().GetCurrentFloodies();

        // Space dashes and starts the power. Strength stays 15 through 2.9 s and returns to 10 by
        // 3.1 s, once the 3 s duration ends.
        Tap("<Keyboard>/space");
        Assert.Equal(15, Strength(player));
        Driver.Seconds(2.9f);
        Assert.Equal(15, Strength(player));
        Driver.Seconds(0.2f);
        Assert.Equal(10, Strength(player));
        Assert.Equal(floodies - 200f, player.GetFloodies().GetCurrentFloodies());   // charged in [0,1) and [2,3)
        // After the duration the crystal rests, and it is inactive once the 1 s cooldown has
        // passed.
        Assert.True(cristall.esencia.isRecovering);
        Driver.Seconds(1f);
        Assert.False(cristall.esencia.isActive);
        NoExceptions();
    }

    [Fact]
    public void ACrystalDroppedWhileItsPowerRunsStillEndsItAndRests()
    {
        Player();
        var cristall = Arena.Crystal("Essencia", new Vector3(0f, 1f, 1f), events[TipusEventMedieler.Dash], Força(2));
        Driver.Frame(3);
        Driver.Trigger(player.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>(), cristall.GetComponent<Collider>());
        Tap(KeyCode.Q);
        Tap("<Keyboard>/space");
        // Dropping while the power runs returns true. The power still ends on time and the crystal
        // stops being active.
        Assert.True(player.FloodEsenceMedieler().TirarFloodEsence(cristall));
        Assert.Equal(15, Strength(player));
        Driver.Seconds(4.2f);
        Assert.Equal(10, Strength(player));
        Assert.False(cristall.esencia.isActive);
        NoExceptions();
    }

    [Fact]
    public void ACrystalAnswersOnlyWhenEquippedAndRested()
    {
        Player();
        var cristall = Arena.Crystal("Essencia", new Vector3(0f, 1f, 1f), events[TipusEventMedieler.FloodiesView], Força(2));
        Driver.Frame(2);
        // A view change before pickup powers nothing.
        Tap("<Keyboard>/v");
        Assert.Equal(10, Strength(player));

        Driver.Trigger(player.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>(), cristall.GetComponent<Collider>());
        Tap(KeyCode.Q);
        // Two taps enter and leave the view. Once equipped, the crystal answers, and more changes
        // while it is active do not stack.
        Tap("<Keyboard>/v");
        Tap("<Keyboard>/v");
        Assert.Equal(15, Strength(player));
        Tap("<Keyboard>/v");
        Tap("<Keyboard>/v");
        Assert.Equal(15, Strength(player));
        Driver.Seconds(3.5f);   // duration, then cooldown: the view change in it is ignored
        Tap("<Keyboard>/v");
        Tap("<Keyboard>/v");
        Assert.Equal(10, Strength(player));
        // After the cooldown, a view change powers the fighter again.
        Driver.Seconds(1f);
        Tap("<Keyboard>/v");
        Tap("<Keyboard>/v");
        Assert.Equal(15, Strength(player));    NoExceptions();
    }

    [Fact]
    public void AHeldCrystalStaysWithItsFighterAndTheWheelCyclesTheRest()
    {
        Player();
        var enemic = Arena.Fighter("Enemic", new Vector3(0f, 0f, 3f), false);
        var a = Arena.Crystal("A", new Vector3(0f, 1f, 1f), events[TipusEventMedieler.Dash], Força(2));
        var b = Arena.Crystal("B", new Vector3(1f, 1f, 1f), events[TipusEventMedieler.Dash], Força(2));
        Driver.Frame(2);
        var reach = player.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>();
        Driver.Trigger(reach, a.GetComponent<Collider>());
        Driver.Trigger(reach, b.GetComponent<Collider>());
        int Outline(FloodPowerCristal c) => c.GetComponent<MeshRenderer>().sharedMaterial.GetInt("_ActivarOutline");
        // A scroll step selects crystal a, so only a is outlined. After a is picked, the outline
        // moves to b.
        Driver.SetAxis("Mouse ScrollWheel", 0.1f);
        Driver.Frame();
        Driver.SetAxis("Mouse ScrollWheel", 0f);
        Assert.Equal((1, 0), (Outline(a), Outline(b)));
        Tap(KeyCode.Q);
        Assert.Equal(player, a.evc);
        Assert.Equal(1, Outline(b));

        // The enemy's reach meeting a held crystal does not take it from the player, so the dash
        // powers only the player.
        Driver.Trigger(enemic.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>(), a.GetComponent<Collider>());
        Assert.Equal(player, a.evc);
        Tap("<Keyboard>/space");
        Assert.Equal((15, 10), (Strength(player), Strength(enemic)));
        NoExceptions();
    }

    [Fact]
    public void ACrystalChargesOnceAtEachWholeMultipleOfItsRatio()
    {
        Player();
        Driver.Frame(2);
        // One crystal with ratio 1 lasting 2.5 s and one with ratio 2 lasting 4.5 s.
        foreach (var (ratio, duracio) in new[] { (1, 2.5f), (2, 4.5f) })
        {
            var c = Arena.Crystal("C" + ratio, new Vector3(0f, 1f, 1f), events[TipusEventMedieler.Dash], Força(ratio, duracio));
            Driver.Trigger(player.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>(), c.GetComponent<Collider>());
            Tap(KeyCode.Q);
        }
        float floodies = player.GetFloodies().GetCurrentFloodies();
        Tap("<Keyboard>/space");
        Driver.Seconds(2.7f);
        Assert.Equal(floodies - 500f, player.GetFloodies().GetCurrentFloodies());   // ratio 1 in 0, 1, 2; ratio 2 in 0, 2
        Driver.Seconds(2f);
        // By 4.7 s the ratio-2 crystal has charged again at 4, adding 100. The ratio-1 crystal
        // ended at 2.5 s.
        Assert.Equal(floodies - 600f, player.GetFloodies().GetCurrentFloodies());
        NoExceptions();
    }

    [Fact]
    public void ACrystalLeavingAnotherReachKeepsItsHolder()
    {
        Player();
        var enemic = Arena.Fighter("Enemic", new Vector3(0f, 0f, 3f), false);
        var cristall = Arena.Crystal("Essencia", new Vector3(0f, 1f, 1f), events[TipusEventMedieler.Dash], Força(2));
        Driver.Frame(2);
        var other = enemic.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>();
        Driver.Trigger(other, cristall.GetComponent<Collider>());
        Driver.Trigger(player.GetComponentInChildren<PickUpFloodEsence>().GetComponent<Collider>(), cristall.GetComponent<Collider>());
        Tap(KeyCode.Q);
        // The enemy's reach losing the crystal leaves the player as its holder, so the dash still
        // powers the player.
        Driver.Trigger(other, cristall.GetComponent<Collider>(), false);
        Tap("<Keyboard>/space");
        Assert.Equal(15, Strength(player));
        NoExceptions();
    }

    FloodiesTimeController prop;
    Rigidbody[] peces;

    void BreakProp()
    {
        // The prop's part enters the momentum reach before a 5000 hit breaks it. Its pieces then
        // slide for 40 steps at 2 units/s along z.
        prop = Arena.RewindProp("Barril", new Vector3(0f, 0f, 2f), 2);
        Driver.Frame(2);
        Driver.Trigger(player.GetMomentum().GetComponent<Collider>(), prop.GetComponentInChildren<DestruiblePart>().GetComponent<Collider>());
        prop.GetDestruibleController().HittingObjecte(5000, prop.transform.position);
        peces = prop.ftBodies.Select(f => f.GetComponent<Rigidbody>()).ToArray();
        Fall(40, new Vector3(0f, 0f, 2f));
    }

    /// <summary>Plays the physics the stand-in leaves out: the pieces slide for that many fixed steps, then rest.</summary>
    void Fall(int steps, Vector3 velocity)
    {
        for (int i = 0; i < steps; i++)
        {
            foreach (var p in peces) { p.velocity = velocity; p.position += velocity * Time.fixedDeltaTime; }
            float t = Time.fixedTime;
            while (Time.fixedTime < t + 0.01f) Driver.Frame();
        }
        // Zeroing the velocity and running two frames lets the pieces settle at rest.
        foreach (var p in peces) p.velocity = Vector3.zero;
        Driver.Frame(2);
    }

    void Rewind(int steps)
    {
        // R starts the rewind. Horizontal −1 is held for `steps` frames, then released, and R
        // stops it.
        Tap(KeyCode.R);
        Driver.SetAxis("Horizontal", -1f);
        Driver.Frame(steps);
        Driver.SetAxis("Horizontal", 0f);
        Tap(KeyCode.R);
    }

    [Fact]
    public void MomentumRewindsABrokenPropUntilItIsRebuilt()
    {
        Player();
        BreakProp();
        var dc = prop.GetDestruibleController();
        int original = prop.GetComponent<AtMaterialItems>().DurabilitatOriginal;
        Assert.True(dc.alreadyDestruit);
        // 40 recorded steps of history.
        Assert.Equal(40, prop.maxMomentumPassed);
        Assert.Equal(1.6f, peces[0].transform.localPosition.z, 3);

        Tap(KeyCode.R);
        Assert.True(player.GetMomentum().IsControllingMomentum());
        Driver.SetAxis("Horizontal", -1f);
        Driver.Press("<Gamepad>/leftStick", new Vector2(0f, 1f));
        var turn = player.transform.rotation;
        Driver.Frame(20);
        // 20 frames rewind 20 steps: 1.6 − 20 × 0.04 = 0.8.
        Assert.Equal(20, prop.momentumMove);
        Assert.Equal(0.8f, peces[0].transform.localPosition.z, 3);
        // During the rewind the stick input neither moves nor turns the player.
        Assert.Equal(0f, player.GetComponent<Animator>().GetFloat("MovimentNormal"));
        Assert.Equal(turn, player.transform.rotation);
        // 20 more frames reach the start, where the prop is rebuilt. Its pieces are kinematic
        // without gravity, and its durability is back to the original value.
        Driver.Frame(20);
        Driver.SetAxis("Horizontal", 0f);
        Tap(KeyCode.R);
        Assert.False(player.GetMomentum().IsControllingMomentum());
        Assert.False(dc.alreadyDestruit);
        Assert.True(peces.All(p => p.isKinematic && !p.useGravity));
        var atributs = prop.GetComponent<AtMaterialItems>();
        Assert.Equal((original, original), (atributs.DurabilitatOriginal, atributs.durabilitat));

        // A rebuilt prop can be broken again.
        dc.HittingObjecte(5000, prop.transform.position);
        Assert.True(dc.alreadyDestruit);
        NoExceptions();
    }

    [Fact]
    public void ASecondRewindKeepsTheHistoryOfTheFirst()
    {
        Player();
        BreakProp();
        Rewind(10);
        // Rewinds add up: 10 steps give 1.2, then 5 give 1.0, then 5 more give 0.8. The prop is
        // still broken because the start has not been reached.
        Assert.Equal(1.2f, peces[0].transform.localPosition.z, 3);
        Rewind(5);
        Assert.Equal(1.0f, peces[0].transform.localPosition.z, 3);
        Rewind(5);
        Assert.Equal(0.8f, peces[0].transform.localPosition.z, 3);
        Assert.True(prop.GetDestruibleController().alreadyDestruit);
        NoExceptions();
    }

    [Fact]
    public void MomentumWaitsForABrokenPropInReach()
    {
        Player();
        prop = Arena.RewindProp("Barril", new Vector3(0f, 0f, 2f), 2);
        Driver.Frame(2);
        var reach = player.GetMomentum();
        Tap(KeyCode.R);
        // An intact prop in reach does not start momentum.
        Driver.Trigger(reach.GetComponent<Collider>(), prop.GetComponent<Collider>());
        Tap(KeyCode.R);
        Assert.False(reach.IsControllingMomentum());

        prop.GetDestruibleController().DestruirObjecte();
        // A piece leaving the reach leaves nothing to rewind. Once a piece enters, R starts
        // momentum and its effect.
        Driver.Trigger(reach.GetComponent<Collider>(), prop.ftBodies[0].GetComponent<Collider>(), false);
        Tap(KeyCode.R);
        Assert.False(reach.IsControllingMomentum());
        Driver.Trigger(reach.GetComponent<Collider>(), prop.ftBodies[0].GetComponent<Collider>());
        Tap(KeyCode.R);
        Assert.True(reach.IsControllingMomentum());
        Assert.True(reach.MomentumEffect.isPlaying);
        NoExceptions();
    }

    [Fact]
    public void APropStaysInReachWhileOneOfItsPiecesIs()
    {
        Player();
        BreakProp();
        var reach = player.GetMomentum().GetComponent<Collider>();
        // One piece entering and another leaving keeps the prop in reach, so momentum starts.
        Driver.Trigger(reach, peces[1].GetComponent<Collider>());
        Driver.Trigger(reach, peces[0].GetComponent<Collider>(), false);
        Tap(KeyCode.R);
        Assert.True(player.GetMomentum().IsControllingMomentum());
        NoExceptions();
    }
}
