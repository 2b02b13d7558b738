using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ItemsTests : SceneTest
{
    readonly ITestOutputHelper o;
    public ItemsTests(ITestOutputHelper o) { this.o = o; }
    int Outline(EquiparArma a) => a.GetComponent<MeshRenderer>().sharedMaterial.GetInt("_ActivarOutline");

    [Fact]
    public void Explore()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var prefab = Arena.Weapon("Llança", Vector3.zero, EnumTipusEstilLluita.Llança, TipusCategoriaObjecte.Pobre, true);
        var shop = Arena.Shop(new Vector3(0, 0, 2), prefab);
        var arma2 = Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1), EnumTipusEstilLluita.ArmaPesada, TipusCategoriaObjecte.Pobre);
        Driver.Frame();
        var article = Object.FindObjectsOfType<EquiparArma>().First(a => a.name.StartsWith("Llança"));
        o.WriteLine($"article {article.name} {article.categoriaObj.classeObjecte} {article.categoriaObj.enVenta} {article.categoriaObj.FloodiesCost} pos {article.transform.position}");
        var reach = player.transform.Find("Abast").GetComponent<SphereCollider>();
        Driver.Trigger(reach, shop.GetComponent<BoxCollider>());
        Driver.Trigger(reach, article.GetComponent<BoxCollider>());
        Driver.Trigger(reach, arma2.GetComponent<BoxCollider>());
        Driver.Frame();
        o.WriteLine($"outline {Outline(article)} {Outline(arma2)}");
        Driver.Press("<Mouse>/scroll", new Vector2(0, 1));
        Driver.Frame(); Driver.Release("<Mouse>/scroll");
        o.WriteLine($"outline after scroll {Outline(article)} {Outline(arma2)}");
        Driver.Press("<Mouse>/scroll", new Vector2(0, -1));
        Driver.Frame(); Driver.Release("<Mouse>/scroll");
        o.WriteLine($"outline after scroll back {Outline(article)} {Outline(arma2)}");
        var clock = player.GetFloodies();
        float before = clock.GetCurrentFloodies();
        Driver.Press("<Keyboard>/e"); Driver.Frame(); Driver.Release("<Keyboard>/e");
        var anim = player.GetComponent<Animator>();
        o.WriteLine($"pickup anim {anim.GetBool("PickUp")}");
        Driver.AnimationEvent(anim, "AgafarObjecteTerra");
        Driver.Frame();
        o.WriteLine($"equip {article.EstaEquipada()} parent {article.transform.parent?.name} floodies {before} -> {clock.GetCurrentFloodies()} enVenta {article.categoriaObj.enVenta} estil {anim.GetInteger("EstilLluita")} impacte {article.GetComponent<ImpacteArma>().mySelf?.name}");
        o.WriteLine("articles: " + string.Join(",", Object.FindObjectsOfType<EquiparArma>().Select(a => a.name + ":" + a.categoriaObj.classeObjecte + ":" + a.categoriaObj.enVenta)));
        // throw
        Driver.Press("<Keyboard>/leftShift"); Driver.Frame();
        Driver.Press("<Keyboard>/g"); Driver.Frame(); Driver.Release("<Keyboard>/g"); Driver.Release("<Keyboard>/leftShift");
        o.WriteLine($"throw anim {anim.GetBool("LlençarObjecte")}");
        Driver.AnimationEvent(anim, "LlençarObjecte");
        Driver.Frame();
        o.WriteLine($"after throw equip {article.EstaEquipada()} parent {article.transform.parent?.name} vel {article.GetComponent<Rigidbody>().velocity} kin {article.GetComponent<Rigidbody>().isKinematic} estil {anim.GetInteger("EstilLluita")} força {player.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força).ValorFinal} mass {article.GetComponent<Rigidbody>().mass}");
        foreach (var e in Driver.Exceptions) o.WriteLine(e.ToString());
        foreach (var l in Driver.Logs.Take(40)) o.WriteLine(l);
    }

    [Fact]
    public void ExploreLegacy()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var legacy = Arena.LegacyReach(player);
        var a1 = Arena.Weapon("Espasa", new Vector3(0, 0.5f, 1));
        var a2 = Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1), EnumTipusEstilLluita.ArmaPesada, TipusCategoriaObjecte.Pobre);
        Driver.Frame();
        var reach = legacy.GetComponent<SphereCollider>();
        Driver.Trigger(reach, a1.GetComponent<BoxCollider>());
        o.WriteLine($"first outline {Outline(a1)}");
        Driver.Trigger(reach, a2.GetComponent<BoxCollider>());
        o.WriteLine($"outline {Outline(a1)} {Outline(a2)}");
        Driver.SetAxis("Mouse ScrollWheel", 0.1f); Driver.Frame(); Driver.SetAxis("Mouse ScrollWheel", 0f);
        o.WriteLine($"wheel {Outline(a1)} {Outline(a2)}");
        Driver.Press(KeyCode.E); Driver.Frame(); Driver.Release(KeyCode.E); Driver.Frame();
        var anim = player.GetComponent<Animator>();
        o.WriteLine($"pickup anim {anim.GetBool("PickUp")}");
        Driver.AnimationEvent(legacy, "Recollir");
        Driver.Frame();
        o.WriteLine($"equip {a1.EstaEquipada()} {a2.EstaEquipada()} estil {anim.GetInteger("EstilLluita")}");
        Driver.Press(KeyCode.E); Driver.Frame(); Driver.Release(KeyCode.E); Driver.Frame();
        o.WriteLine($"dropped {a1.EstaEquipada()} {a2.EstaEquipada()} {a2.transform.position} estil {anim.GetInteger("EstilLluita")}");
        foreach (var e in Driver.Exceptions) o.WriteLine(e.ToString());
        foreach (var l in Driver.Logs.Take(40)) o.WriteLine(l);
    }

    [Fact]
    public void ExploreStats()
    {
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var arma = Arena.Weapon("Espasa", new Vector3(0, 0.5f, 1), EnumTipusEstilLluita.EspasaEscut, TipusCategoriaObjecte.Pobre);
        Driver.Frame();
        var at = arma.getRecursHit().GetAtributsArma();
        o.WriteLine($"q {at.qualitat} f {at.força} raw {at.atData.atrForça.valorAtr} dur {at.durabilitat} orig {at.DurabilitatOriginal} pes {at.pes} mass {arma.GetComponent<Rigidbody>().mass} exp {at.atData.atrForça.expNecessaria}");
        var ctl = arma.GetComponent<AtributControllerArma>();
        o.WriteLine($"levels {ctl.PujarNivell(TipusAtributsItem.Força, 1000)} raw {at.atData.atrForça.valorAtr}");
        var reach = player.transform.Find("Abast").GetComponent<SphereCollider>();
        Driver.Trigger(reach, arma.GetComponent<BoxCollider>());
        var ui = player.GetComponent<UIArmadura>();
        o.WriteLine($"ui {ui.AtributsArmadura.activeSelf} {ui.txtDany.text} {ui.txtDurabilitat.text} {ui.txtQualitat.text}");
        Driver.Trigger(reach, arma.GetComponent<BoxCollider>(), false);
        o.WriteLine($"ui {ui.AtributsArmadura.activeSelf}");
        foreach (var e in Driver.Exceptions) o.WriteLine(e.ToString());
    }
}
