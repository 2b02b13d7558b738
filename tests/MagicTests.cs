using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.VFX;
using Xunit;
using Xunit.Abstractions;

public class MagicTests : SceneTest
{
    readonly ITestOutputHelper o;
    public MagicTests(ITestOutputHelper o) { this.o = o; }
    void Dump() { foreach (var ex in Driver.Exceptions.Take(2)) o.WriteLine(ex.ToString()); o.WriteLine(string.Join("|", Driver.Logs.Where(l => !l.StartsWith("Lectura")).Take(15))); o.WriteLine("exc " + Driver.Exceptions.Count); }

    [Fact]
    public void ProbeArea()
    {
        Arena.Floor();
        var p = Arena.Fighter("P", Vector3.zero, true);
        var e = Arena.Fighter("E", new Vector3(0, 0, 3), false);
        var crate = new GameObject("Caixa") { layer = Arena.Medieler };
        crate.transform.position = new Vector3(0, 1, 0);
        crate.AddComponent<BoxCollider>();
        var rb = crate.AddComponent<Rigidbody>(); rb.mass = 2;
        var mc = p.Magia();
        Driver.Frame();
        Driver.AnimationEvent(p, "AtacArea");
        o.WriteLine("atacMagic " + mc.atacMagic + " playing " + p.GetComponent<AtacArea>().prepararAttackArea.isPlaying);
        Driver.Frame(49);
        o.WriteLine("radi " + p.GetComponent<AtacArea>().prepararAttackArea.GetFloat("radi"));
        Driver.AnimationEvent(p, "AtacArea");
        o.WriteLine("atacMagic " + mc.atacMagic + " alt " + mc.alterarMagia + " vel " + rb.velocity);
        Driver.Frame();
        Dump();
    }

    [Fact]
    public void ProbeBall()
    {
        var floor = Arena.Floor();
        floor.transform.position = new Vector3(0, 0, 0); // top at 0.5
        var p = Arena.Fighter("P", new Vector3(0,0.5f,0), true);
        var e = Arena.Fighter("E", new Vector3(0, 0.5f, 3), false);
        var mc = p.Magia(); mc.currentMagia = EnumTipusMagia.Foc;
        Driver.Frame();
        Driver.AnimationEvent(p, "DispararBoles");
        var bola = Object.FindObjectsOfType<BolaMagica>().First();
        o.WriteLine("bola " + bola.transform.position + " v " + bola.GetComponent<Rigidbody>().velocity);
        Driver.Frame(30);
        o.WriteLine("bola " + bola.transform.position + " v " + bola.GetComponent<Rigidbody>().velocity);
        Driver.Trigger(bola.GetComponent<Collider>(), e.transform.Find("PunyDret").GetComponent<Collider>());
        o.WriteLine(string.Join("\n", Driver.Logs.Where(l => l.Contains("DANY"))));
        Driver.Seconds(5);
        o.WriteLine("bola alive " + (bola != null));
        Dump();
    }

    [Fact]
    public void ProbeTargets()
    {
        Arena.Floor();
        var p = Arena.Fighter("P", Vector3.zero, true);
        var cine = Arena.Cameres(p);
        Driver.Frame();
        Driver.Press("<Keyboard>/tab");
        Driver.Frame();
        o.WriteLine("n " + p.GetMedielerTargets().NumberOfTargets());
        try { p.GetMedielerTargets().NextTarget(); } catch (System.Exception ex) { o.WriteLine("direct " + ex.GetType()); }
        Dump();
    }

    [Fact]
    public void ProbeWaves()
    {
        Arena.Floor();
        var p = Arena.Fighter("P", Vector3.zero, true);
        var cos = Arena.Cos(p);
        var model = Arena.EnemicModel("Bandit");
        var a = Arena.Spawner("A", new Vector3(10, 0, 0), model, 0, true);
        var b = Arena.Spawner("B", new Vector3(-10, 0, 0), model, 0, true);
        Driver.Trigger(a.GetComponent<Collider>(), cos);
        Driver.Seconds(3.5f);
        o.WriteLine("enemies " + string.Join(",", Object.FindObjectsOfType<MedielerEnemicController>().Select(x => x.name + x.transform.position)));
        Dump();
    }

    [Fact]
    public void ProbeGolem()
    {
        Arena.Floor();
        var g = Arena.Golem("G", Vector3.zero, ElementGolem.Foc, new MaterialGolem { tipus = ElementGolem.Foc, GolemMat = new Material(Shader.Find("x")) });
        Driver.Frame(3);
        Dump();
    }
}
