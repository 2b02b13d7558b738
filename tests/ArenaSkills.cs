using UnityEngine;

public static partial class Arena
{
    /// <summary>
    /// The player's 3D level-up labels, one a skill: hidden until a level-up, then they follow the
    /// fighter and play their particles.
    /// </summary>
    public static void SkillLabels(EsserViuController player)
    {
        var at = player.AtributController();
        var ui = new GameObject("NivellsUI3d");
        SkillsUIObjects Label(string name)
        {
            var label = Child(name, ui);
            label.SetActive(false);
            var skill = label.AddComponent<SkillsUIObjects>();
            skill.followTarget = player.transform;
            Child("Particules", label).AddComponent<ParticleSystem>();
            return skill;
        }
        at.cardioUI3d = Label("Cardio");
        at.constitucioUI3d = Label("Constitucio");
        at.destresaUI3d = Label("Destresa");
        at.forçaUI3d = Label("Força");
        at.inteligenciaUI3d = Label("Inteligencia");
        at.precisioUI3d = Label("Precisio");
        at.recuperacioUI3d = Label("Recuperacio");
        at.resistenciaUI3d = Label("Resistencia");
        at.sensibilitatUI3d = Label("Sensibilitat");
    }

    /// <summary>
    /// An enemy that is born already dead (its name holds "Desmembrat"): a fighter that also
    /// carries the severed body's controller, which its ragdoll answers to.
    /// </summary>
    public static EsserViuController DeadEnemy(Vector3 at)
    {
        return Fighter("EnemicDesmembrat", at, false, r => r.AddComponent<MedielerControllerDesmembrat>());
    }
}
