/*
 * Stages fistfights between a player fighter and a bandit, built by Arena and stepped by Driver.
 * Each test checks animator parameters, logged damage, skill experience, floodies, charge levels
 * and object lifetimes against values worked out in the test. Duel fills the shared player and
 * enemy fields that each test starts from. A blow counts only when Swing has opened the strike
 * window before Punch drives a fist into the target's upper torso, and Hits tallies those blows
 * from the log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Melee hits, floodies life and death, the ultimate attack, dismemberment.</summary>
public class CombatTests : SceneTest
{
    EsserViuController player, enemy;

    /// <summary>
    /// Lays a floor, puts the player at the origin and the bandit one unit ahead on z, within reach
    /// of a forward fist, then runs one second before any test step.
    /// </summary>
    void Duel()
    {
        Arena.Floor();
        player = Arena.Fighter("Medieler", Vector3.zero, true);
        enemy = Arena.Fighter("Bandit", new Vector3(0f, 0f, 1f), false);
        Driver.Seconds(1f);
    }

    static Animator Anim(EsserViuController e) => e.GetComponent<Animator>();
    static Collider Part(EsserViuController e, string name) => e.transform.Find(name).GetComponent<Collider>();
    static AtributsStruct Skill(EsserViuController e, TipusAtributsEsserViu a) => e.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, a);
    /// <summary>
    /// Counts the lines in Driver.Logs that start with Has causat, one per blow that dealt damage.
    /// </summary>
    static int Hits => Driver.Logs.Count(l => l.StartsWith("Has causat"));

    static void Click(string control)
    {
        Driver.Press(control);
        Driver.Frame();
        Driver.Release(control);
    }

    /// <summary>The fist swings 200/60 forward in one frame (speed 200) and lands on the target's body.</summary>
    static void Punch(EsserViuController from, EsserViuController to, string fist = "PunyDret")
    {
        var f = from.transform.Find(fist);
        f.position += Vector3.forward * (200f / 60f);
        Driver.Frame();
        // The contact is reported after the frame that carries the move, the order the 200 speed
        // check in the first test relies on.
        Driver.Collide(f.GetComponent<Collider>(), Part(to, "Esquelet/OsTroncSuperior"), f.position);
    }

    static void Swing(EsserViuController e)
    {
        // Values 0 then 1 on ActivarAtacantArma; the tests show that a punch without this is not
        // counted, and that each new Swing lets the same target be hit again.
        Driver.AnimationEvent(e, "ActivarAtacantArma", 0);
        Driver.AnimationEvent(e, "ActivarAtacantArma", 1);
    }

    /// <summary>
    /// Checks one punch end to end: combo counter, impact speed, damage line, one point of força
    /// experience, the bandit's hit reaction, and the attacker's animator slowing and then easing
    /// back to speed 25.
    /// </summary>
    [Fact]
    public void APunchTakesFloodiesByTheFormulaAndFreezesTheSwing()
    {
        Duel();
        var anim = Anim(player);
        float life = enemy.GetFloodies().GetCurrentFloodies();
        int xp = Skill(player, TipusAtributsEsserViu.força).ExperienciaAcumulada;
        Click("<Mouse>/leftButton");
        Assert.Equal(1, anim.GetInteger("ComboLluita"));

        Driver.AnimationEvent(player, "ActivarAtacantArma", 1);
        Punch(player, enemy);
        float speed = player.transform.Find("PunyDret").GetComponent<ImpacteArma>().CalcularVelocitatImpacte(null).magnitude;
        Assert.Equal(200f, speed, 2);
        // Damage is (força + destresa) × (precisio / 10) × speed / 100, rounded up; with força 10,
        // destresa 10, precisio 10 and speed 200 that is 20 × 1 × 2 = 40.
        float eficacia = (Skill(player, TipusAtributsEsserViu.força).ValorFinal + Skill(player, TipusAtributsEsserViu.destresa).ValorFinal)
            * (Skill(player, TipusAtributsEsserViu.precisio).ValorFinal / 10f) * speed / 100f;
        int dany = (int)Math.Ceiling(eficacia);
        Assert.Contains("Has causat: " + dany + " de DANY!", Driver.Logs);
        Assert.Equal(xp + 1, Skill(player, TipusAtributsEsserViu.força).ExperienciaAcumulada);
        Assert.True(anim.speed < 1f);
        Assert.True(Anim(enemy).GetBool("isHitted"));
        Assert.InRange(Anim(enemy).GetInteger("hitDirection"), 1, 4);

        // One frame after the contact the bandit's floodies have fallen by exactly the logged
        // damage.
        Driver.Frame();
        Assert.Equal(life - dany, enemy.GetFloodies().GetCurrentFloodies());
        // After 48 frames the speed is still below 25, and after 50 it is exactly 25.
        Driver.Frame(47);
        Assert.True(anim.speed < 25f);
        Driver.Frame(2);
        Assert.Equal(25f, anim.speed);

        // With the combo window opened by CheckComboChain, a second click moves ComboLluita to 2.
        Driver.AnimationEvent(player, "CheckComboChain", 1);
        Click("<Mouse>/leftButton");
        Assert.Equal(2, anim.GetInteger("ComboLluita"));
        NoExceptions();
    }

    [Fact]
    public void EachTargetCountsOnceASwingAndOnlyWhileTheArmStrikes()
    {
        Duel();
        Punch(player, enemy);
        // No Swing yet, so this punch falls outside the strike window and nothing is logged.
        Assert.Equal(0, Hits);

        Swing(player);
        Punch(player, enemy);
        // The left fist reaches the same target in the same swing and is not counted again.
        Punch(player, enemy, "PunyEsquerre");
        Assert.Equal(1, Hits);
        // The single counted hit leaves currentChargingLevel at 1.
        Assert.Equal(1, player.GetMedielerController().GetUltimateAttack().currentChargingLevel);

        Swing(player);
        Punch(player, enemy, "PunyEsquerre");
        Assert.Equal(2, Hits);
        NoExceptions();
    }

    /// <summary>
    /// While the player holds the guard, the enemy's blow deals no damage and gives the defender
    /// one point of resistencia experience. It advances ContraAtac from 1 to 2 and puts the hit
    /// reaction on the attacker, whose ultimate stays uncharged.
    /// </summary>
    [Fact]
    public void ABlockedHitCostsNoFloodiesAndTurnsIntoACounter()
    {
        Duel();
        var anim = Anim(player);
        int xp = Skill(player, TipusAtributsEsserViu.resistencia).ExperienciaAcumulada;
        // Press without Release keeps the guard up for the rest of the test.
        Driver.Press("<Mouse>/rightButton");
        Driver.Frame();
        Assert.Equal(1, anim.GetInteger("ContraAtac"));
        Assert.True(player.EstaDefensant());

        Swing(enemy);
        Punch(enemy, player);
        Assert.Equal(0, Hits);
        Assert.Equal(xp + 1, Skill(player, TipusAtributsEsserViu.resistencia).ExperienciaAcumulada);
        Assert.Equal(2, anim.GetInteger("ContraAtac"));
        Assert.False(anim.GetBool("isHitted"));
        Assert.True(Anim(enemy).GetBool("isHitted"));
        Assert.InRange(Anim(enemy).GetInteger("hitDirection"), 1, 4);
        Assert.Equal(0, enemy.GetMedielerController().GetUltimateAttack().currentChargingLevel);
        NoExceptions();
    }

    /// <summary>
    /// Same block as above, but checks that the defender leaves the guard, both in EstaDefensant
    /// and in its animator integer, and shows no hit reaction of its own.
    /// </summary>
    [Fact]
    public void ACounterBreaksTheDefendersGuardWithoutAHitReactionOfItsOwn()
    {
        Duel();
        Driver.Press("<Mouse>/rightButton");
        Driver.Frame();
        Swing(enemy);
        Punch(enemy, player);
        Assert.False(player.EstaDefensant());
        Assert.Equal(0, Anim(player).GetInteger("EstaDefensant"));
        Assert.False(Anim(player).GetBool("isHitted"));
        Assert.True(Anim(enemy).GetBool("isHitted"));
        NoExceptions();
    }

    /// <summary>
    /// A left-fist hit moves the MedielerController camera for a frame, and the camera is back at
    /// rest within 0.3 seconds.
    /// </summary>
    [Fact]
    public void EitherFistShakesTheCameraItHolds()
    {
        Duel();
        var camera = player.GetMedielerController().cameraMediepolys.transform;
        var rest = camera.position;
        Swing(player);
        Punch(player, enemy, "PunyEsquerre");
        Driver.Frame();
        Assert.NotEqual(rest, camera.position);
        Driver.Seconds(0.3f);
        Assert.Equal(rest, camera.position);
        NoExceptions();
    }

    /// <summary>
    /// Drains the floodies clock from full to empty: a quarter loss lowers the sand and moves the
    /// skin cutoff, and zero ragdolls the body, drops an essence and destroys the fighter.
    /// </summary>
    [Fact]
    public void DamageLowersTheSandAndAtZeroTheBodyRagdollsLeavesItsEssenceAndGoes()
    {
        Duel();
        var clock = enemy.GetFloodies();
        // MaxFloodies scales with constitucio; for example, constitucio 5 gives 50000.
        Assert.Equal(10000f * Skill(enemy, TipusAtributsEsserViu.constitucio).ValorFinal, clock.MaxFloodies);
        var skin = enemy.transform.Find("Pell").GetComponent<SkinnedMeshRenderer>().material;
        clock.RestaFloodies(clock.MaxFloodies / 4f);
        // Ten frames in, _Cutoff is below 99; ten seconds later it is back above 99.9.
        Driver.Frame(10);
        Assert.True(skin.GetFloat("_Cutoff") < 99f);
        Driver.Seconds(10f);
        Assert.Equal(0.75f * clock.MaxFloodies, clock.GetCurrentFloodies());
        // A quarter of the max gone shows as sand level 80, not 75, checked to one decimal place.
        Assert.Equal(80f, clock.GetSandLevel(), 1);
        Assert.True(skin.GetFloat("_Cutoff") > 99.9f);

        clock.RestaFloodies(clock.MaxFloodies);
        Driver.Frame();
        Assert.True(enemy.GetRagdollController().IsDead);
        Assert.False(Anim(enemy).enabled);
        Assert.NotNull(GameObject.Find("EsenciaFloodies(Clone)"));
        // Unity's overloaded == reports a destroyed object as null, so these two checks put the
        // removal between 4.5 and 5.5 seconds after death.
        Driver.Seconds(4.5f);
        Assert.False(enemy == null);
        Driver.Seconds(1f);
        Assert.True(enemy == null);
        NoExceptions();
    }

    /// <summary>
    /// A hit that takes the last floodie does not ragdoll at once: the bandit stays alive with
    /// killing set until its IsDead animation event fires, and a second IsDead event drops no
    /// further essence.
    /// </summary>
    [Fact]
    public void AKillingBlowWaitsForTheHitAnimationAndTheEssenceDropsOnce()
    {
        Duel();
        // Leaves one floodie, so the next counted punch is lethal.
        enemy.GetFloodies().RestaFloodies(enemy.GetFloodies().MaxFloodies - 1f);
        Driver.Frame();
        Swing(player);
        Punch(player, enemy);
        Driver.Frame(3);
        Assert.False(enemy.GetRagdollController().IsDead);
        Assert.True(enemy.GetMedielerController().killing);

        Driver.AnimationEvent(enemy, "IsDead", 0);
        Assert.True(enemy.GetRagdollController().IsDead);
        // After this rename, a Find for the clone name can only succeed if the second event spawns
        // a new essence.
        GameObject.Find("EsenciaFloodies(Clone)").name = "Recollida";
        enemy.GetRagdollController().DisableRagdoll();
        Driver.AnimationEvent(enemy, "IsDead", 1);
        Assert.True(enemy.GetRagdollController().IsDead);
        Assert.Null(GameObject.Find("EsenciaFloodies(Clone)"));
        NoExceptions();
    }

    /// <summary>
    /// With drain off, only sand touching the player refills the player. A pickup on the enemy
    /// leaves both the clock and the pickup as they were, a default pickup on the player adds 500
    /// and is destroyed, and a pickup of -300 subtracts.
    /// </summary>
    [Fact]
    public void SandRefillsOnlyALivingPlayerAndNegativeSandHurts()
    {
        Duel();
        var clock = player.GetFloodies();
        // Turning consumeixArena off stops the drain that the last sand test shows, so only the
        // pickups change floodies.
        clock.consumeixArena = false;
        clock.RestaFloodies(2000f);
        Driver.Frame();
        float life = clock.GetCurrentFloodies();
        var onEnemy = Arena.Sand(enemy.transform.position);
        Driver.Collide(onEnemy.GetComponent<Collider>(), Part(enemy, "Esquelet/OsTroncSuperior"), enemy.transform.position);
        var sand = Arena.Sand(player.transform.position);
        Driver.Collide(sand.GetComponent<Collider>(), Part(player, "Esquelet/OsTroncSuperior"), player.transform.position);
        Driver.Frame();
        Assert.Equal(life + 500f, clock.GetCurrentFloodies());
        Assert.True(sand == null);
        Assert.False(onEnemy == null);

        var poison = Arena.Sand(player.transform.position, -300);
        Driver.Collide(poison.GetComponent<Collider>(), Part(player, "Esquelet/OsTroncSuperior"), player.transform.position);
        Driver.Frame();
        // 500 − 300 leaves the player 200 above the reading taken before the pickups.
        Assert.Equal(life + 200f, clock.GetCurrentFloodies());
        NoExceptions();
    }

    /// <summary>
    /// After a quarter loss, a refill of a tenth of the max raises the eased sand level by 8. This
    /// agrees with the 80 after a quarter loss: 0.8 level points per percent of MaxFloodies.
    /// </summary>
    [Fact]
    public void ASandRefillEasesTheSandUpToItsTarget()
    {
        Duel();
        var clock = player.GetFloodies();
        clock.consumeixArena = false;
        clock.RestaFloodies(clock.MaxFloodies / 4f);
        Driver.Seconds(10f);
        float level = clock.GetSandLevel();
        var sand = Arena.Sand(player.transform.position, (int)(clock.MaxFloodies / 10f));
        Driver.Collide(sand.GetComponent<Collider>(), Part(player, "Esquelet/OsTroncSuperior"), player.transform.position);
        Driver.Seconds(10f);
        Assert.Equal(level + 8f, clock.GetSandLevel(), 1);
        NoExceptions();
    }

    /// <summary>
    /// With drain left on, floodies keep falling frame by frame, both after a hit has eased and
    /// after a refill has eased.
    /// </summary>
    [Fact]
    public void ThePlayersSandDrainsAgainOnceAHitOrARefillHasEased()
    {
        Duel();
        var clock = player.GetFloodies();
        clock.RestaFloodies(clock.MaxFloodies / 4f);
        Driver.Seconds(10f);
        float life = clock.GetCurrentFloodies();
        Driver.Frame();
        Assert.True(clock.GetCurrentFloodies() < life);
        clock.SumaFloodies(clock.MaxFloodies / 10f);
        Driver.Seconds(10f);
        life = clock.GetCurrentFloodies();
        Driver.Frame();
        Assert.True(clock.GetCurrentFloodies() < life);
        NoExceptions();
    }

    /// <summary>
    /// Fifty counted hits leave chargingLevel at 0, and the fifty-first raises it to 10 along with
    /// its transition and glow. Charging moves the hand emitter, the release adds 75 % of força
    /// rounded up, and after the ground smash the emitter stops, the counters sum to 0 and the next
    /// strike restores força.
    /// </summary>
    [Fact]
    public void FiftyOneHitsChargeTheUltimateAndItsReleaseStrengthensOneSwing()
    {
        Duel();
        var ult = player.GetMedielerController().GetUltimateAttack();
        var glow = Arena.ChargeGlow(ult.gameObject);
        // The glow built by Arena becomes the level 1 charge effect, so its two meshes show which
        // state is active.
        ult.ChargeLvl1 = glow;
        int força = Skill(player, TipusAtributsEsserViu.força).ValorFinal;
        for (int i = 0; i < 50; i++)
        {
            Swing(player);
            Punch(player, enemy);
        }
        Assert.Equal(0, ult.chargingLevel);
        Swing(player);
        Punch(player, enemy);
        Assert.Equal(10, ult.chargingLevel);
        Assert.True(ult.TransitionLvl1.isPlaying);
        Assert.True(glow.currentSmrCharge.gameObject.activeSelf);
        Assert.False(glow.smr.gameObject.activeSelf);

        Driver.AnimationEvent(player, "ActivarAtacantArma", 0);
        var emissor = ult.GetComponentInChildren<HandEmmiter>().transform;
        var lloc = emissor.position;
        // The ChargingUltimateAttack event starts the power-up effect, and the emitter has moved
        // by the next frame.
        Driver.AnimationEvent(ult, "ChargingUltimateAttack");
        Assert.True(ult.chargingPowerUp.isPlaying);
        Driver.Frame();
        Assert.NotEqual(lloc, emissor.position);
        força = Skill(player, TipusAtributsEsserViu.força).ValorFinal;
        Driver.Press("<Keyboard>/leftShift");
        Click("<Mouse>/leftButton");
        // Logged force is força + ceil(força × 0.75); for força 20 that is 20 + 15 = 35.
        Assert.Contains(Driver.Logs, l => l.StartsWith(" Força ATAC Definitiu") && l.EndsWith(": " + (força + (int)Math.Ceiling(força * 0.75f))));
        Assert.Equal(10, Anim(player).GetInteger("UltimateAttack"));
        Assert.True(Anim(player).GetBool("EfectuarUltimateAtac"));
        Assert.True(glow.smr.gameObject.activeSelf);
        Assert.True(ult.ChargeLvl2.psBlow.isPlaying);
        Assert.False(ult.chargingPowerUp.isPlaying);
        Driver.AnimationEvent(ult, "SmashGround");
        Assert.True(ult.smashGround.isPlaying);
        lloc = emissor.position;
        Driver.Frame();
        Assert.Equal(lloc, emissor.position);
        Assert.Equal(0, ult.chargingLevel + ult.currentChargingLevel);

        // The next strike event brings força back to the value read before the release.
        Driver.AnimationEvent(player, "ActivarAtacantArma", 0);
        Assert.Equal(força, Skill(player, TipusAtributsEsserViu.força).ValorFinal);
        NoExceptions();
    }

    /// <summary>
    /// Eighteen direct calls to CarregarAttackDefinitiu with 10 settle chargingLevel at 30. There
    /// the level 3 effect plays with sound and pushes a loose rigidbody away, but not the player's
    /// own hand; the release then adds three times força.
    /// </summary>
    [Fact]
    public void TheChargeClimbsTo30WhereItBlastsAndSoundsAndTheReleaseTriplesForce()
    {
        Duel();
        var ult = player.GetMedielerController().GetUltimateAttack();
        // A loose box two units along x, to show the blast's push.
        var loose = new GameObject("Caixa");
        loose.transform.position = new Vector3(2f, 0.5f, 0f);
        loose.AddComponent<BoxCollider>();
        var box = loose.AddComponent<Rigidbody>();
        var hand = player.transform.Find("MaDreta").GetComponent<Rigidbody>();
        for (int i = 0; i < 18; i++)
        {
            ult.CarregarAttackDefinitiu(10);
        }
        Assert.Equal(30, ult.chargingLevel);
        Assert.True(ult.ChargeLvl3.ps.isPlaying);
        Assert.True(ult.ChargeLvl3.GetComponent<AudioSource>().isPlaying);
        Assert.True(box.velocity.x > 0f);
        Assert.Equal(Vector3.zero, hand.velocity);

        int força = Skill(player, TipusAtributsEsserViu.força).ValorFinal;
        ult.AtacarUltimateAttack();
        // Released at level 30, the skill reads força + 3 × força; for example, 12 becomes 48.
        Assert.Equal(força + 3 * força, Skill(player, TipusAtributsEsserViu.força).ValorFinal);
        Assert.Equal(30, Anim(player).GetInteger("UltimateAttack"));
        Assert.True(ult.breakGroundLeft.isPlaying);
        Assert.False(ult.ChargeLvl3.GetComponent<AudioSource>().isPlaying);
        NoExceptions();
    }

    /// <summary>
    /// After StopFX the test blacks the emission by hand and checks that nothing recolours it for
    /// half a second.
    /// </summary>
    [Fact]
    public void TheWeaponGlowPulsesOnlyWhileCharging()
    {
        Duel();
        var glow = Arena.ChargeGlow(player.gameObject);
        glow.StartFX();
        Driver.Seconds(0.5f);
        Assert.NotEqual(Color.black, glow.armaMat.GetColor("_EmissionColor"));
        glow.StopFX();
        glow.armaMat.SetColor("_EmissionColor", Color.black);
        Driver.Seconds(0.5f);
        Assert.Equal(Color.black, glow.armaMat.GetColor("_EmissionColor"));
    }

    /// <summary>
    /// Dismembering reveals the hidden cut copy, unparents it, copies the limb's hand pose into it
    /// and sets the arm mass to 3. It hides the original part, ragdolls both copy and owner, and
    /// removes the copy between 4.9 and 5.1 seconds later.
    /// </summary>
    [Fact]
    public void ACutLimbLeavesAPosedCopyThatGoesAfter5sAndTheOwnerRagdolls()
    {
        Duel();
        var part = Arena.Limb(enemy);
        var copy = part.PartTallada;
        Assert.False(copy.activeSelf);
        var hand = part.transform.Find("Ma");
        // The hand is moved and turned first, so a matching pose on the copy shows the pose was
        // copied.
        hand.position += Vector3.up * 0.3f;
        hand.rotation = Quaternion.Euler(0f, 0f, 40f);
        Driver.Frame();

        enemy.GetComponent<DesmembrarController>().DesmembrarEnemic();
        Assert.DoesNotContain(Driver.Logs, l => l.StartsWith("RagdollController.cs"));
        Assert.True(copy.activeInHierarchy);
        Assert.Null(copy.transform.parent);
        Assert.Equal(hand.position, copy.transform.Find("BraçDret/Ma").position);
        Assert.Equal(hand.rotation, copy.transform.Find("BraçDret/Ma").rotation);
        Assert.Equal(3f, copy.transform.Find("BraçDret").GetComponent<Rigidbody>().mass);
        Assert.False(part.gameObject.activeSelf);
        Assert.True(copy.GetComponent<RagdollController>().IsDead);
        Assert.True(copy.GetComponent<AudioSource>().isPlaying);
        Assert.True(enemy.GetRagdollController().IsDead);
        Driver.Seconds(4.9f);
        Assert.False(copy == null);
        Driver.Seconds(0.2f);
        Assert.True(copy == null);
        NoExceptions();
    }

    /// <summary>
    /// GetDireccioHit gives 4 for a foe ahead on +z, 2 for one behind even slightly off centre, and
    /// values summing to 4 for the two sides. With the player's floodies emptied and the foe's
    /// força raised by five times the player's resistencia, the true flag multiplies the side value
    /// by 100.
    /// </summary>
    [Fact]
    public void TheHitSideGivesTheReactionAndAStrongFoeOnAnEmptyBodyScalesIt()
    {
        Duel();
        var med = player.GetMedielerController();
        enemy.transform.position = new Vector3(0f, 0f, 2f);
        Assert.Equal(4, med.GetDireccioHit(enemy, false));
        enemy.transform.position = new Vector3(0f, 0f, -2f);
        Assert.Equal(2, med.GetDireccioHit(enemy, false));
        enemy.transform.position = new Vector3(0.5f, 0f, -2f);
        Assert.Equal(2, med.GetDireccioHit(enemy, false));
        enemy.transform.position = new Vector3(-2f, 0f, 0f);
        int left = med.GetDireccioHit(enemy, false);
        enemy.transform.position = new Vector3(2f, 0f, 0f);
        Assert.Equal(4 - left, med.GetDireccioHit(enemy, false));

        var força = Skill(enemy, TipusAtributsEsserViu.força);
        força.AfegirModificador("Prova", new modificadors { modificadorNom = "Prova", valor = 5 * Skill(player, TipusAtributsEsserViu.resistencia).ValorFinal });
        player.GetFloodies().RestaFloodies(player.GetFloodies().MaxFloodies * 2f);
        Driver.Frame();
        Assert.Equal((4 - left) * 100, med.GetDireccioHit(enemy, true));
    }

    /// <summary>
    /// A kinematic blade with a trap layer mask moves 100 × fixedDeltaTime in one frame, a speed of
    /// 100. Its contact takes between 100 and 101 floodies and triggers the hit reaction.
    /// </summary>
    [Fact]
    public void ATrapBladeTakesFloodiesAsFastAsItSweeps()
    {
        Duel();
        var blade = Inactive("Fulla");
        blade.AddComponent<BoxCollider>();
        blade.AddComponent<Rigidbody>().isKinematic = true;
        blade.AddComponent<ImpacteArma>().trampaLayer = 1 << Arena.Cos;
        blade.SetActive(true);
        float life = enemy.GetFloodies().GetCurrentFloodies();
        Driver.Frame();
        blade.transform.position += Vector3.right * (100f * Time.fixedDeltaTime);
        Driver.Frame();
        Driver.Collide(blade.GetComponent<Collider>(), Part(enemy, "Esquelet/OsTroncSuperior"), enemy.transform.position);
        Driver.Frame();
        Assert.InRange(enemy.GetFloodies().GetCurrentFloodies(), life - 101f, life - 100f);
        Assert.True(Anim(enemy).GetBool("isHitted"));
        NoExceptions();
    }
}
