using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spirit side of the arena: the fighter's view events, objects that belong to one view, the
/// hourglass of the floodies view, flood-essence crystals and props whose breaking can be rewound.
/// </summary>
public static partial class Arena
{
    public const int Crystals = 6;

    /// <summary>
    /// The GameEvents a scene lists in the fighter's FloodPowerEsenceController; the end of the
    /// hourglass is the event its DissolveHitController listens to.
    /// </summary>
    public static Dictionary<TipusEventMedieler, GameEvent> SpiritEvents(EsserViuController evc)
    {
        var events = new Dictionary<TipusEventMedieler, GameEvent>();
        foreach (var tipus in new[] { TipusEventMedieler.MeidepolysView, TipusEventMedieler.FloodiesView, TipusEventMedieler.FloodSandTimeFin, TipusEventMedieler.Dash })
        {
            events[tipus] = tipus == TipusEventMedieler.FloodSandTimeFin ? evc.dissolveHit.Event : ScriptableObject.CreateInstance<GameEvent>();
            evc.FloodEsenceMedieler().EventsMedieler.Add(new ListEventMedieler { tMedieler = tipus, medielerEvent = events[tipus] });
        }
        return events;
    }

    /// <summary>A holder of objects shown in one view or both, its listeners on the two view events.</summary>
    public static DimensionController Dimension(Dictionary<TipusEventMedieler, GameEvent> events, params DimensioObjecte[] objectes)
    {
        var go = Inactive("Dimensio");
        var dc = go.AddComponent<DimensionController>();
        go.GetComponent<MediepolysGameEventListener>().Event = events[TipusEventMedieler.MeidepolysView];
        go.GetComponent<FloodiesGameEventListener>().Event = events[TipusEventMedieler.FloodiesView];
        dc.dimensioObj = objectes;
        go.SetActive(true);
        return dc;
    }

    /// <summary>The hourglass of the floodies view on the fighter, its tic showing a Floodies liquid.</summary>
    public static FloodSandTime SandTime(EsserViuController evc, float desgast)
    {
        var go = Inactive("RellotgeVisio");
        go.transform.SetParent(evc.transform, false);
        var tic = Child("Tic", go).AddComponent<Tics>();
        tic.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Shader Graphs/Floodies Sand"));
        var sandTime = go.AddComponent<FloodSandTime>();
        sandTime.tic = tic;
        sandTime.desgastFloodiesCombat = desgast;
        go.SetActive(true);
        return sandTime;
    }

    /// <summary>A crystal on the crystal layer that answers the given fighter event.</summary>
    public static FloodPowerCristal Crystal(string name, Vector3 at, GameEvent ev, FloodPowerEsence esencia)
    {
        var go = Inactive(name);
        go.layer = Crystals;
        go.transform.position = at;
        go.AddComponent<SphereCollider>().radius = 0.2f;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<ObjecteSeleccionable>().GetComponent<CategoriaObjecte>().classeObjecte = TipusCategoriaObjecte.Pobre;
        var cristall = go.AddComponent<FloodPowerCristal>();
        cristall.GetComponent<GameEventListenerEssence>().Event = ev;
        cristall.esencia = esencia;
        go.SetActive(true);
        return cristall;
    }

    /// <summary>
    /// A poor-class prop of loose pieces whose breaking is recorded for the momentum rewind.
    /// </summary>
    public static FloodiesTimeController RewindProp(string name, Vector3 at, int peces)
    {
        var go = Inactive(name);
        go.transform.position = at;
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<AtMaterialItems>();
        go.AddComponent<CategoriaObjecte>().classeObjecte = TipusCategoriaObjecte.Pobre;
        go.AddComponent<StructCategoriaObjecte>();
        var dc = go.AddComponent<DestruibleController>();
        dc.parentBox = new[] { go.AddComponent<BoxCollider>() };
        dc.parentCapsule = new CapsuleCollider[0];
        dc.parentSphere = new SphereCollider[0];
        var ftc = go.AddComponent<FloodiesTimeController>();
        var fum = Driver.Prefab("Fum").AddComponent<ParticleSystem>();
        for (int i = 0; i < peces; i++)
        {
            var part = Child("Peça" + i, go, new Vector3(0f, 0.5f + i, 0f));
            part.AddComponent<BoxCollider>();
            part.AddComponent<DestruiblePart>().fumDestruitPrefab = fum;
            part.AddComponent<FloodiesTime>();
        }
        go.SetActive(true);
        return ftc;
    }
}
