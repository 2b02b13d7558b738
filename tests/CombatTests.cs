using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J4 melee hits, J5 floodies life and death, J11 the ultimate attack, J21 dismemberment.</summary>
public class CombatTests : SceneTest
{
    EsserViuController player, enemy;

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
    static int Damage(int i) => Driver.Logs.Count(l => l.StartsWith("Has causat")) - i;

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
        Driver.Collide(f.GetComponent<Collider>(), Part(to, "Cos"), f.position, Vector3.zero);
    }

    static void Swing(EsserViuController e)
    {
        Driver.AnimationEvent(e, "ActivarAtacantArma", 0);
        Driver.AnimationEvent(e, "ActivarAtacantArma", 1);
    }

    [Fact]
    public void J4_APunchTakesFloodiesByTheFormulaAndFreezesTheSwing()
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
        float eficacia = (Skill(player, TipusAtributsEsserViu.força).ValorFinal + Skill(player, TipusAtributsEsserViu.destresa).ValorFinal)
            * (Skill(player, TipusAtributsEsserViu.precisio).ValorFinal / 10f) * speed / 100f;
        int dany = (int)Math.Ceiling(eficacia);
        Assert.Contains("Has causat: " + dany + " de DANY!", Driver.Logs);
        Assert.Equal(xp + 1, Skill(player, TipusAtributsEsserViu.força).ExperienciaAcumulada);
        Assert.True(anim.speed < 1f);
        Assert.True(Anim(enemy).GetBool("isHitted"));
        Assert.InRange(Anim(enemy).GetInteger("hitDirection"), 1, 4);

        Driver.Frame();
        Assert.Equal(life - dany, enemy.GetFloodies().GetCurrentFloodies());
        Driver.Frame(47);
        Assert.True(anim.speed < 25f);
        Driver.Frame(2);
        Assert.Equal(25f, anim.speed);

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
        Assert.Equal(0, Damage(0));

        Swing(player);
        Punch(player, enemy);
        Punch(player, enemy, "PunyEsquerre");
        Assert.Equal(1, Damage(0));
        Assert.Equal(1, player.GetMedielerController().GetUltimateAttack().currentChargingLevel);

        Swing(player);
        Punch(player, enemy, "PunyEsquerre");
        Assert.Equal(2, Damage(0));
        NoExceptions();
    }

    [Fact]
    public void ABlockedHitCostsNoFloodiesAndTurnsIntoACounter()
    {
        Duel();
        var anim = Anim(player);
        int xp = Skill(player, TipusAtributsEsserViu.resistencia).ExperienciaAcumulada;
        Driver.Press("<Mouse>/rightButton");
        Driver.Frame();
        Assert.Equal(1, anim.GetInteger("ContraAtac"));
        Assert.True(player.EstaDefensant());

        Swing(enemy);
        Punch(enemy, player);
        Assert.Equal(0, Damage(0));
        Assert.Equal(xp + 1, Skill(player, TipusAtributsEsserViu.resistencia).ExperienciaAcumulada);
        Assert.Equal(2, anim.GetInteger("ContraAtac"));
        Assert.True(Anim(enemy).GetBool("isHitted"));
        Assert.InRange(Anim(enemy).GetInteger("hitDirection"), 1, 4);
        Assert.Equal(0, enemy.GetMedielerController().GetUltimateAttack().currentChargingLevel);
        NoExceptions();
    }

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
}
