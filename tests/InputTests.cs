using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J1: each press of the player's input maps reaches the player's fighter.</summary>
public class InputTests : SceneTest
{
    readonly EsserViuController player;
    readonly MedielerController medieler;
    readonly Animator anim;

    public InputTests()
    {
        Arena.Floor();
        player = Arena.Fighter("Medieler", Vector3.zero, true);
        medieler = player.GetMedielerController();
        anim = medieler.GetAnimatorPlayer();
        Driver.Frame();
    }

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

        Driver.Press("<Gamepad>/leftStick", new Vector2(0f, 0.5f));
        Assert.Equal(EnumEstatMoviment.Trotar, medieler.EstatMoviment());
        Assert.Equal("Lectura numero: 1 , PosX: 0 PosY: 0.5", Driver.Logs.Last());
        Driver.Release("<Gamepad>/leftStick");
        Assert.Equal(EnumEstatMoviment.Idle, medieler.EstatMoviment());

        Driver.Press("<Mouse>/rightButton");
        Assert.Equal((2, 1), (anim.GetInteger("EstaDefensant"), anim.GetInteger("ContraAtac")));
        Driver.Release("<Mouse>/rightButton");
        Assert.Equal(0, anim.GetInteger("EstaDefensant"));

        Tap("<Keyboard>/e");
        Assert.True(anim.GetBool("PickUp"));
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
        Assert.Equal((1, 0), (Outline(armes[0]), Outline(armes[1])));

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
