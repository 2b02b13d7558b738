/*
 * Builds small scenes through the Arena helpers, then drives frames, seconds, animation events,
 * trigger contacts and input through Driver, and asserts on what the scene's components did to
 * spells, targeting, cameras, spawners, enemy AI and golems. Each test ends with NoExceptions().
 * Enemic and Os are shared shortcuts: one places an enemy fighter, and the other fetches a bone
 * collider that stands in for a body touching a trigger.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Spells, targets and cameras, enemies born in waves and zones, golems.</summary>
public class MagicTests : SceneTest
{
    /// <summary>
    /// Places a "Bandit" fighter with the last argument false, as every enemy here is built, while
    /// the player passes true.
    /// </summary>
    static EsserViuController Enemic(Vector3 at) => Arena.Fighter("Bandit", at, false);

    /// <summary>
    /// Resolves the path "Esquelet/&lt;bone&gt;" under the fighter, "OsTroncSuperior" by default; a
    /// wrong bone name makes Find return null and the GetComponent call throw.
    /// </summary>
    static Collider Os(EsserViuController evc, string os = "OsTroncSuperior") => evc.transform.Find("Esquelet/" + os).GetComponent<Collider>();

    [Fact]
    public void AirSpellGrowsWhileChargedAndItsBlastHitsEachEnemyOnceAndPushesLooseBodies()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        Enemic(new Vector3(0f, 0f, 3f));
        // A loose rigidbody of mass 2 one unit above the caster, well inside the blast radius, to
        // measure the push.
        var caixa = new GameObject("Caixa") { layer = Arena.Cos };
        caixa.transform.position = new Vector3(0f, 1f, 0f);
        caixa.AddComponent<BoxCollider>();
        var rb = caixa.AddComponent<Rigidbody>();
        rb.mass = 2f;
        var magia = player.Magia();
        var preparacio = player.GetComponent<AtacArea>().prepararAttackArea;
        // One frame lets the scene's components run once before the first animation event arrives.
        Driver.Frame();

        // The first "AtacArea" event starts the charge, with atacMagic set to 1 while it lasts.
        Driver.AnimationEvent(player, "AtacArea");
        Assert.True(preparacio.isPlaying);
        Assert.Equal(1f, magia.atacMagic);
        // The assertions fix the charge after 49 more frames at radius 10 and Quantitat 150.
        Driver.Frame(49);
        Assert.Equal(10f, preparacio.GetFloat("radi"), 3);
        Assert.Equal(150f, preparacio.GetFloat("Quantitat"), 2);

        // A second "AtacArea" event releases the charge: exactly one blast appears with radiArea
        // equal to the charged radius, and the enemy 3 units away is logged once for 50 damage.
        Driver.AnimationEvent(player, "AtacArea");
        var blast = Object.FindObjectsOfType<AtacAreaController>().Single();
        Assert.Equal(10f, blast.explosio.GetFloat("radiArea"), 3);
        Assert.True(blast.explosio.isPlaying && !preparacio.isPlaying);
        Assert.Single(Driver.Logs, "Has causat: 50 de DANY!");
        // Mass 2 at radius 10: an impulse of 2 × 10 × 4 = 80, straight up from the centre.
        Assert.Equal(40f, rb.velocity.y, 2);
        // An impulse of 80 on mass 2 gives the asserted upward speed of 80 / 2 = 40, and atacMagic
        // drops back to 0 on release.
        Assert.Equal(0f, magia.atacMagic);
        // The blast is gone within 3.1 seconds; the == null check relies on Unity's equality,
        // which treats a destroyed object as null.
        Driver.Seconds(3.1f);
        Assert.True(blast == null);
        NoExceptions();
    }

    [Fact]
    public void BallRollsOnRaisedGroundSlowsAndHurtsTheFighterItTouches()
    {
        Arena.Floor().transform.position = Vector3.zero;
        var player = Arena.Fighter("Medieler", new Vector3(0f, 0.5f, 0f), true);
        var enemic = Enemic(new Vector3(0f, 0.5f, 6f));
        // Fire magic selects the ball spell that "DispararBoles" shoots.
        player.Magia().currentMagia = EnumTipusMagia.Foc;
        Driver.Frame();

        // Exactly one ball spawns, launched at 30 along the player's forward +z.
        Driver.AnimationEvent(player, "DispararBoles");
        var bola = Object.FindObjectsOfType<BolaMagica>().Single();
        var rb = bola.GetComponent<Rigidbody>();
        Assert.Equal(new Vector3(0f, 0f, 30f), rb.velocity);
        // After one second the ball still rolls at its launch height of 0.5, and its speed has
        // fallen somewhere between 10 and 29.
        Driver.Seconds(1f);
        Assert.Equal(0.5f, bola.transform.position.y, 3);
        Assert.InRange(rb.velocity.z, 10f, 29f);

        // Touching the caster's own "PunyDret" collider must not log damage; only the enemy's bone
        // below logs 50, and only once.
        Driver.Trigger(bola.GetComponent<Collider>(), player.transform.Find("PunyDret").GetComponent<Collider>());
        Assert.DoesNotContain(Driver.Logs, l => l.Contains("DANY"));
        Driver.Trigger(bola.GetComponent<Collider>(), Os(enemic));
        Assert.Single(Driver.Logs, "Has causat: 50 de DANY!");
        // The ball destroys itself within 4.1 seconds of being fired.
        Driver.Seconds(4.1f);
        Assert.True(bola == null);
        NoExceptions();
    }

    [Fact]
    public void AChargeStopsGrowingAtItsMaximumAndTiringReleasesIt()
    {
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var magia = player.Magia();
        var preparacio = player.GetComponent<AtacArea>().prepararAttackArea;
        // Lights the hand effects so that release can be checked to stop all of them.
        magia.ActivarMagiesMans(true);
        Driver.Frame();
        Driver.AnimationEvent(player, "AtacArea");
        // After 250 frames the radius is capped at 25, and atacMagic already reads 0 while the
        // charge is still held.
        Driver.Frame(250);
        Assert.Equal(25f, preparacio.GetFloat("radi"), 1);
        Assert.Equal(0f, magia.atacMagic);

        // A tiring "EstaCansat" event with argument 1 releases the held charge at its capped
        // radius, sets alterarMagia to -1 and stops every hand effect.
        Driver.AnimationEvent(player, "EstaCansat", 1);
        Assert.Equal(25f, Object.FindObjectsOfType<AtacAreaController>().Single().explosio.GetFloat("radiArea"), 1);
        Assert.Equal(0f, magia.atacMagic);
        Assert.Equal(-1f, magia.alterarMagia);
        Assert.All(magia.magiesMans, m => Assert.False(m.isPlaying));
        NoExceptions();
    }

    [Fact]
    public void TargetsInViewCycleUnderTheMarkerAndTheFocusCameraLeadsTheMove()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var cine = Arena.Cameres(player);
        var targets = player.GetMedielerTargets();
        var reach = targets.GetComponent<Collider>();
        // a is straight ahead, b ahead and to the side, darrere behind, and amagat ahead-left with
        // the wall at (-2, 0, 2), the midpoint of its line from the player.
        var a = Enemic(new Vector3(0f, 0f, 4f));
        var b = Enemic(new Vector3(3f, 0f, 4f));
        var darrere = Enemic(new Vector3(0f, 0f, -4f));
        var amagat = Enemic(new Vector3(-4f, 0f, 4f));
        var paret = new GameObject("Paret") { layer = Arena.Parets };
        paret.transform.position = new Vector3(-2f, 0f, 2f);
        paret.AddComponent<BoxCollider>();
        Driver.Frame();
        // All four enter the reach trigger, but only a and b are counted; the enemy behind and the
        // one behind the wall are left out.
        foreach (var e in new[] { a, b, darrere, amagat }) Driver.Trigger(reach, e.GetComponent<CharacterController>());
        Assert.Equal(2, targets.NumberOfTargets());
        // The single active marker sits 2.5 units above a, the first target in view.
        var marca = Object.FindObjectsOfType<FollowTargetEnemic>().Single(m => m.gameObject.activeInHierarchy);
        Assert.Equal(a.transform.position + Vector3.up * 2.5f, marca.transform.position);

        // Each target listed became the current one; the marker stayed on the first.
        Assert.Same(b, targets.CurrentTarget());
        // With two targets each Tab cycles b→a→b; the marker follows, and the camera target group
        // lists the player first, then the current target.
        foreach (var e in new[] { a, b })
        {
            Driver.Press("<Keyboard>/tab");
            Driver.Release("<Keyboard>/tab");
            Assert.Same(e, targets.CurrentTarget());
            Assert.Equal(e.transform.position + Vector3.up * 2.5f, marca.transform.position);
            Assert.Equal(new[] { player.transform, e.transform }, cine.targetGroup.m_Targets.Select(t => t.target));
        }

        // The middle button gives the focus camera priority 10 and drops the player camera to 0.
        Driver.Press("<Mouse>/middleButton");
        Assert.Equal((10, 0), (cine.cameraFocus.Priority, cine.cameraMedieler.Priority));
        Assert.Same(cine.cameraFocus, cine.ActiveCamera);
        // The focus camera faces +x, so pressing forward turns the player towards a yaw of 90.
        cine.cameraFocus.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Driver.Press("<Keyboard>/WASD", new Vector2(0f, 1f));
        // Two seconds are 120 frames at 1/60 s. The yaw closes 0.5/60 of the gap each frame, so 90
        // × (1 − (1 − 1/120)^120) ≈ 90 × 0.634 ≈ 57 degrees.
        Driver.Seconds(2f);
        // Turning at turnSpeed 0.5 a second towards the focus camera's forward.
        Assert.Equal(90f * (1f - Mathf.Pow(1f - 0.5f / 60f, 120)), player.transform.eulerAngles.y, 0);
        NoExceptions();
    }

    [Fact]
    public void WithoutTargetsNextAndFocusChangeNothingAndACombatTurnsToTheTarget()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var cine = Arena.Cameres(player);
        Driver.Frame();
        // With no targets, neither Tab nor the middle button changes which camera is live.
        Driver.Press("<Keyboard>/tab");
        Driver.Press("<Mouse>/middleButton");
        Assert.Same(cine.cameraMedieler, cine.ActiveCamera);
        Assert.Equal((0, 10), (cine.cameraFocus.Priority, cine.cameraMedieler.Priority));

        // Rested, the player turns to its target at turnSpeed 0.5 a second while the combo lasts.
        var enemic = Enemic(new Vector3(3f, 0f, 3f));
        Driver.Trigger(player.GetMedielerTargets().GetComponent<Collider>(), enemic.GetComponent<CharacterController>());
        Driver.Seconds(2f);
        // The target at (3, 0, 3) lies at yaw 45, so the same 120-frame easing gives about 45 ×
        // 0.634 ≈ 28.5 degrees.
        Driver.Press("<Mouse>/leftButton");
        Driver.Seconds(2f);
        Assert.Equal(45f * (1f - Mathf.Pow(1f - 0.5f / 60f, 120)), player.transform.eulerAngles.y, 0);
        NoExceptions();
    }

    [Fact]
    public void CamerasKeepOffWallsOrbitTheirTargetAndLookAtWhatTheirArcCrosses()
    {
        // The rig stays inactive until CamPos and the mask are set, so its component sees them
        // when enabled.
        var rig = Inactive("Camera");
        var camPos = new GameObject("CamPos").transform;
        var collisions = rig.AddComponent<CameraCollisions>();
        collisions.CamPos = camPos;
        // Only Ground-layer colliders count as walls for the rig.
        collisions.destruibleParets = 1 << Arena.Ground;
        rig.SetActive(true);
        // With nothing in the way, the rig settles at z = −25.
        Driver.Frame(10);
        Assert.Equal(-25f, rig.transform.position.z, 2);
        // The box spans z from −50 to −10, so the rig is pulled in to −9.25, which is 0.75 in
        // front of the box's near face.
        var paret = new GameObject("Paret") { layer = Arena.Ground };
        paret.transform.position = new Vector3(0f, 0f, -30f);
        paret.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 40f);
        Driver.Frame(10);
        Assert.Equal(-9.25f, rig.transform.position.z, 2);

        // Starts 5 units from the centre at the origin; after 0.9 seconds the asserted yaw is 90.
        var orbita = Inactive("Orbita");
        orbita.transform.position = new Vector3(0f, 0f, 5f);
        var rotate = orbita.AddComponent<RotateAroundTarget>();
        rotate.TargetingObject = new GameObject("Centre");
        rotate.activar = true;
        orbita.SetActive(true);
        Driver.Seconds(0.9f);
        Assert.Equal(90f, orbita.transform.eulerAngles.y, 0);

        // The object sits 16.75 up and 10.9 ahead of the viewer, and after one frame the viewer's
        // forward points straight at it.
        var visio = Inactive("CampVisio").AddComponent<CampVisioController>();
        visio.transform.position = new Vector3(20f, 0f, 0f);
        var objecte = new GameObject("Objecte");
        objecte.transform.position = new Vector3(20f, 16.75f, 10.9f);
        objecte.AddComponent<BoxCollider>();
        visio.gameObject.SetActive(true);
        Driver.Frame();
        Assert.True((visio.transform.forward - (objecte.transform.position - visio.transform.position).normalized).magnitude < 1e-4f);
        // Three more frames later, the private objectesDetectats list, read through reflection,
        // holds exactly one entry.
        Driver.Frame(3);
        Assert.Single((System.Collections.IList)typeof(CampVisioController).GetField("objectesDetectats", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(visio));
        NoExceptions();
    }

    [Fact]
    public void AWaveBornsItsEnemiesThreeSecondsApartAndOnlyInTheZoneEntered()
    {
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var model = Arena.EnemicModel("Bandit");
        var zona = Arena.Spawner("Onades", new Vector3(10f, 0f, 0f), model, 0, true);
        var altra = Arena.Spawner("AltresOnades", new Vector3(-10f, 0f, 0f), model, 0, true);
        // The player's bone enters only zona; altra must produce nothing.
        Driver.Trigger(zona.GetComponent<Collider>(), Os(player));
        // The model itself carries the controller and must be excluded from the count.
        MedielerEnemicController[] Nascuts() => Object.FindObjectsOfType<MedielerEnemicController>().Where(e => e.gameObject != model).ToArray();
        // No enemy before 2.9 seconds; by 3.1 seconds one stands at (10, 0, 2), 2 units along z
        // from the zone's centre.
        Driver.Seconds(2.9f);
        Assert.Empty(Nascuts());
        Driver.Seconds(0.2f);
        Assert.Equal(new Vector3(10f, 0f, 2f), Nascuts().Single().transform.position);
        // By 12.1 seconds there are two, all at the zone's x of 10.
        Driver.Seconds(9f);
        Assert.Equal(2, Nascuts().Length);
        Assert.All(Nascuts(), e => Assert.Equal(10f, e.transform.position.x));

        // Each born enemy wears one piece a slot, all of one tier.
        var peces = Nascuts()[0].GetComponentsInChildren<Armadura>();
        Assert.Equal(5, peces.Length);
        Assert.Single(peces.Select(p => p.GetComponent<CategoriaObjecte>().classeObjecte).Distinct());

        // A cleared wave stops: no new one starts without an entry.
        foreach (var e in Nascuts()) e.IsDead(1);
        Driver.Seconds(10f);
        Assert.Empty(Nascuts());
        NoExceptions();
    }

    [Fact]
    public void ASpawnZoneMakesItsEnemiesThenStopsAndPlacedEnemiesShowOnEntry()
    {
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var cos = Os(player);
        // The enemy counts asserted below, two and one, match the fourth Spawner argument.
        var zona = Arena.Spawner("Zona", new Vector3(10f, 0f, 0f), Arena.EnemicModel("Bandit"), 2);
        var altra = Arena.Spawner("AltraZona", new Vector3(-10f, 0f, 0f), Arena.EnemicModel("Bandit"), 1);
        Driver.Trigger(zona.GetComponent<Collider>(), cos);
        Driver.Seconds(10f);
        // The body leaves zona before entering altra, and 3.1 seconds is enough for altra's single
        // enemy.
        Driver.Trigger(zona.GetComponent<Collider>(), cos, false);
        Driver.Trigger(altra.GetComponent<Collider>(), cos);
        Driver.Seconds(3.1f);
        // Sorted x positions: one enemy from altra at −10 and two from zona at 10.
        Assert.Equal(new[] { -10f, 10f, 10f }, Object.FindObjectsOfType<MedielerEnemicController>().Where(e => e.gameObject.activeSelf).Select(e => e.transform.position.x).OrderBy(x => x));

        var amagat = Enemic(new Vector3(0f, 0f, 20f)).gameObject;
        var porta = new GameObject("Porta");
        var activar = Inactive("ActivarEnemics").AddComponent<ActivarEnemics>();
        activar.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        activar.enemics = new[] { amagat };
        activar.amagar = new[] { porta };
        activar.esserViuLayer = 1 << Arena.Cos;
        // Enabling the component hides the listed enemy at once, before any entry.
        activar.gameObject.SetActive(true);
        Assert.False(amagat.activeSelf);
        // A body entering the trigger shows the hidden enemy and hides each object in amagar.
        Driver.Trigger(activar.GetComponent<Collider>(), cos);
        Assert.True(amagat.activeSelf && !porta.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AnEnemyChainsItsAttacksTiresAndIsRemovedFiveSecondsAfterDying()
    {
        var enemic = Arena.Fighter("Bandit", Vector3.zero, false);
        var ia = (MedielerEnemicController)enemic.GetMedielerController();
        var estat = enemic.AtributController().SkillsMedieler().EstatPersonatge;
        var anim = enemic.GetComponent<Animator>();
        Driver.Frame();
        // Six fight orders record ComboLluita; the chain length is the highest value, between 3
        // and 5, and the combo counts 1, 2, … up to it.
        var combos = Enumerable.Range(0, 6).Select(_ => { ia.SetMovimentMedieler(EnumEstatMoviment.LluitarEnemic); return anim.GetInteger("ComboLluita"); }).ToArray();
        int cadena = combos.Max();
        Assert.InRange(cadena, 3, 5);
        Assert.Equal(Enumerable.Range(1, cadena), combos.Take(cadena));
        // Each of the six orders costs 15 stamina from 1000.
        Assert.Equal(1000 - 6 * 15, estat.Aguante);

        // 10 is less than the 15 a blow costs, so this attack plus the combo check leaves the
        // enemy tired, at 0 stamina and recovering breath.
        estat.Aguante = 10;
        ia.SetMovimentMedieler(EnumEstatMoviment.LluitarEnemic);
        Driver.AnimationEvent(enemic, "CheckComboChain", 0);
        Assert.Equal(1, anim.GetInteger("EstaCansat"));
        Assert.True(estat.Aguante == 0 && estat.restoreBreath);

        // After death the object lingers past 4.9 seconds and is destroyed by 5.1.
        ia.IsDead(1);
        Driver.Seconds(4.9f);
        Assert.True(enemic != null);
        Driver.Seconds(0.2f);
        Assert.True(enemic == null);
        NoExceptions();
    }

    [Fact]
    public void AGolemWakesAsAnEnemyShowingOnlyItsElement()
    {
        var foc = new Material(Shader.Find("Golem/Foc"));
        // Built with Fire as its element, plus one Ice and one Fire material.
        var golem = Arena.Golem("Golem", Vector3.zero, ElementGolem.Foc,
            new MaterialGolem { tipus = ElementGolem.Gel, GolemMat = new Material(Shader.Find("Golem/Gel")) }, new MaterialGolem { tipus = ElementGolem.Foc, GolemMat = foc });
        // After three frames, only the Fire-tagged mesh parts are rendered, and every skinned
        // renderer uses the very Fire material instance passed in.
        Driver.Frame(3);
        Assert.All(golem.GetComponentsInChildren<TipusGolem>(), t => Assert.Equal(t.Element == ElementGolem.Foc, t.GetComponent<SkinnedMeshRenderer>().enabled));
        Assert.All(golem.GetComponentsInChildren<SkinnedMeshRenderer>(), s => Assert.Same(foc, s.material));
        NoExceptions();
    }
}
