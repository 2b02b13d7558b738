using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Probe : SceneTest
{
    readonly ITestOutputHelper o;
    public Probe(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Run()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var enemy = Arena.Fighter("Bandit", new Vector3(0f, 0f, 1f), false);
        Driver.Frame();
        var anim = player.GetComponent<Animator>();
        Driver.Press("<Mouse>/leftButton"); Driver.Frame(); Driver.Release("<Mouse>/leftButton");
        var mc0 = player.GetMedielerController();
        for (int i = 0; i < 6; i++) { o.WriteLine(i + " combo " + anim.GetInteger("ComboLluita") + " f=" + typeof(MedielerController).GetField("comboAttack", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(mc0) + " grounded " + anim.GetBool("isGrounded") + " y " + player.transform.position.y); Driver.Frame(); }
        o.WriteLine("before event f=" + typeof(MedielerController).GetField("comboAttack", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(mc0)+ " first=" + typeof(MedielerController).GetField("firstComboAttack", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(mc0));
        Driver.AnimationEvent(player, "CheckComboChain", 1);
        o.WriteLine("exc " + Driver.Exceptions.Count);
        var mc = player.GetMedielerController();
        foreach (var n in new[]{"comboAttack","firstComboAttack","encadenarCombo","trencarDefensa","inTheAir"}) o.WriteLine(n + "=" + typeof(MedielerController).GetField(n, System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(mc));
        player.GetMedielerController().Attack();
        o.WriteLine("direct combo " + anim.GetInteger("ComboLluita"));
        Driver.Press("<Mouse>/leftButton"); Driver.Frame(); Driver.Release("<Mouse>/leftButton");
        o.WriteLine("combo " + anim.GetInteger("ComboLluita"));
        foreach (var l in Driver.Logs) o.WriteLine(l);
    }
}
