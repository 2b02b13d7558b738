/*
 * Holds a character's skill attributes and keeps on-screen numbers in step with them.
 * AtributsController builds one AtributsPersonatge per GameObject and routes experience gains
 * through PujarDeNivell into AtributsStruct. For a TipusMonstre.myself character it also refreshes
 * Text labels, plays a level-up sound and briefly shows a 3D label for the improved skill. Timed
 * modifiers enter through AfegirModificadorMedieler, are stored in each AtributsStruct's
 * dictionary and are reduced again by a coroutine once their duration passes. AtributsStruct turns
 * accumulated experience into levels and computes a final value from base, percentage bonus and
 * modifiers, while AtributsPersonatge bundles identity, skills, state, jobs and resources and
 * copies them to or from another instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AtributsController : MonoBehaviour
{
    /// <summary>
    /// The attribute set of this character. InicialitzaAtributs creates it on first call, and
    /// SkillsMedieler and ObtenirHabilitats hand it out.
    /// </summary>
    protected AtributsPersonatge atributsMedieler;
    /// <summary>
    /// Set inside InicialitzaAtributs, not in Awake directly, so every tMonstre check depends on
    /// that call having run first.
    /// </summary>
    EsserViuController evc;
    /// <summary>
    /// Handle of the running 3D-label coroutine, kept so the next level-up can stop it before
    /// starting another.
    /// </summary>
    private Coroutine skillCo;

    /// <summary>
    /// One Text and 3D label pair per physical skill. The Text fields are written without null
    /// checks, so they must be assigned on any TipusMonstre.myself character.
    /// </summary>
    public Text numCardio;
    public SkillsUIObjects cardioUI3d;
    public Text numConstitucio;
    public SkillsUIObjects constitucioUI3d;
    public Text numDestresa;
    public SkillsUIObjects destresaUI3d;
    public Text numForça;
    public SkillsUIObjects forçaUI3d;
    public Text numInteligencia;
    public SkillsUIObjects inteligenciaUI3d;
    public Text numPrecisio;
    public SkillsUIObjects precisioUI3d;
    public Text numRecuperaçao;
    public SkillsUIObjects recuperacioUI3d;
    public Text numResistencia;
    public SkillsUIObjects resistenciaUI3d;
    public Text numSensibilitat;
    public SkillsUIObjects sensibilitatUI3d;

    public GameObject atrSkillsMedielerUI;
    public GameObject nArmadures;
    public Text numArmadura;

    bool atributsInit = false;

    /// <summary>
    /// Public, but Awake overwrites it with the SonsMedielerController on the same GameObject, so
    /// an inspector value is replaced.
    /// </summary>
    public SonsMedielerController sonsMedieler;

    private void Awake()
    {
        // Attributes are initialised before evc is read because evc is only assigned inside
        // InicialitzaAtributs. For TipusMonstre.myself the skills panel starts hidden and the
        // cardio 3D label is deactivated.
        sonsMedieler = GetComponent<SonsMedielerController>();
        InicialitzaAtributs();
        if (evc.tMonstre == TipusMonstre.myself)
        {
            SkillsUIMedieler(false);
            if (cardioUI3d != null)
            {
                cardioUI3d.gameObject.SetActive(false);
            }
        }
    }

    public void InicialitzaAtributs()
    {
        // Guarded by atributsInit, so repeat calls keep the existing attributes, including the
        // call in ObtenirHabilitats that may come before Awake. Enemic gets enemy starting values,
        // and every other TipusMonstre, myself included, gets player values.
        if (!atributsInit)
        {
            atributsMedieler = new AtributsPersonatge();
            //Skills Medieler
            evc = GetComponent<EsserViuController>();
            if (evc.tMonstre == TipusMonstre.Enemic)
            {
                atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.InicialitzaValorsEnemic();
            }
            else
            {
                atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.InicialitzaValorsPlayer();
            }
            atributsInit = true;
        }
    }

    public AtributsPersonatge SkillsMedieler()
    {
        return atributsMedieler; 
    }

    //Afegeix i Elimina modificadors en cas de ser necesari si caduquen
    //realitza augments o disminucions a les estadistiques.
    //guarda els modificadors al diccionari.
    public void AfegirModificadorMedieler(modificadors _mod, bool add)
    {
        // Dispatches on atributSkill to the matching physical attribute. Adding merges into any
        // entry with the same key, while removing drops the whole entry. impacte, carisma and
        // negociacio match no case and leave every dictionary untouched.
        switch (_mod.atributSkill)
        {
            case TipusAtributsEsserViu.cardio:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Cardio.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Cardio.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.constitucio:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Constitucio.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Constitucio.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.destresa:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Destresa.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Destresa.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.força:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Força.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Força.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.inteligencia:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Inteligencia.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Inteligencia.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.precisio:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Precisio.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Precisio.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.recuperacio:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Recuperacio.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Recuperacio.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.resistencia:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Resistencia.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Resistencia.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.sensibilitat:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Sensibilitat.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Sensibilitat.EliminarModificador(_mod.key, _mod);
                break;
            case TipusAtributsEsserViu.visibilitat:
                if (add)
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Visibilitat.AfegirModificador(_mod.key, _mod);
                else
                    atributsMedieler.HabilitatsPersonatge.AtFisiquesPersonatge.Visibilitat.EliminarModificador(_mod.key, _mod);
                break;
        }
        // Only additions can expire. A duracio of zero or less keeps the modifier until
        // EliminarModificador removes it.
        if (add)
            CheckDuracioModificador(_mod);
    }

    private void CheckDuracioModificador(modificadors pMod)
    {
        if (pMod.duracio > 0f)
        {
            StartCoroutine(BonusModificador(pMod));
        }
    }

    IEnumerator BonusModificador(modificadors pMod)
    {
        //esperem temps per eliminar el modificador
        float tempsTranscorregut = 0f;
        // Scaled time is summed each frame, and the loop ends in the first frame where the sum
        // reaches or passes duracio. While Time.timeScale is 0, deltaTime is 0 and the wait does
        // not advance.
        while (tempsTranscorregut < pMod.duracio)
        {
            tempsTranscorregut += Time.deltaTime;
            if (tempsTranscorregut > pMod.duracio)
            {
                break;
            }
            else
            {
                yield return null;
            }
        }

        // The lookup goes through grupSkill and atributSkill rather than the switch used when
        // adding. modificadors is a struct, so TryGetValue hands back a copy, and the reduced copy
        // must be written back under the same key.
        modificadors modActualitzat = new modificadors();
        if (atributsMedieler.HabilitatsPersonatge.ObtenirSkill(pMod.grupSkill, pMod.atributSkill).GetModificadors
            .TryGetValue(pMod.key, out modActualitzat))
        {
            // The entry is reduced, not removed. For example, two +5 modifiers sharing a key are
            // stored as +10, drop to +5 after the first timer and to 0 after the second, leaving a
            // zero entry. If the key is already gone, nothing changes.
            modActualitzat.nivell -= pMod.nivell;
            modActualitzat.valor -= pMod.valor;
            atributsMedieler.HabilitatsPersonatge.ObtenirSkill(pMod.grupSkill, pMod.atributSkill).GetModificadors[pMod.key] = modActualitzat;
        }

    }

    /// <summary>
    /// Fills the labels of nine physical skills. visibilitat has no label and is not shown.
    /// </summary>
    public void UpdateAtributsFisicsMedielerActual()
    {
        numCardio.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.cardio).ValorFinal.ToString();
        numConstitucio.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.constitucio).ValorFinal.ToString();
        numDestresa.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.destresa).ValorFinal.ToString();
        numForça.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força).ValorFinal.ToString();
        numInteligencia.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.inteligencia).ValorFinal.ToString();
        numPrecisio.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.precisio).ValorFinal.ToString();
        numRecuperaçao.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.recuperacio).ValorFinal.ToString();
        numResistencia.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.resistencia).ValorFinal.ToString();
        numSensibilitat.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(TipusGrupSkill.Fisica, TipusAtributsEsserViu.sensibilitat).ValorFinal.ToString();
    }

    public void SkillsUIMedieler(bool activar)
    {
        // nArmadures has no null check of its own, so it must be assigned whenever the panel is.
        if (atrSkillsMedielerUI != null)
        {
            atrSkillsMedielerUI.SetActive(activar);
            nArmadures.SetActive(activar);
        }
    }

    #region SumarExperiencia
    public void AdquirirPuntsHabilitat(AdaptativeSkillParameter asp)
    {
        // The level-up runs for any character. Only TipusMonstre.myself gets a label refreshed,
        // and only the label of the affected skill, whose value is read from asp's own group.
        PujarDeNivell(asp);
        if (evc.tMonstre == TipusMonstre.myself)
        {
            switch (asp.tHabilitatAfectada)
            {
                case TipusAtributsEsserViu.cardio:
                    numCardio.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.constitucio:
                    numConstitucio.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.destresa:
                    numDestresa.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.força:
                    numForça.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.inteligencia:
                    numInteligencia.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.precisio:
                    numPrecisio.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.recuperacio:
                    numRecuperaçao.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.resistencia:
                    numResistencia.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                case TipusAtributsEsserViu.sensibilitat:
                    numSensibilitat.text = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).ValorFinal.ToString();
                    break;
                // These types have no Text label, so nothing is refreshed.
                case TipusAtributsEsserViu.visibilitat:
                case TipusAtributsEsserViu.impacte:
                case TipusAtributsEsserViu.carisma:
                case TipusAtributsEsserViu.negociacio:
                    break;
            }
        }
    }

    public void PujarDeNivell(AdaptativeSkillParameter asp)
    {
        // GetNivellsNous reads and clears the pending level count. The first call empties it, so
        // the second returns only levels gained during SumarSkill. Example: pending 0 and a gain
        // of one level give 1 > 0, so the sound and 3D label follow.
        int comparativaNiveles = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).GetNivellsNous();
        atributsMedieler.HabilitatsPersonatge.SumarSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada, asp.experienciaHabilitat);
        int nousNivells = atributsMedieler.HabilitatsPersonatge.ObtenirSkill(asp.tGrupHabilitat, asp.tHabilitatAfectada).GetNivellsNous();

        // The comparison is against the count cleared before the gain. Sound and 3D label are only
        // for TipusMonstre.myself.
        if (evc.tMonstre == TipusMonstre.myself && nousNivells > comparativaNiveles)
        {
            sonsMedieler.PujantDeNivell();
            QuinaHabilitatHaMillorat(asp.tHabilitatAfectada);
        }
    }

    /// <summary>
    /// Shows the label, prepares its target, then counts about 3 seconds of scaled time before
    /// hiding it again.
    /// </summary>
    private IEnumerator habilitatVisible(SkillsUIObjects ui3d)
    {
        ui3d.gameObject.SetActive(true); ;
        ui3d.InitTarget();
        //esperem temps per apagar el text
        float tempsTranscorregut = 0;
        int tempsVisible = 3;
        while (tempsTranscorregut < tempsVisible)
        {
            tempsTranscorregut += Time.deltaTime;
            yield return null;
        }
        //desactivem el panekk
        ui3d.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops any label coroutine still running so a new level-up does not overlap it, then shows
    /// the 3D label of the skill that improved.
    /// </summary>
    public void QuinaHabilitatHaMillorat(TipusAtributsEsserViu taev)
    {
        if (skillCo != null)
        {
            StopCoroutine(skillCo);
        }
        SkillsUIObjects ui3d = null;
        // Types without a 3D label leave ui3d null. In that case no coroutine starts and skillCo
        // keeps its previous handle.
        switch (taev)
        {
            case TipusAtributsEsserViu.cardio: ui3d = cardioUI3d; break;
            case TipusAtributsEsserViu.constitucio: ui3d = constitucioUI3d; break;
            case TipusAtributsEsserViu.destresa: ui3d = destresaUI3d; break;
            case TipusAtributsEsserViu.força: ui3d = forçaUI3d; break;
            case TipusAtributsEsserViu.inteligencia: ui3d = inteligenciaUI3d; break;
            case TipusAtributsEsserViu.precisio: ui3d = precisioUI3d; break;
            case TipusAtributsEsserViu.recuperacio: ui3d = recuperacioUI3d; break;
            case TipusAtributsEsserViu.resistencia: ui3d = resistenciaUI3d; break;
            case TipusAtributsEsserViu.sensibilitat: ui3d = sensibilitatUI3d; break;
        }
        if (ui3d != null)
        {
            skillCo = StartCoroutine(habilitatVisible(ui3d));
        }
    }

    public void AdquirirVarisPuntsHabilitat(AdaptativeSkillParameter[] grupHabilitats)
    {
        // Each parameter goes only through PujarDeNivell, so sound and 3D label still follow a
        // level gained, but no Text label is refreshed as in AdquirirPuntsHabilitat. Each new
        // level-up stops the previous label coroutine, so the label of the last improved skill is
        // the one that runs its full time.
        for (int i = 0; i < grupHabilitats.Length; i++)
        {
            PujarDeNivell(grupHabilitats[i]);
        }
    }
    #endregion

    public AtributsStruct ObtenirHabilitats(TipusGrupSkill grupHab, TipusAtributsEsserViu tAtr)
    {
        // Ensures the attributes exist even when called before this component's Awake.
        InicialitzaAtributs();
        return atributsMedieler.HabilitatsPersonatge.ObtenirSkill(grupHab, tAtr);
    }

}
/// <summary>
/// Character record that other instances can be copied into or out of.
/// </summary>
[System.Serializable]
public class AtributsPersonatge
{
    private float idJugador;
    private string nomJugador;
    private TipusGenere tGenere;
    private string colorPell;
    private string colorPantalons;
    private HabilitatsPers habilitatsPers;
    private FeinesPersonatge fPersonatge;
    private RecursosPersonatge recursosPersonatge;

    /// <summary>
    /// Starts with Estat's own defaults. Both copy methods replace it with the other instance's
    /// object.
    /// </summary>
    Estat estat = new Estat();

    public AtributsPersonatge()
    {
        habilitatsPers = new HabilitatsPers();
        fPersonatge = new FeinesPersonatge();
        recursosPersonatge = new RecursosPersonatge();
    }

    public void CopiarAtributsPersonatge(AtributsPersonatge guardarPersonatge)
    {
        // Pulls every field from guardarPersonatge. Skills, state and resources are assigned
        // directly rather than through a copy method, and since Estat is a class, both instances
        // then share one state object. Jobs instead go through CopiaTotesFeines into the
        // fPersonatge built by the constructor.
        idJugador = guardarPersonatge.IdCharacter;
        nomJugador = guardarPersonatge.NomJugador;
        tGenere = guardarPersonatge.tGenere;
        colorPell = guardarPersonatge.ColorPell;
        colorPantalons = guardarPersonatge.ColorPantalons;
        habilitatsPers = guardarPersonatge.HabilitatsPersonatge;
        estat = guardarPersonatge.EstatPersonatge;
        fPersonatge.CopiaTotesFeines(guardarPersonatge.FeinesDelPersonatge.GetFeinesBasica(),
            guardarPersonatge.FeinesDelPersonatge.GetFeinesAvançada(),
            guardarPersonatge.FeinesDelPersonatge.GetFeinesCorrupte());
        recursosPersonatge = guardarPersonatge.RecursosDelPersonatge;

        Debug.Log(colorPell);
        Debug.Log(colorPantalons);
        Debug.Log(nomJugador);
    }

    public void AssignarAtributsPersonatge(AtributsPersonatge guardarPersonatge)
    {
        // Mirror of CopiarAtributsPersonatge that pushes this instance's values into
        // guardarPersonatge. The target's FeinesDelPersonatge must be non-null.
        guardarPersonatge.IdCharacter = idJugador;
        guardarPersonatge.NomJugador = nomJugador;
        guardarPersonatge.tGenere = tGenere;
        guardarPersonatge.ColorPell = colorPell;
        guardarPersonatge.ColorPantalons = colorPantalons;
        guardarPersonatge.HabilitatsPersonatge = habilitatsPers;
        guardarPersonatge.EstatPersonatge = estat;
        guardarPersonatge.FeinesDelPersonatge.CopiaTotesFeines(
            fPersonatge.GetFeinesBasica(),
            fPersonatge.GetFeinesAvançada(),
            fPersonatge.GetFeinesCorrupte()
            );
        guardarPersonatge.RecursosDelPersonatge = recursosPersonatge;
    }

    #region gets and sets
    public float IdCharacter
    {
        get { return idJugador; }
        set { idJugador = value; }
    }
    public string NomJugador
    {
        get { return nomJugador; }
        set { nomJugador = value; }
    }
    public TipusGenere Genere
    {
        get { return tGenere; }
        set { tGenere = value; }
    }
    public string ColorPell
    {
        get { return colorPell; }
        set { colorPell = value; }
    }
    public string ColorPantalons
    {
        get { return colorPantalons; }
        set { colorPantalons = value; }
    }

    public HabilitatsPers HabilitatsPersonatge
    {
        get { return habilitatsPers; }
        set { habilitatsPers = value; }
    }

    public Estat EstatPersonatge
    {
        get { return estat; }
        set { estat = value; }
    }

    public FeinesPersonatge FeinesDelPersonatge
    {
        get { return fPersonatge; }
        set { fPersonatge = value; }
    }

    public RecursosPersonatge RecursosDelPersonatge
    {
        get { return recursosPersonatge; }
        set { recursosPersonatge = value; }
    }
    #endregion
}

/// <summary>
/// A change to one skill's value and level, either timed by duracio or permanent, stored under key.
/// </summary>
[System.Serializable]
public struct modificadors
{
    public int idModificador;
    public string modificadorNom;
    public TipusGrupSkill grupSkill;
    public TipusAtributsEsserViu atributSkill;
    public int nivell;
    public int valor;
    public float duracio;

    public string key
    {
        // Id and name are joined with no separator. Id 12 with name "a" gives "12a", the same key
        // as id 1 with name "2a", so such pairs merge into one entry.
        get { return idModificador.ToString() + modificadorNom; }
    }
}
/// <summary>
/// One skill: a base value, experience toward the next level, a percentage bonus and keyed
/// modifiers.
/// </summary>
[System.Serializable]
public class AtributsStruct
{
    private int valorBase = 0;
    private int expAcumulada = 0;
    private int expNecessaria = 0;
    /// <summary>
    /// Levels gained since GetNivellsNous last cleared the count.
    /// </summary>
    private int nousNivells = 0;
    private int bonificador = 0;

    Dictionary<string, modificadors> modList = new Dictionary<string, modificadors>();

    public AtributsStruct(int _valor)
    {
        valorBase = _valor;
        // The threshold is the base rounded down to a ten, plus ten. Base 7 needs 10, base 15
        // needs 20 and base 20 needs 30.
        ExperienciaNecessaria = (valorBase / 10 + 1) * 10;
    }
    public AtributsStruct(int _valor, modificadors _modificadors)
    {
        valorBase = _valor;
        ExperienciaNecessaria = (valorBase / 10 + 1) * 10;
        modList.Add(_modificadors.key, _modificadors);
    }

    public void AfegirModificador(string _modKey, modificadors _mod)
    {
        Debug.Log(" Modificadors a eliminar: " + _mod.modificadorNom);
        // An existing key keeps its stored fields and only sums nivell and valor into them.
        // Because the struct copy is modified, it must be written back.
        if (modList.ContainsKey(_modKey))
        {
            //actualitza el modificador si existeix
            modificadors mod = new modificadors();
            if (modList.TryGetValue(_modKey, out mod))
            {
                mod.nivell += _mod.nivell;
                mod.valor += _mod.valor;
                modList[_modKey] = mod;
            }
        }
        else
        {
            modList.Add(_modKey, _mod);
        }
    }

    public void EliminarModificador(string _modKey, modificadors _mod)
    {
        //neteja el diccionari
        if (modList.ContainsKey(_modKey))
        {
            // Removes the whole entry by key. The values in _mod are not used.
            modList.Remove(_modKey);
        }
    }

    #region sets gets

    public int Bonificador
    {
        get { return bonificador; }
        set
        {
            bonificador = value;
        }
    }

    public int ExperienciaNecessaria
    {
        get { return expNecessaria; }
        set
        {
            expNecessaria = value;
        }
    }
    public int ExperienciaAcumulada
    {
        get { return expAcumulada; }
        set
        {
            // Assigning adds to the total rather than replacing it, then converts any surplus into
            // levels.
            expAcumulada += value;
            SumarExperiencia();
        }
    }

    private void SumarExperiencia()
    {
        if (expAcumulada >= expNecessaria)
        {
            // Worked example: base 9 needs 10, and adding 25 gives 25 ≥ 10, so 15 remains, base
            // becomes 10, the threshold becomes 20 and one level is counted; 15 < 20 then ends the
            // loop. The loop relies on expNecessaria being positive, which holds while valorBase
            // stays above -10.
            while (expAcumulada >= expNecessaria)
            {
                expAcumulada -= expNecessaria;
                ValorBase += 1;
                nousNivells++;
            }
        }
    }

    public int GetNivellsNous()
    {
        // Read and reset: a second call with no new experience in between returns 0.
        int nivellsNous = nousNivells;
        nousNivells = 0;
        return nivellsNous;
    }
    public int ValorBase
    {
        get { return valorBase; }
        set
        {
            valorBase = value;
            // Changing the base always recomputes the threshold for the next level.
            ExperienciaNecessaria = (valorBase / 10 + 1) * 10;
        }
    }

    public Dictionary<string, modificadors> GetModificadors
    {
        get { return modList; }
        set { modList = value; }
    }

    public bool signeModificadorsPositiu()
    {
        // An empty dictionary or a sum of exactly zero counts as positive. Only a negative sum of
        // valor returns false.
        bool modPositiu = true;
        int comprovarModificador = 0;
        foreach (KeyValuePair<string, modificadors> m in modList)
            comprovarModificador += m.Value.valor;

        if (comprovarModificador < 0)
            modPositiu = false;

        return modPositiu;
    }

    public int ValorFinal
    {
        get
        {
            // Base plus the ceiling of base × bonificador / 100, plus every modifier's valor;
            // nivell is ignored. Example: base 15, bonificador 10 and modifiers +3 give 15 +
            // ceil(1.5) = 17, then 20. With bonificador -10, ceil(-1.5) = -1 gives 14 before
            // modifiers.
            int total = 0;
            total += valorBase;
            //comprovem el bonus del equipament
            total += Mathf.CeilToInt(total * (bonificador / 100f));

            if (modList != null)
            {
                foreach (KeyValuePair<string, modificadors> m in modList)
                {
                    total += m.Value.valor;
                }
            }
            return total;
        }
    }
    #endregion
}
