/*
 * Tests skill values, experience and level-ups, modifiers, fighter sounds, the saved character
 * record and analytics. `Player` builds a floor and the player with a level-up clip, runs one
 * frame, and returns the player, its sound controller and its audio source. `Exp` and `Mod` build
 * experience and modifier inputs in the physical skill group. `InFolder` points the local
 * application data folder at a temporary directory so that saving and loading touch only that
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>Skills and experience, the character record, analytics.</summary>
public class SkillsTests : SceneTest
{
    const TipusGrupSkill Fis = TipusGrupSkill.Fisica;

    static AdaptativeSkillParameter Exp(TipusAtributsEsserViu atr, int exp) =>
        new AdaptativeSkillParameter { tGrupHabilitat = Fis, tHabilitatAfectada = atr, experienciaHabilitat = exp };

    /// <summary>
    /// Every modifier built here has id 3 and name "Foc", so they all share the dictionary key
    /// "3Foc" and merge instead of adding new entries.
    /// </summary>
    static modificadors Mod(TipusAtributsEsserViu atr, int valor, int nivell = 0, float duracio = 0f) =>
        new modificadors { idModificador = 3, modificadorNom = "Foc", grupSkill = Fis, atributSkill = atr, valor = valor, nivell = nivell, duracio = duracio };

    /// <summary>
    /// The level-up clip is assigned before the first frame, so that clip is the one the level-up
    /// sound plays.
    /// </summary>
    static (EsserViuController, SonsMedielerController, AudioSource) Player()
    {
        Arena.Floor();
        var player = Arena.Fighter("Medieler", Vector3.zero, true);
        var sons = player.GetComponent<SonsMedielerController>();
        sons.pujarNivell = new AudioClip { name = "PujarNivell" };
        Driver.Frame();
        return (player, sons, player.GetComponent<AudioSource>());
    }

    [Fact]
    public void ExperienceRaisesSkillsWithOneLevelUpSound()
    {
        var (player, sons, so) = Player();
        var enemic = Arena.Fighter("Enemic", new Vector3(0f, 0f, 6f), false);
        var at = player.AtributController();
        // The player starts with cardio 30 and the enemy with 10.
        Assert.Equal(30, at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.cardio).ValorFinal);
        Assert.Equal(10, enemic.AtributController().ObtenirHabilitats(Fis, TipusAtributsEsserViu.cardio).ValorFinal);

        // Recovering breath: +3 a time; recuperacio 10 needs 20.
        for (int i = 0; i < 7; i++) Driver.AnimationEvent(player, "RecuperarAle");
        // Seven events give 21 experience: recuperacio rises from 10 to 11, and one point is left
        // over.
        Assert.Equal("11", at.numRecuperaçao.text);
        // Exactly one level-up sound has played so far.
        Assert.Equal(new[] { sons.pujarNivell }, so.played);
        // `GuanyarFons` adds a single point of cardio experience, which is too little to level, so
        // the label still shows 30.
        Driver.AnimationEvent(player, "GuanyarFons");
        Assert.Equal("30", at.numCardio.text);
        Assert.Equal(1, at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.cardio).ExperienciaAcumulada);

        var força = at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.força);
        // From 25, raising força takes 30 experience, so 35 gives 26 with 5 left and adds a second
        // sound to the one from recuperacio.
        força.ValorBase = 25;
        at.AdquirirPuntsHabilitat(Exp(TipusAtributsEsserViu.força, 35));
        Assert.Equal((26, 5, "26", 2), (força.ValorBase, força.ExperienciaAcumulada, at.numForça.text, so.played.Count));

        var destresa = at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.destresa);
        // Base 25 with bonus 10 gives a final value of 28, so the bonus is not added at face
        // value.
        destresa.ValorBase = 25;
        destresa.Bonificador = 10;
        Assert.Equal(28, destresa.ValorFinal);
        // Two modifiers with the same key merge into one "3Foc" entry, and their values stack: 4 +
        // 4 takes 28 to 36.
        at.AfegirModificadorMedieler(Mod(TipusAtributsEsserViu.destresa, 4), true);
        at.AfegirModificadorMedieler(Mod(TipusAtributsEsserViu.destresa, 4), true);
        Assert.Equal("3Foc", destresa.GetModificadors.Keys.Single());
        Assert.Equal(36, destresa.ValorFinal);
        // Removing (false) drops the whole entry even though its value is 1, bringing the final
        // value back to 28.
        at.AfegirModificadorMedieler(Mod(TipusAtributsEsserViu.destresa, 1), false);
        Assert.Equal(28, destresa.ValorFinal);
        NoExceptions();
    }

    [Fact]
    public void OnlyThePlayerHearsAndSeesItsLevelUps()
    {
        var (player, sons, so) = Player();
        Arena.SkillLabels(player);
        var at = player.AtributController();
        var enemic = Arena.Fighter("Enemic", new Vector3(0f, 0f, 6f), false);
        var enemicSo = enemic.GetComponent<AudioSource>();
        // The enemy reaches força 12 from its 40 experience, but because it is not the player, no
        // sound plays.
        enemic.AtributController().AdquirirPuntsHabilitat(Exp(TipusAtributsEsserViu.força, 40));
        Assert.Equal(12, enemic.AtributController().ObtenirHabilitats(Fis, TipusAtributsEsserViu.força).ValorBase);
        Assert.Empty(enemicSo.played);

        // 9 + 30 gives two points at once (10, then 20 more): one sound; the label shows ~3 s.
        at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.precisio).ValorBase = 9;
        // Two points are gained at once, yet only one sound plays.
        at.AdquirirPuntsHabilitat(Exp(TipusAtributsEsserViu.precisio, 30));
        Assert.Equal("11", at.numPrecisio.text);
        Assert.Single(so.played);
        // The 3D label and its particles appear. Once the player moves, the label follows to
        // within 0.1, and after just over 3 s in total it is hidden.
        Assert.True(at.precisioUI3d.gameObject.activeSelf);
        Assert.True(at.precisioUI3d.GetComponentInChildren<ParticleSystem>().isPlaying);
        player.transform.position = new Vector3(4f, 0f, 0f);
        Driver.Seconds(1f);
        Assert.True(Vector3.Distance(at.precisioUI3d.transform.position, player.transform.position) < 0.1f);
        Driver.Seconds(2.1f);
        Assert.False(at.precisioUI3d.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void FighterSoundsFollowTheirEvents()
    {
        var (player, sons, so) = Player();
        var medieler = player.GetMedielerController();
        // Each named public field receives a clip carrying the field's own name, so the played
        // list can be compared by name.
        foreach (var n in new[] { "trepitjaTerra", "trepitjaTerraFort", "rebreCopsFluix", "rebreCopsForts", "armesPunys", "visioFloodies" })
            typeof(SonsMedielerController).GetField(n).SetValue(sons, new AudioClip { name = n });
        // Argument 0 plays the normal step and 1 the hard step.
        Driver.AnimationEvent(player, "SoMedielerTrepitjar", 0);
        Driver.AnimationEvent(player, "SoMedielerTrepitjar", 1);
        Driver.AnimationEvent(player, "SoMedielerRebreCopsFluix");
        Driver.AnimationEvent(player, "SoMedielerRebreCopsForts");
        Driver.AnimationEvent(player, "SoMedielerCopPunys");
        Assert.Equal(new[] { "trepitjaTerra", "trepitjaTerraFort", "rebreCopsFluix", "rebreCopsForts", "armesPunys" }, so.played.Select(c => c.name));
        // The floodies view loops its clip on the source, and switching back to normal view stops
        // it.
        medieler.ActivarVisioFloodies();
        Assert.True(so.isPlaying && so.loop && so.clip == sons.visioFloodies);
        medieler.ActivarVisioNormal();
        Assert.False(so.isPlaying);
        NoExceptions();
    }

    [Fact]
    public void TimedModifierLosesItsLevelsWhenItExpires()
    {
        var (player, _, _) = Player();
        var at = player.AtributController();
        int força = at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.força).ValorFinal;
        // The untimed level 2 and the timed level 3 with a 1 s duration merge into level 5. The
        // timed levels are still there at 0.9 s and gone by 1.1 s, leaving level 2.
        at.AfegirModificadorMedieler(Mod(TipusAtributsEsserViu.força, 5, 2), true);
        at.AfegirModificadorMedieler(Mod(TipusAtributsEsserViu.força, 5, 3, 1f), true);
        var mods = at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.força).GetModificadors;
        Assert.Equal(5, mods["3Foc"].nivell);
        Driver.Seconds(0.9f);
        Assert.Equal(5, mods["3Foc"].nivell);
        Driver.Seconds(0.2f);
        Assert.Equal(2, mods["3Foc"].nivell);
        // After expiry, the final força is still 5 above where it started.
        Assert.Equal(força + 5, at.ObtenirHabilitats(Fis, TipusAtributsEsserViu.força).ValorFinal);
        NoExceptions();
    }

    /// <summary>Runs a save or load with the local application data folder in a fresh place.</summary>
    static void InFolder(Action<string> run)
    {
        // The old value is kept so it can be restored.
        var previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        var dir = Directory.CreateTempSubdirectory("skills").FullName;
        // On Unix, .NET resolves the local application data folder from `XDG_DATA_HOME`, so the
        // save lands in the temporary directory at the path passed to `run`.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
        try { run(Path.Combine(dir, "Mediepolys", "AtributsPersonatge.med")); }
        finally
        {
            // Restoring and deleting in `finally` keeps a failing test from leaving the variable
            // or the folder behind.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void CharacterRecordIsSavedLoadedAndRead()
    {
        var (player, _, _) = Player();
        var menu = new GameObject("Menu").AddComponent<GuardarDadesChar>();
        // The record to save is the static creation record, filled with a name, two colour
        // strings, three physical base values and a hunger value.
        var desat = DadesCreacioPersonatge.guardaPersonatge = new AtributsPersonatge();
        desat.NomJugador = "Arnau";
        desat.ColorPell = "0.5:0.25:1:1";
        desat.ColorPantalons = "0:1:0:0.5";
        desat.HabilitatsPersonatge.AtFisiquesPersonatge.Resistencia.ValorBase = 20;
        desat.HabilitatsPersonatge.AtFisiquesPersonatge.Destresa.ValorBase = 30;
        desat.HabilitatsPersonatge.AtFisiquesPersonatge.Força.ValorBase = 40;
        desat.EstatPersonatge.Gana = 600;
        var feines = new FeinesPersonatge();
        // Jobs are passed as basic, advanced and corrupt lists, each with a name and an enabled
        // flag.
        feines.CopiaTotesFeines(new() { new FeinaStruct("Ferrer", true, EnumFeina.Basica), new FeinaStruct("Pages", false, EnumFeina.Basica) },
            new() { new FeinaStruct("Alquimista", false, EnumFeina.Avançada) }, new() { new FeinaStruct("Lladre", true, EnumFeina.Corrupte) });
        DadesCreacioPersonatge.SaveFeinesPersonatge(feines);
        // The original resources object is kept so the test can check that loading replaces it.
        var recursos = desat.RecursosDelPersonatge;
        var record = player.AtributController().SkillsMedieler();
        InFolder(file =>
        {
            // Saving must create the file, and loading then fills the player's own record.
            menu.Guardar();
            Assert.True(File.Exists(file));
            menu.Carregar(record);
        });
        Assert.Equal(("Arnau", "0.5:0.25:1:1", 40), (record.NomJugador, record.ColorPell, record.HabilitatsPersonatge.AtFisiquesPersonatge.Força.ValorBase));
        Assert.Equal((600, 659), (record.EstatPersonatge.Gana, record.EstatPersonatge.Felicitat));
        Assert.IsType<RecursosPersonatge>(record.RecursosDelPersonatge);
        // The loaded resources are of the expected type, but they are a different object from the
        // one saved.
        Assert.NotSame(recursos, record.RecursosDelPersonatge);

        // Logs are cleared so that only the job lines written when `ControlAtributs` starts are
        // compared.
        Driver.Logs.Clear();
        var control = Arena.Inactive("Estats").AddComponent<ControlAtributs>();
        control.esserViuMedieler = player;
        control.gameObject.SetActive(true);
        Driver.Frame();
        // Each job is logged with its 1-based position in its own list and its enabled flag, in
        // basic, advanced, corrupt order.
        Assert.Equal(new[] { "1: Ferrer -> True", "2: Pages -> False", "1: Alquimista -> False", "1: Lladre -> True" }, Driver.Logs);
        // A private field is read by reflection and must be 13.
        Assert.Equal(13, typeof(ControlAtributs).GetField("tempsReduirEstats", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control));
        var color = typeof(ControlAtributs).GetMethod("GetColorPantalonsPell", BindingFlags.NonPublic | BindingFlags.Instance);
        // The colour strings are "r:g:b:a". An argument of false reads the skin colour and true
        // reads the trousers colour.
        Assert.Equal(new Color(0.5f, 0.25f, 1f, 1f), color.Invoke(control, new object[] { false }));
        Assert.Equal(new Color(0f, 1f, 0f, 0.5f), color.Invoke(control, new object[] { true }));
        NoExceptions();
    }

    [Fact]
    public void LoadingKeepsTheRecordWithoutAFileAndRefusesForeignTypes()
    {
        var menu = new GameObject("Menu").AddComponent<GuardarDadesChar>();
        var record = new AtributsPersonatge { NomJugador = "Nuria" };
        InFolder(file =>
        {
            // With no file in the folder, loading leaves the record unchanged.
            menu.Carregar(record);
            Assert.Equal("Nuria", record.NomJugador);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
#pragma warning disable SYSLIB0011
            // A `Version` is written with `BinaryFormatter`. Loading must refuse that type with a
            // `SerializationException` whose message starts "Tipus no permes", and the record must
            // stay unchanged.
            using (var stream = File.Create(file)) new BinaryFormatter().Serialize(stream, new Version(1, 2));
#pragma warning restore SYSLIB0011
            var error = Assert.Throws<SerializationException>(() => menu.Carregar(record));
            Assert.StartsWith("Tipus no permes", error.Message);
        });
        Assert.Equal("Nuria", record.NomJugador);
    }

    [Fact]
    public void AnalyticsReportFightStyleAndKills()
    {
        // The static kill counter outlives each test, so it is reset here to keep the totals at 1
        // and 2.
        typeof(MediepolysAnalytics).GetField("enemicsMorts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        var (player, _, _) = Player();
        Driver.Seconds(2f);
        player.GetMedielerController().DefinirEstilLluitaMedieler();
        var (name, data) = UnityEngine.Analytics.Analytics.Events.Last();
        Assert.Equal("EstilLluita", name);
        // After 2 s of play, the fist style is reported as about 2, to one decimal.
        Assert.Equal(2f, (float)data["Punys"], 1);
        Assert.Contains("Resultat analitic: Ok (Punys)", Driver.Logs);
        NoExceptions();

        Arena.DeadEnemy(new Vector3(0f, 0f, 6f));
        Arena.DeadEnemy(new Vector3(0f, 0f, 9f));
        var kills = UnityEngine.Analytics.Analytics.Events.Where(e => e.name == "Kills").Select(e => e.data["Enemics total morts"]);
        // Each dead enemy sends a "Kills" event carrying the running total as a float.
        Assert.Equal(new object[] { 1f, 2f }, kills);
        NoExceptions();
    }
}
