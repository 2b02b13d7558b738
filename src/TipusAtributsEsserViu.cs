using System;
[Serializable]
public enum TipusAtributsEsserViu
{
    /* -----------FISICS-------------*/
    cardio, //Es pot recuperar stamina mes rapid
    recuperacio, //La barra d'stamina es mes gran i dura mes temps
    força,
    impacte, //Les armes fan mes mal 
    resistencia,
    constitucio, //Tenen mes vida 
    destresa, //mes distancia destreu escuts
            //Hi ha atributs visibles
    precisio, //Fer mal als sospitosos del armadura
    visibilitat, //El sospitos es baix
    sensibilitat, //Dona mes marge de atac de reaccio
                 /*-------------SOCIAL-----------*/
    carisma,
    negociacio,
    /// <summary>
    /// Intelligence affects conversion to advanced jobs.
    /// </summary>
    inteligencia, //Et puedes convertir en personas mas avanzadas, primordial +10 LLEnyataire +5 Corrupte
    /*-------------BASIC----------*/
    llenyetaire,
    mineral,
    cultiu,
    criança,
    confeccio,
    cuina,
    construccio,
    metalls,
    fusta,
    medicina,
    /*--------------AVANÇA-----------*/
    seguretat, //Pagan per fer marxar la gent - Soldats
    comerciant,
    caçador,
    alquimista,
    oci,
    artista,
    monjo,
    professor,
    traficant,
    mercenari,
    manipulador, //Variant de traficant
    explotador,
    enginyer,
    lladre,

}
