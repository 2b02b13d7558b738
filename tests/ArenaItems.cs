using UnityEngine;

/// <summary>Items: a shop stand and the legacy weapon reach.</summary>
public static partial class Arena
{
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

    /// <summary>
    /// The legacy weapon reach (PickUpWeapons: E key, wheel, D-pad) on a fighter's own object, where
    /// its Recollir clip event reaches it, beside its hands.
    /// </summary>
    public static PickUpWeapons LegacyReach(EsserViuController fighter)
    {
        var hands = fighter.GetComponentInChildren<PickUpItemsController>();
        var reach = fighter.gameObject;
        reach.AddComponent<SphereCollider>().isTrigger = true;
        reach.AddComponent<ShopClient>();
        var armes = reach.AddComponent<PickUpWeapons>();
        armes.capaArma = 1 << Items;
        armes.isMedieler = fighter.tMonstre == TipusMonstre.myself;
        armes.soArma = reach.AddComponent<SoObjecte>();
        armes.weaponHandRight = hands.weaponHandRight;
        armes.weaponHandLeft = hands.weaponHandLeft;
        armes.AimTarget = hands.AimTarget;
        return armes;
    }
}
