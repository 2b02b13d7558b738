using UnityEngine;

public static partial class Arena
{
    /// <summary>
    /// The world generator as the editor holds it (inactive: GenerarMapa is the editor's button,
    /// Awake runs on play): its MostraMapa, the two resource parents, heights up to 1600 and five
    /// colour regions water, sand, grass, rock and snow.
    /// </summary>
    public static GeneradorMapa World(int mapSize, int llavor)
    {
        var go = Inactive("GeneradorMapa");
        go.AddComponent<MostraMapa>();
        var gen = go.AddComponent<GeneradorMapa>();
        gen.mapSize = mapSize;
        gen.llavor = llavor;
        gen.scaleSoroll = 60f;
        gen.octaves = 4;
        gen.persistencia = 0.5f;
        gen.lacunaritat = 2f;
        gen.multiplicadorAlçadaMalla = 1600f;
        gen.curvaAlçadaMalla = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        gen.recursosTotals = 100;
        gen.recursosNaturals = new GameObject("RecursosNaturals");
        gen.recursosMinerals = new GameObject("RecursosMinerals");
        gen.regions = new[] {
            new TipusTerreny { nom = "Aigua", alçada = 0f, color = Color.blue },
            new TipusTerreny { nom = "Sorra", alçada = 0.3f, color = Color.yellow },
            new TipusTerreny { nom = "Herba", alçada = 0.45f, color = Color.green },
            new TipusTerreny { nom = "Roca", alçada = 0.7f, color = Color.grey },
            new TipusTerreny { nom = "Neu", alçada = 0.9f, color = Color.white } };
        return gen;
    }
}
