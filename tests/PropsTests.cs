/*
 * Tests for breakable props, fires, bombs and the arena's trap and exit. Each test builds objects
 * with `Arena`, then drives frames, collisions, triggers and animation events through `Driver`
 * before asserting on component state. Every test ends by checking that no exceptions were
 * recorded. `Fallen` and `Bones` are shared helpers for reading part state and fighter bone
 * colliders. `Fall` drops a bomb by moving it one unit per frame, so a bomb explodes only when a
 * test sends its floor collision explicitly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Props break, fires burn, bombs blow up, traps turn and reset.</summary>
public class PropsTests : SceneTest
{
    /// <summary>
    /// A part counts as fallen only when it is flagged destroyed and its rigidbody has stopped
    /// being kinematic. A flagged part that is still held kinematic is reported as standing.
    /// </summary>
    static bool Fallen(DestruiblePart p) => p.AlreadyDestruit && !p.DestruiblePartRigidBody().isKinematic;

    /// <summary>
    /// Returns the collider on each `BoneController` under the fighter, in
    /// `GetComponentsInChildren` order. Tests use index 0 as a first body collider, and index 1 as
    /// the chest that the trap strikes.
    /// </summary>
    static Collider[] Bones(EsserViuController f) => f.GetComponentsInChildren<BoneController>().Select(b => b.GetComponent<Collider>()).ToArray();

    [Fact]
    public void FistHitsBreakAPropLevelByLevelUntilItCollapses()
    {
        // In every test here the last argument is true for the player fighter and false for the
        // other fighters.
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        // The fist is found by the child name "PunyDret". If that child is absent, `Find` returns
        // null and `GetComponent` then throws.
        var fist = player.transform.Find("PunyDret").GetComponent<Collider>();
        var atr = player.AtributController();
        int Skill(TipusAtributsEsserViu a) => atr.ObtenirHabilitats(TipusGrupSkill.Fisica, a).ValorFinal;
        // Expected damage of one punch is (força + destresa) × precisio / 10, rounded. The `10f`
        // makes this a float division, so the integer product is not truncated before rounding.
        int dany = Mathf.RoundToInt((Skill(TipusAtributsEsserViu.força) + Skill(TipusAtributsEsserViu.destresa)) * Skill(TipusAtributsEsserViu.precisio) / 10f);
        // Durability is set to four punches' worth, so three hits break the three levels and the
        // fourth collapses the prop. The 12 matches the 36 pieces expected at the end, three per
        // part.
        var prop = Arena.Prop("Barril", new Vector3(0f, 0f, 1f), 12, 4 * dany);
        // A single frame brings the prop up. After it, the prop's own colliders must be disabled
        // and every part kinematic.
        Driver.Frame();
        var parts = prop.GetComponentsInChildren<DestruiblePart>();
        var so = prop.GetComponent<AudioSource>();
        Assert.All(prop.GetComponents<Collider>(), c => Assert.False(c.enabled));
        Assert.All(parts, p => Assert.True(p.DestruiblePartRigidBody().isKinematic));
        var at = new Vector3(0f, 1f, 0.5f);
        // `Touch` always aims at the first part that is still standing, so each hit lands on
        // something breakable. The contact point `at` is later expected as the position of the
        // smoke puff.
        void Touch() => Driver.Collide(fist, parts.First(p => !Fallen(p)).GetComponent<Collider>(), at);
        // A full hit opens the attack with the two `ActivarAtacantArma` events, arguments 0 then
        // 1, before touching. The bare `Touch` below replays contact within the same swing.
        void Hit()
        {
            Driver.AnimationEvent(player, "ActivarAtacantArma", 0);
            Driver.AnimationEvent(player, "ActivarAtacantArma", 1);
            Touch();
        }

        // The levels are listed in breaking order: hit n must topple exactly the parts of the
        // first n levels.
        var nivells = new[] { TipusNivellsDestruccio.destruccioSuperficial, TipusNivellsDestruccio.destruccioEstructural, TipusNivellsDestruccio.destruccioVital };
        Assert.All(nivells, n => Assert.Contains(parts, p => p.tNivellDestruccio == n));
        // Worked case: after the second hit (`hit` = 1), superficial and structural parts are
        // fallen and vital parts stand. Exactly two `colpejar` clips have played, because the
        // repeated `Touch` of each swing adds none.
        for (int hit = 0; hit < 3; hit++)
        {
            Hit();
            // The same swing meets the prop again: it counts once.
            Touch();
            var fallen = nivells.Take(hit + 1).ToArray();
            Assert.All(parts, p => Assert.Equal(fallen.Contains(p.tNivellDestruccio), Fallen(p)));
            Assert.Equal(hit + 1, so.played.Count(c => c == prop.GetComponent<SoDestruccio>().colpejar));
        }
        // The log must report the durability the prop computed at start.
        Assert.Contains("durabilitat calculada! 25", Driver.Logs);
        // Some parts carry none of the three levels, so they are still standing after all three
        // level breaks.
        Assert.True(parts.Count(p => !Fallen(p)) > 0);
        // Every cloth vertex must have `maxDistance` at `float.MaxValue`, so no vertex is held to
        // its skinned position.
        Assert.All(prop.GetComponentInChildren<Cloth>().coefficients, c => Assert.Equal(float.MaxValue, c.maxDistance));
        // The smoke puff is expected exactly at the contact point of the last hit.
        Assert.Equal(at, prop.copFum.transform.position);
        Assert.False(prop.alreadyDestruit);

        // The fourth punch spends the remaining quarter of the durability and collapses the prop.
        Hit();
        Assert.True(prop.alreadyDestruit);
        Assert.All(parts, p => Assert.True(Fallen(p)));
        Assert.Equal("Trencar", so.played.Last().name);
        // After the collapse the prop's main collider is expected to be a trigger.
        Assert.True(prop.GetComponent<Collider>().isTrigger);
        // Every part shattered: hidden, its three pieces in its place.
        Assert.All(parts, p => Assert.False(p.GetComponent<MeshRenderer>().enabled));
        // The count is scene-wide: 12 parts with three pieces named "Tros" each gives 36.
        Assert.Equal(36, Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "Tros"));
        NoExceptions();
    }

    [Fact]
    public void AFighterWalkingThroughAFireLightsItAndPutsItOutOnLeaving()
    {
        // The fire and the fighter share the origin, so the fighter's bones can be fed straight
        // into the fire's trigger.
        var foc = Arena.Fire(Vector3.zero);
        var trigger = foc.GetComponent<Collider>();
        var body = Bones(Arena.Fighter("Medieler", Vector3.zero, true));
        var flames = foc.GetComponentsInChildren<ParticleSystem>();
        var light = foc.GetComponentInChildren<Light>();
        Driver.Frame();
        // The light stays off until a body enters.
        Assert.False(light.enabled);

        // Two bones of one fighter enter, and three frames then let the flames and light start.
        Driver.Trigger(trigger, body[0]);
        Driver.Trigger(trigger, body[1]);
        Driver.Frame(3);
        Assert.All(flames, f => Assert.True(f.isPlaying));
        Assert.True(light.enabled);
        // Intensity is only checked to lie between 1.7 and 2.3, so the exact value may vary from
        // frame to frame.
        Assert.InRange(light.intensity, 1.7f, 2.3f);

        // The fire tracks each collider separately: when one bone leaves, the fire stays lit while
        // the other bone is still inside, and it goes out only when the last one leaves.
        Driver.Trigger(trigger, body[0], false);
        Assert.True(light.enabled);
        Driver.Trigger(trigger, body[1], false);
        Assert.All(flames, f => Assert.True(f.isStopped));
        Assert.False(light.enabled);
        NoExceptions();
    }

    /// <summary>
    /// Moves the bomb down 1 unit per frame while y &gt; 0.5. From 80 this takes 80 frames through
    /// y = 80, 79, …, 1, and stops at y = 1 without touching the floor.
    /// </summary>
    static void Fall(ControlBomba bomb, float from)
    {
        for (float y = from; y > 0.5f; y -= 1f)
        {
            bomb.transform.position = new Vector3(0f, y, 0f);
            Driver.Frame();
        }
    }

    [Fact]
    public void ABombDroppedFromHighScattersShrapnelAndThrowsTheFightersNearIt()
    {
        var floor = Arena.Floor();
        var near = Arena.Fighter("Bandit", new Vector3(3f, 0f, 0f), false);
        var far = Arena.Fighter("Lluny", new Vector3(0f, 0f, 15f), false);
        // The second argument acts as the blast radius (compare the third-of-radius test). The
        // fighter at x = 3 is inside a radius of 6, and the one at z = 15 is outside it.
        var bomb = Arena.Bomb(new Vector3(0f, 80f, 0f), 6f, 1f);
        Fall(bomb, 80f);
        int puffs = Object.FindObjectsOfType<ExplosioFum>().Length;
        // Only bounds are checked, so the number of smoke puffs may vary between runs.
        Assert.InRange(puffs, 2, 9);
        // `Single` demands exactly one fall-smoke clone, and the later assertions expect it near
        // the ground.
        var smoke = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "FumCaiguda(Clone)");
        Assert.True(smoke.isPlaying);
        Assert.True(smoke.transform.position.y < 2f);
        // Every splinter named "Estella" must be moving upward after the high fall.
        Assert.All(Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "Estella"), r => Assert.True(r.velocity.y > 0f));

        // The explosion happens on this floor collision, not on the fall itself.
        Driver.Collide(bomb.GetComponent<Collider>(), floor.GetComponent<Collider>(), new Vector3(0f, 0f, 0f));
        Assert.True(near.GetRagdollController().IsDead);
        // Some bone of the near fighter must be free, moving in +x (away from a bomb at the origin
        // toward a fighter at x = 3), with momentum under 100 (speed < 100 / mass).
        Assert.Contains(near.GetRagdollController().GetAllRigidBodyBones(), r => !r.isKinematic && r.velocity.x > 0f && r.velocity.magnitude < 100f / r.mass);
        Assert.False(far.GetRagdollController().IsDead);
        NoExceptions();
    }

    [Fact]
    public void ABombDismembersTheFightersWithinAThirdOfItsRadius()
    {
        var floor = Arena.Floor();
        var near = Arena.Limb(Arena.Fighter("Bandit", new Vector3(2f, 0f, 0f), false));
        var far = Arena.Limb(Arena.Fighter("Lluny", new Vector3(5f, 0f, 0f), false));
        // A radius of 9 gives a third of 3. The fighter at x = 2 lies within it and loses its
        // limb, while the one at x = 5 is killed but keeps the limb.
        var bomb = Arena.Bomb(new Vector3(0f, 0.5f, 0f), 9f, 1f);
        Driver.Frame();
        Driver.Collide(bomb.GetComponent<Collider>(), floor.GetComponent<Collider>(), Vector3.zero);
        Driver.Frame(2);
        // Dismemberment shows the cut piece and hides the limb's own object.
        Assert.True(near.PartTallada.activeInHierarchy && !near.gameObject.activeSelf);
        Assert.True(far.GetComponentInParent<RagdollController>().IsDead);
        Assert.True(!far.PartTallada.activeInHierarchy && far.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void TheTrapKeepsItsVariantTurnsHurtsAFighterAndIsResetWhenAFighterLeavesTheArena()
    {
        // The exit's trap is created alongside it, which is why `FindObjectOfType` is used to
        // fetch it. The fighter starts at the exit's position.
        var sortir = Arena.Exit(new Vector3(0f, 0f, -10f), TipusImpacte.Esmicolar);
        var trampa = Object.FindObjectOfType<TrampesController>();
        var fighter = Arena.Fighter("Medieler", new Vector3(0f, 0f, -10f), true);
        var body = Bones(fighter);
        Driver.Frame();
        // Only the trap variant named after the chosen impact type remains under the trap.
        Assert.Equal(new[] { "Esmicolar" }, trampa.GetComponentsInChildren<TipusTrampa>().Select(t => t.name));

        // The starting rotation is kept so the reset at the end can be checked.
        var start = trampa.rbMecanisme.rotation;
        Driver.Seconds(0.5f);
        // The mace turns 2° per fixed step of 0.02 s. For example, a `fixedTime` of 0.5 gives 25
        // steps and 50°, checked to two decimals.
        Assert.Equal(Quaternion.Euler(0f, 0f, 2f * Time.fixedTime / 0.02f).eulerAngles.z, trampa.rbMecanisme.rotation.eulerAngles.z, 2);
        // In the next frame the turning mace meets the fighter's chest bone and takes floodies as
        // fast as it sweeps (2° a step at 1 from the hub: about 2.1).
        Driver.Frame();
        var maça = trampa.GetComponentInChildren<ImpacteArma>();
        // The speed is read before the collision and is used as the expected damage.
        float speed = maça.CalcularVelocitatImpacte(null).magnitude;
        float life = fighter.GetFloodies().GetCurrentFloodies();
        Driver.Collide(maça.GetComponent<Collider>(), body[1], body[1].transform.position);
        Driver.Frame();
        Assert.True(speed > 1f);
        // Worked range: a speed of about 2.1 has a ceiling of 3, so the fighter must lose 3 or 4
        // floodies.
        Assert.InRange(fighter.GetFloodies().GetCurrentFloodies(), life - Mathf.Ceil(speed) - 1f, life - Mathf.Ceil(speed));
        Assert.True(fighter.GetComponent<Animator>().GetBool("isHitted"));

        var porta = sortir.portaSortidaArenaD;
        var tancada = porta.position;
        // The right exit door is pushed 2 units off before a bone enters. The entry must snap it
        // back and make both exit doors kinematic while the entrance doors are left free.
        porta.position += new Vector3(2f, 0f, 0f);
        Driver.Trigger(sortir.GetComponent<Collider>(), body[0]);
        Assert.Equal(tancada, porta.position);
        Assert.True(porta.isKinematic && sortir.portaSortidaArenaE.isKinematic);
        Assert.False(sortir.entradaPortaDreta.isKinematic || sortir.entradaPortaEsquerra.isKinematic);
        Driver.Frame();
        // One frame after the reset the trap is back at its starting rotation.
        Assert.Equal(start, trampa.rbMecanisme.rotation);
        NoExceptions();
    }

    [Fact]
    public void ATrapHitInTheStepAfterAFrameWithoutOneStrikesWithItsLastStepsSpeed()
    {
        Arena.Exit(new Vector3(0f, 0f, -10f), TipusImpacte.Esmicolar);
        var trampa = Object.FindObjectOfType<TrampesController>();
        var fighter = Arena.Fighter("Medieler", new Vector3(0f, 0f, -10f), true);
        var chest = Bones(fighter)[1];
        Driver.Seconds(0.5f);
        float step;
        // Runs frames until one passes without any fixed step, meaning `fixedTime` is unchanged.
        // The scripted hit then lands in the first fixed step after that empty frame.
        do { step = Time.fixedTime; Driver.Frame(); } while (Time.fixedTime != step);
        float life = fighter.GetFloodies().GetCurrentFloodies();
        // The coroutine waits for the next fixed update, then sends the mace's collision with the
        // chest.
        System.Collections.IEnumerator Hit()
        {
            yield return new WaitForFixedUpdate();
            Driver.Collide(trampa.GetComponentInChildren<ImpacteArma>().GetComponent<Collider>(), chest, chest.transform.position);
        }
        trampa.StartCoroutine(Hit());
        Driver.Frame();
        // Losing more than 1 floodie shows the hit carried a nonzero speed even though the
        // previous frame had no step.
        Assert.True(fighter.GetFloodies().GetCurrentFloodies() < life - 1f);
        NoExceptions();
    }

    [Fact]
    public void HitRules_NegativeHitsCountOneABigHitBreaksOnlyTheWorstLevelAndACollapsedPropTakesNoMore()
    {
        var prop = Arena.Prop("Caixa", Vector3.zero, 10, 120);
        Driver.Frame();
        var parts = prop.GetComponentsInChildren<DestruiblePart>();
        var atr = prop.CaracteristiquesObjecte();
        // A negative hit still costs one point: 120 becomes 119.
        prop.HittingObjecte(-5, Vector3.zero);
        Assert.Equal(119, atr.durabilitat);
        // 95 leaves 24. That is enough to break only the vital level, not all three, even though
        // the hit exceeds each level's share.
        prop.HittingObjecte(95, Vector3.zero);
        Assert.All(parts, p => Assert.Equal(p.tNivellDestruccio == TipusNivellsDestruccio.destruccioVital, Fallen(p)));
        // The remaining 24 brings durability to 0 and collapses the prop.
        prop.HittingObjecte(24, Vector3.zero);
        Assert.True(prop.alreadyDestruit);
        int sons = prop.GetComponent<AudioSource>().played.Count;
        // A hit on a collapsed prop keeps durability at 0 and plays no sound.
        prop.HittingObjecte(10, Vector3.zero);
        Assert.Equal(0, atr.durabilitat);
        Assert.Equal(sons, prop.GetComponent<AudioSource>().played.Count);

        // A prop with no sounds breaks its levels all the same.
        var muda = Arena.Prop("Pedra", Vector3.one, 10, 120);
        // The sound component is removed before the first frame, so the prop starts without it.
        Object.DestroyImmediate(muda.GetComponent<SoDestruccio>());
        Driver.Frame();
        muda.HittingObjecte(95, Vector3.zero);
        Assert.All(muda.GetComponentsInChildren<DestruiblePart>(), p => Assert.Equal(p.tNivellDestruccio == TipusNivellsDestruccio.destruccioVital, Fallen(p)));
        NoExceptions();
    }

    [Fact]
    public void PartRules_CollidersFollowColisionadorsFillsAndAnyPartMayJoinALevel()
    {
        // This prop is built with its last argument false, and all of its parts' colliders are
        // expected to stay disabled.
        var prop = Arena.Prop("Tanca", Vector3.zero, 4, 100, 30f, false);
        bool lastPicked = false;
        // Level assignment is drawn afresh for each prop. Across eight props, at least one must
        // give a level to the last part, which shows the draw can reach the final index.
        for (int i = 0; i < 8; i++)
        {
            var parts = Arena.Prop("Bota" + i, new Vector3(5f * i, 0f, 5f), 10, 100).GetComponentsInChildren<DestruiblePart>();
            Driver.Frame();
            lastPicked |= parts.Last().NivellDestruccioAssignat;
        }
        Assert.All(prop.GetComponentsInChildren<DestruiblePart>(), p => Assert.False(p.GetComponent<Collider>().enabled));
        Assert.True(lastPicked);

        // Levels drawn for more parts than there are share out every part, and the prop starts.
        var sac = Arena.Prop("Sac", new Vector3(0f, 0f, 10f), 15, 100, 100f).GetComponentsInChildren<DestruiblePart>();
        Driver.Frame();
        // With a fraction of 100, every part must end up assigned to a level.
        Assert.All(sac, p => Assert.True(p.NivellDestruccioAssignat));
        NoExceptions();
    }

    [Fact]
    public void FireRules_BurnsUntilTheLastCharacterLeavesAndIgnoresOtherLayers()
    {
        var foc = Arena.Fire(Vector3.zero);
        var trigger = foc.GetComponent<Collider>();
        var a = Arena.Fighter("Medieler", Vector3.zero, true);
        var b = Bones(Arena.Fighter("Bandit", Vector3.one, false));
        var light = foc.GetComponentInChildren<Light>();
        // The fighter's sphere collider is not a bone, so the fire ignores it and stays dark.
        Driver.Trigger(trigger, a.GetComponentInChildren<SphereCollider>());
        Assert.False(light.enabled);
        var ca = Bones(a);
        // Bones of two fighters enter. The first fighter's leaving keeps the fire lit, and only
        // the last leaving puts it out and stops the particles.
        Driver.Trigger(trigger, ca[0]);
        Driver.Trigger(trigger, b[0]);
        Driver.Trigger(trigger, ca[0], false);
        Assert.True(light.enabled);
        Driver.Trigger(trigger, b[0], false);
        Assert.False(light.enabled);
        Assert.All(foc.GetComponentsInChildren<ParticleSystem>(), f => Assert.True(f.isStopped));
        NoExceptions();
    }

    [Fact]
    public void BombRules_AMidHeightFallOnlySmokesAndTheBombGoesOffOnce()
    {
        var floor = Arena.Floor();
        var fighter = Arena.Fighter("Bandit", new Vector3(0f, 0f, 12f), false);
        // A drop from 60 is mid-height: it raises fall smoke but no explosion puffs.
        var bomb = Arena.Bomb(new Vector3(0f, 60f, 0f), 6f, 1f);
        Fall(bomb, 60f);
        Driver.Frame(3);
        Assert.Empty(Object.FindObjectsOfType<ExplosioFum>());
        var smoke = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "FumCaiguda(Clone)");
        Assert.True(smoke.isPlaying && smoke.transform.position.y < 2f);

        // The fighter at z = 12 is outside the radius of 6 and survives the blast.
        Driver.Collide(bomb.GetComponent<Collider>(), floor.GetComponent<Collider>(), Vector3.zero);
        Assert.False(fighter.GetRagdollController().IsDead);
        // Moved inside the radius, the fighter still survives a second floor collision, because
        // the bomb goes off only once.
        fighter.transform.position = new Vector3(2f, 0f, 0f);
        Driver.Collide(bomb.GetComponent<Collider>(), floor.GetComponent<Collider>(), Vector3.zero);
        Assert.False(fighter.GetRagdollController().IsDead);
        NoExceptions();
    }

    [Fact]
    public void ExitRules_OnlyABodyOnItsFirstEntryResetsTheDoorsAndAnAnticlockwiseTrapTurnsBack()
    {
        var sortir = Arena.Exit(Vector3.zero, TipusImpacte.Tallar);
        var trampa = Object.FindObjectOfType<TrampesController>();
        // The trap is set anticlockwise before the first frame, so its angle falls from 360.
        trampa.rotarHorari = false;
        var fighter = Arena.Fighter("Medieler", Vector3.zero, true);
        var porta = sortir.portaSortidaArenaE;
        var tancada = porta.position;
        Driver.Frame(3);
        // The expected angle is 360 − 2° × the number of fixed steps. For example, 5 steps give
        // 350°.
        Assert.Equal(360f - 2f * Mathf.Round(Time.fixedTime / 0.02f), trampa.rbMecanisme.rotation.eulerAngles.z, 2);

        porta.position += Vector3.left;
        // The sphere collider is not a body bone, so the displaced left door stays free.
        Driver.Trigger(sortir.GetComponent<Collider>(), fighter.GetComponentInChildren<SphereCollider>());
        Assert.False(porta.isKinematic);
        // A bone's first entry resets the door to its closed position.
        Driver.Trigger(sortir.GetComponent<Collider>(), Bones(fighter)[0]);
        Assert.Equal(tancada, porta.position);
        porta.position += Vector3.left;
        // A body-layer collider entering again leaves the door displaced, because only a first
        // entry resets.
        Driver.Trigger(sortir.GetComponent<Collider>(), fighter.GetComponentsInChildren<Collider>().First(c => c.gameObject.layer == Arena.Cos));
        Assert.NotEqual(tancada, porta.position);
        NoExceptions();
    }
}
