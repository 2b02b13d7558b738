using UnityEngine;

/// <summary>
/// Items: weapons as their prefabs hold them, a shop stand, and the legacy weapon reach.
/// </summary>
public static partial class Arena
{
    /// <summary>
    /// A weapon of the given style and class on the Items layer, with its outline material; a prefab
    /// (not woken, for a shop) or a weapon lying in the scene.
    /// </summary>
    public static EquiparArma Weapon(string name, Vector3 at, EnumTipusEstilLluita estil = EnumTipusEstilLluita.EspasaEscut,
        TipusCategoriaObjecte classe = TipusCategoriaObjecte.Militar, bool prefab = false)
    {
        var go = prefab ? Driver.Prefab(name) : Inactive(name);
        go.transform.position = at;
        go.layer = Items;
        go.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 1f);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = Color.white };
        go.AddComponent<OutlineMaterial>().OutlineMat = Shader.Find("Shader Graphs/Outline");
        go.AddComponent<CategoriaObjecte>().classeObjecte = classe;
        go.AddComponent<EstilLluitaController>().estilLluita = estil;
        go.AddComponent<ImpacteArma>();
        var arma = go.AddComponent<EquiparArma>();
        go.AddComponent<AtributControllerArma>();
        go.AddComponent<ThrowWeapon>();
        if (!prefab) go.SetActive(true);
        return arma;
    }

    /// <summary>A shop stand with its area (a trigger) and the spot where its article stands.</summary>
    public static Botiga Shop(Vector3 at, params EquiparArma[] articles)
    {
        var go = Inactive("Botiga");
        go.transform.position = at;
        var area = go.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.size = new Vector3(4f, 3f, 4f);
        var botiga = go.AddComponent<Botiga>();
        botiga.aparador = Child("Aparador", go, new Vector3(0f, 1f, 0f)).transform;
        botiga.articles = System.Array.ConvertAll(articles, a => a.gameObject);
        go.SetActive(true);
        return botiga;
    }

    /// <summary>The legacy weapon reach (PickUpWeapons: E key, wheel, D-pad) on a fighter, beside its hands.</summary>
    public static PickUpWeapons LegacyReach(EsserViuController fighter)
    {
        var hands = fighter.GetComponentInChildren<PickUpItemsController>();
        var reach = Child("AbastArmes", fighter.gameObject, new Vector3(0f, 1f, 0f));
        reach.SetActive(false);
        reach.AddComponent<SphereCollider>().isTrigger = true;
        reach.AddComponent<ShopClient>();
        var armes = reach.AddComponent<PickUpWeapons>();
        armes.capaArma = 1 << Items;
        armes.isMedieler = fighter.tMonstre == TipusMonstre.myself;
        armes.soArma = reach.AddComponent<SoObjecte>();
        armes.weaponHandRight = hands.weaponHandRight;
        armes.weaponHandLeft = hands.weaponHandLeft;
        armes.AimTarget = hands.AimTarget;
        reach.SetActive(true);
        return armes;
    }
}
