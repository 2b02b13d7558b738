using UnityEngine;
using Xunit;

/// <summary>J2 movement, sprint, jump and dash; J3 stamina and exhaustion of the player.</summary>
public class MovementTests : SceneTest
{
    readonly EsserViuController player;
    readonly MedielerController medieler;
    readonly Animator anim;

    public MovementTests()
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
        Driver.Frame(10);
        Assert.Equal(aguante + 350, estat.Aguante);
        Assert.Equal(((aguante + 350) * 100 / 2970).ToString(), medieler.numStamina.text);

        Driver.Press("<Mouse>/leftButton");
        Driver.Press("<Mouse>/rightButton");
        Driver.SetNextState(anim, "PosicioDefensa");
        Driver.AnimationEvent(medieler, "StopPosicionarDefensa");
        aguante = estat.Aguante;
        Driver.Frame();
        Assert.Equal(aguante - 40, estat.Aguante);

        Driver.Frame(aguante / 40 + 1);
        Assert.Equal(1, anim.GetInteger("EstaCansat"));
        Assert.Equal(0, anim.GetInteger("ComboLluita"));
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
        Assert.Equal(6.66f, anim.GetFloat("MovimentNormal"), 2);
        Assert.InRange(player.transform.eulerAngles.y, 80f, 90f);
        Driver.AnimationEvent(medieler, "TrepitjaDretaStart");
        Assert.True(player.GetComponent<Trepitjar>().peuDret.isPlaying);

        Driver.Press("<Keyboard>/space");
        Assert.True(anim.GetBool("Dash"));
        Driver.AnimationEvent(medieler, "StopDash");
        Assert.False(anim.GetBool("Dash"));
        Driver.Release("<Keyboard>/space");

        Driver.Press("<Keyboard>/leftShift");
        Driver.Seconds(1f);
        Assert.Equal(9.99f, anim.GetFloat("MovimentNormal"), 2);

        medieler.movimentPerAire = 0.05f;
        Driver.Press("<Keyboard>/space");
        Driver.Frame();
        var controller = player.GetComponent<CharacterController>();
        Assert.True(anim.GetBool("Saltar"));
        Assert.False(anim.GetBool("Dash"));
        Assert.Equal(14f, controller.velocity.y, 1);
        Driver.Frame(4);
        Assert.Equal(0.05f, controller.velocity.x, 3);

        medieler.gameOptions.pausat = true;
        Driver.Release("<Keyboard>/WASD");
        Driver.Seconds(1f);
        Assert.Equal(9.99f, anim.GetFloat("MovimentNormal"), 2);
        var at = player.transform.position;
        Driver.Seconds(1f);
        Assert.Equal(at, player.transform.position);
        NoExceptions();
    }
}
