/*
 * A mutable record of one job: its name, whether it is active and its EnumFeina kind. It defaults
 * to an empty name, inactive and Basica.
 */
using UnityEngine;

[System.Serializable]
public class FeinaStruct
{
    bool actiu;
    string feina = "";
    EnumFeina tipusFeina = EnumFeina.Basica;

    public FeinaStruct()
    {

    }
    public FeinaStruct(string _feina, bool _actiu, EnumFeina _tipusFeina)
    {
        feina = _feina;
        actiu = _actiu;
        tipusFeina = _tipusFeina;
    }
    public void CanviarAtributs(string _feina, bool _actiu, EnumFeina _tipusFeina)
    {
        // Replaces all three fields at once, matching the three-argument constructor.
        feina = _feina;
        actiu = _actiu;
        tipusFeina = _tipusFeina;
    }

    public string Feina { get { return feina; } set { feina = value; } }
    public bool Actiu { get { return actiu; } set { actiu = value; } }
    public EnumFeina TipusFeina { get { return tipusFeina; } set { tipusFeina = value; } }
}
