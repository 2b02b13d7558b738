using UnityEngine;
using UnityEngine.VFX;

/// <summary>Magic: a fighter's spells.</summary>
public static partial class Arena
{
    /// <summary>
    /// A fighter's magic, before it wakes: the hands' effects, the ball it rolls from its hand and
    /// the air area spell it charges around its centre.
    /// </summary>
    static void Magia(GameObject root)
    {
        var magia = root.GetComponent<MagiaController>();
        magia.magiesMans = new[] { Child("MagiaMaDreta", root).AddComponent<VisualEffect>(), Child("MagiaMaEsquerra", root).AddComponent<VisualEffect>() };
        magia.sortidaBola = Child("SortidaBola", root, new Vector3(0f, 1f, 1f)).transform;

        var bola = Driver.Prefab("BolaMagica");
        bola.layer = 2; // Ignore Raycast: the ball's own ground ray passes through it
        var cosBola = bola.AddComponent<SphereCollider>();
        cosBola.isTrigger = true;
        bola.AddComponent<Rigidbody>().useGravity = false;
        bola.AddComponent<ImpacteArma>();
        bola.AddComponent<VisualEffect>();
        var bolaMagica = bola.AddComponent<BolaMagica>();
        bolaMagica.parent = bola;
        bolaMagica.col = cosBola;
        bolaMagica.pedresCrater = PrefabChild("PedresCrater", bola).AddComponent<VisualEffect>();
        magia.bolaMagica = bola;

        var area = root.AddComponent<AtacArea>();
        area.prepararAttackArea = Child("PreparacioArea", root).AddComponent<VisualEffect>();
        area.Center = Child("CentreArea", root, new Vector3(0f, 1f, 0f)).transform;
        area.im = area.Center.gameObject.AddComponent<ImpacteArma>();
        var explosio = Driver.Prefab("AtacAreaAire");
        var blast = explosio.AddComponent<AtacAreaController>();
        blast.explosio = explosio.AddComponent<VisualEffect>();
        blast.onaExpansiva = PrefabChild("OnaExpansiva", explosio).AddComponent<VisualEffect>();
        blast.colliderObject = 1 << Cos;
        area.atacAreaAire = explosio;
    }
}
