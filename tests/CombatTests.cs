using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CombatTests : SceneTest
{
    readonly ITestOutputHelper o;
    public CombatTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var enemy = Arena.Fighter("Bandit", new Vector3(0, 0, 1f), false);
        Driver.Frame();
        var anim = player.GetComponent<Animator>();
        Driver.Press("<Mouse>/leftButton");
        Driver.Frame();
        Driver.Release("<Mouse>/leftButton");
        o.WriteLine("combo " + anim.GetInteger("ComboLluita"));
        Driver.AnimationEvent(anim, "ActivarAtacantArma", 1);
        var fist = player.transform.Find("PunyDret");
        fist.localPosition += new Vector3(0, 0, 3.3333333f);
        Driver.Frame();
        Driver.Collide(fist.GetComponent<Collider>(), enemy.transform.Find("Cos").GetComponent<Collider>(), fist.position, Vector3.zero);
        Driver.Frame(3);
        o.WriteLine("floodies " + enemy.GetFloodies().GetCurrentFloodies() + " speed " + anim.speed);
        foreach (var l in Driver.Logs) o.WriteLine(l);
        foreach (var e in Driver.Exceptions) o.WriteLine(e.ToString());
    }
}
