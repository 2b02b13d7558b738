/*
 * Exercises the player fighter through simulated keyboard, mouse and gamepad input, checking
 * animator parameters, stamina, movement, inventory capture and pick-up highlighting. xUnit builds
 * a new instance for each test, so the constructor's floor, player, controller, animator and first
 * frame are set up afresh for every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Input routing; movement, sprint, jump and dash; stamina and exhaustion of the player.</summary>
public class PlayerTests : SceneTest
{
    /// <summary>
    /// Set once per test instance in the constructor and shared by that test's steps.
    /// </summary>
    readonly EsserViuController player;
    readonly MedielerController medieler;
    readonly Animator anim;

    public PlayerTests()
    {
        Arena.Floor();
        player = Arena.Fighter("Medieler", Vector3.zero, true);
        medieler = player.GetMedielerController();
        anim = medieler.GetAnimatorPlayer();
        Driver.Frame();
    }

    [Fact]
    public void StaminaRecoversIdleAndExhaustsWhileGuarding()
    {
        var estat = player.AtributController().SkillsMedieler().EstatPersonatge;
        int aguante = estat.Aguante;
        // Ten idle frames add 350, that is 35 per frame.
        Driver.Frame(10);
        Assert.Equal(aguante + 350, estat.Aguante);
        // The label shows integer percent of 2970; for example 2350 × 100 / 2970 = 79.
        Assert.Equal(((aguante + 350) * 100 / 2970).ToString(), medieler.numStamina.text);

        // Attack, then guard, forced into the PosicioDefensa state and settled by the
        // StopPosicionarDefensa event, puts the player into a held guard.
        Driver.Press("<Mouse>/leftButton");
        Driver.Press("<Mouse>/rightButton");
        Driver.SetNextState(anim, "PosicioDefensa");
        Driver.AnimationEvent(medieler, "StopPosicionarDefensa");
        aguante = estat.Aguante;
        Driver.Frame();
        // Each guarding frame costs 40.
        Assert.Equal(aguante - 40, estat.Aguante);

        // aguante / 40 + 1 frames are enough to drain to zero (for 1000, 26 frames); the player is
        // then tired and the combo resets to 0.
        Driver.Frame(aguante / 40 + 1);
        Assert.Equal(1, anim.GetInteger("EstaCansat"));
        Assert.Equal(0, anim.GetInteger("ComboLluita"));
        // 2970 × 74 / 100 / 10 = 219 frames later the player is still tired, yet 2970 / 100 / 10 +
        // 2 = 4 more frames (223 in all) end it.
        Driver.Frame(2970 * 74 / 100 / 10);
        Assert.Equal(1, anim.GetInteger("EstaCansat"));
        Driver.Frame(2970 / 100 / 10 + 2);
        Assert.Equal(0, anim.GetInteger("EstaCansat"));
        NoExceptions();
    }

    [Fact]
    public void PlayerTrotsSprintsTurnsDashesAndJumps()
    {
        Driver.Press("<Keyboard>/WASD", new Vector2(1f, 0f));
        Driver.Seconds(5f);
        // Five seconds of D trotting settles the blend value at 6.66 and turns the player towards
        // +x.
        Assert.Equal(6.66f, anim.GetFloat("MovimentNormal"), 2);
        Assert.InRange(player.transform.eulerAngles.y, 80f, 90f);
        Driver.AnimationEvent(medieler, "TrepitjaDretaStart");
        Assert.True(player.GetComponent<Trepitjar>().peuDret.isPlaying);

        // Space on the ground dashes, and the StopDash event clears it.
        Driver.Press("<Keyboard>/space");
        Assert.True(anim.GetBool("Dash"));
        Driver.AnimationEvent(medieler, "StopDash");
        Assert.False(anim.GetBool("Dash"));
        Driver.Release("<Keyboard>/space");

        Driver.Press("<Keyboard>/leftShift");
        Driver.Seconds(1f);
        Assert.Equal(9.99f, anim.GetFloat("MovimentNormal"), 2);

        // While sprinting, space jumps instead of dashing; four frames on, the horizontal speed
        // equals movimentPerAire, 0.05.
        medieler.movimentPerAire = 0.05f;
        Driver.Press("<Keyboard>/space");
        Driver.Frame();
        var controller = player.GetComponent<CharacterController>();
        Assert.True(anim.GetBool("Saltar"));
        Assert.False(anim.GetBool("Dash"));
        Assert.Equal(14f, controller.velocity.y, 1);
        Driver.Frame(4);
        Assert.Equal(0.05f, controller.velocity.x, 3);

        // Paused, releasing movement leaves the blend value untouched and the player motionless
        // for a second.
        medieler.gameOptions.pausat = true;
        Driver.Release("<Keyboard>/WASD");
        Driver.Seconds(1f);
        Assert.Equal(9.99f, anim.GetFloat("MovimentNormal"), 2);
        var at = player.transform.position;
        Driver.Seconds(1f);
        Assert.Equal(at, player.transform.position);
        NoExceptions();
    }

    /// <summary>
    /// Press and release happen in the same step, with no frame run between them.
    /// </summary>
    static void Tap(string control, object value = null)
    {
        Driver.Press(control, value);
        Driver.Release(control);
    }

    [Fact]
    public void CombatPressesReachThePlayer()
    {
        Tap("<Mouse>/leftButton");
        Assert.Equal(1, anim.GetInteger("ComboLluita"));
        Assert.True(anim.GetBool("PosicioAtac"));
        Assert.Equal(1, medieler.GetPosicioLluita());

        // Half a stick forward trots, and each reading is logged; releasing the stick returns to
        // Idle.
        Driver.Press("<Gamepad>/leftStick", new Vector2(0f, 0.5f));
        Assert.Equal(EnumEstatMoviment.Trotar, medieler.EstatMoviment());
        Assert.Equal("Lectura numero: 1 , PosX: 0 PosY: 0.5", Driver.Logs.Last());
        Driver.Press("<Gamepad>/leftStick", new Vector2(-0.5f, 0f));
        Assert.Equal("Lectura numero: 1 , PosX: -0.5 PosY: 0", Driver.Logs.Last());
        Driver.Release("<Gamepad>/leftStick");
        Assert.Equal(EnumEstatMoviment.Idle, medieler.EstatMoviment());

        // Holding guard sets EstaDefensant to 2 and ContraAtac to 1; release clears the guard.
        Driver.Press("<Mouse>/rightButton");
        Assert.Equal((2, 1), (anim.GetInteger("EstaDefensant"), anim.GetInteger("ContraAtac")));
        Driver.Release("<Mouse>/rightButton");
        Assert.Equal(0, anim.GetInteger("EstaDefensant"));

        Tap("<Keyboard>/e");
        Assert.True(anim.GetBool("PickUp"));
        // V toggles the Floodies view on and off.
        Tap("<Keyboard>/v");
        Assert.True(medieler.IsInFloodiesView());
        Tap("<Keyboard>/v");
        Assert.False(medieler.IsInFloodiesView());
        Tap("<Gamepad>/buttonSouth");
        Assert.True(anim.GetBool("Dash"));
        NoExceptions();
    }

    [Fact]
    public void TheInventoryTakesTheInputUntilItCloses()
    {
        var inventari = player.Inventari();
        Tap("<Keyboard>/i");
        Assert.True(inventari.UsantInventari);
        Assert.True(anim.GetBool("ObrirInventari"));
        Tap("<Mouse>/leftButton");
        Tap("<Keyboard>/WASD", new Vector2(1f, 0f));
        Assert.Equal(0, anim.GetInteger("ComboLluita"));
        Assert.Equal(EnumEstatMoviment.Idle, medieler.EstatMoviment());
        Tap("<Keyboard>/i");
        Assert.True(inventari.UsantInventari);

        // Only Escape closes it, after which attacks reach the player again.
        Tap("<Keyboard>/escape");
        Assert.False(inventari.UsantInventari);
        Tap("<Mouse>/leftButton");
        Assert.Equal(1, anim.GetInteger("ComboLluita"));
        NoExceptions();
    }

    [Fact]
    public void NextPickUpReadsTheAxisOfItsDevice()
    {
        var reach = player.GetComponentInChildren<PickUpItemsController>().GetComponent<Collider>();
        var armes = new[] { Arena.Weapon("Espasa", new Vector3(0f, 0.5f, 1f)), Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1f)) };
        foreach (var arma in armes) Driver.Trigger(reach, arma.GetComponent<Collider>());
        int Outline(EquiparArma a) => a.GetComponent<MeshRenderer>().sharedMaterial.GetInt("_ActivarOutline");
        // With two weapons in reach, the first is outlined.
        Assert.Equal((1, 0), (Outline(armes[0]), Outline(armes[1])));

        // The d-pad moves the selection on its horizontal axis and ignores vertical presses; the
        // scroll wheel does the opposite, moving on vertical and ignoring horizontal.
        Tap("<Gamepad>/dpad", new Vector2(0f, 1f));
        Assert.Equal((1, 0), (Outline(armes[0]), Outline(armes[1])));
        Tap("<Gamepad>/dpad", new Vector2(1f, 0f));
        Assert.Equal((0, 1), (Outline(armes[0]), Outline(armes[1])));
        Tap("<Mouse>/scroll", new Vector2(1f, 0f));
        Assert.Equal((0, 1), (Outline(armes[0]), Outline(armes[1])));
        Tap("<Mouse>/scroll", new Vector2(0f, -1f));
        Assert.Equal((1, 0), (Outline(armes[0]), Outline(armes[1])));
        NoExceptions();
    }
}
