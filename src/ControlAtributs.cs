/*
 * Reads the player's attributes from an EsserViuController at startup. It logs the three job lists
 * and derives tempsReduirEstats from resistance, dexterity and strength. GetColorPantalonsPell
 * turns a stored colon-separated colour string into a Color. The sliders and texts for hunger,
 * thirst, sleep, happiness and temperature are held as scene references.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlAtributs : MonoBehaviour
{
    public EsserViuController esserViuMedieler;
    int tempsReduirEstats;

    public Slider GanaSlider, SetSlider, SonSlider, FelicitatSlider;
    public Text GanaText, SetText, SonText, FelicitatText, TemperaturaText;

    public void CarregarJugadorMediepolys()
    {
        // Each list is logged with its own 1-based counter, which is reset between lists.
        int fContador = 1;
        foreach (FeinaStruct f in esserViuMedieler.AtributController().SkillsMedieler().FeinesDelPersonatge.GetFeinesBasica())
        {
            Debug.Log(fContador + ": " + f.Feina + " -> " + f.Actiu);
            fContador++;
        }

        fContador = 1;
        foreach (FeinaStruct f in esserViuMedieler.AtributController().SkillsMedieler().FeinesDelPersonatge.GetFeinesAvançada())
        {
            Debug.Log(fContador + ": " + f.Feina + " -> " + f.Actiu);
            fContador++;
        }

        fContador = 1;
        foreach (FeinaStruct f in esserViuMedieler.AtributController().SkillsMedieler().FeinesDelPersonatge.GetFeinesCorrupte())
        {
            Debug.Log(fContador + ": " + f.Feina + " -> " + f.Actiu);
            fContador++;
        }
    }

    Color GetColorPantalonsPell(bool pant)
    {
        // Parts fill r, g, b and a in order, so "0.5:0.2:0.1:1" gives (0.5, 0.2, 0.1, 1). With
        // fewer than four parts the rest stay 0, and a fifth part resets the result to transparent
        // black. float.Parse uses the current culture and throws on any part that is not a number.
        int color = 0;
        Color newCol = new Color();

        string[] coloresRGB;
        if (pant)
        {
            coloresRGB = esserViuMedieler.AtributController().SkillsMedieler().ColorPantalons.Split(':');
        }
        else
        {
            coloresRGB = esserViuMedieler.AtributController().SkillsMedieler().ColorPell.Split(':');
        }

        foreach (string rgba in coloresRGB)
        {
            Debug.Log("Traient el color: " + float.Parse(rgba));
            switch (color)
            {
                case 0:
                    newCol.r = float.Parse(rgba);
                    color++;
                    break;
                case 1:
                    newCol.g = float.Parse(rgba);
                    color++;
                    break;
                case 2:
                    newCol.b = float.Parse(rgba);
                    color++;
                    break;
                case 3:
                    newCol.a = float.Parse(rgba);
                    color++;
                    break;
                default:
                    newCol = new Color(0, 0, 0, 0);
                    break;
            }
        }
        return newCol;
    }




    // Start is called before the first frame update
    void Start()
    {
        CarregarJugadorMediepolys();
        CalcularTempsReduirEstat();
    }

    void CalcularTempsReduirEstat()
    {
        // Resistance plus a tenth of dexterity and strength combined, then halved, all in integer
        // division. Example: resistencia 20, destresa 30 and força 40 give (20 + 70/10) / 2 = 27 /
        // 2 = 13.
        tempsReduirEstats = (esserViuMedieler.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.resistencia).ValorFinal +
                                                    (esserViuMedieler.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.destresa).ValorFinal +
                                                    esserViuMedieler.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força).ValorFinal) / 10) / 2;
    }

    void ReduirEstats()
    {
        if (Time.deltaTime % tempsReduirEstats == 0)
        {
            switch (esserViuMedieler.GetMedielerController().EstatMoviment())
            {
                case EnumEstatMoviment.Acotxar:
                    break;
                case EnumEstatMoviment.AcotxarRapid:
                    break;
                case EnumEstatMoviment.Caminar:
                    break;
                case EnumEstatMoviment.Trotar:
                    break;
                case EnumEstatMoviment.Correr:
                    break;
                case EnumEstatMoviment.LluitarEnemic:
                    break;
                case EnumEstatMoviment.LluitarMedieler:
                    break;
                case EnumEstatMoviment.Defensar:
                    break;
                default:
                    break;
            }




        }
    }
    void ReduirTemperatura() { }
    GuardarDadesChar loadCar = new GuardarDadesChar();
}
