/*
 * Asset giving one material its per-element behaviour, with one AtrObjectStruct each for fire,
 * ice, poison and electro. The spreading code reads values such as vulnerability, volatility,
 * timeExpand and elementMaterialLast from the struct that GetMaterialElementAttributes picks for
 * the requested element.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialElementAttributes", menuName = "Spreading/Material element attribute")]
public class MaterialElementAttributes : ScriptableObject {
    [SerializeField] public AtrObjectStruct fireAttribute;
    [SerializeField] public AtrObjectStruct iceAttribute;
    [SerializeField] public AtrObjectStruct poisonAttribute;
    [SerializeField] public AtrObjectStruct electroAttribute;

    public AtrObjectStruct GetMaterialElementAttributes(SpreadElementType spreadType) {
        AtrObjectStruct atr;
        switch (spreadType) {
            case SpreadElementType.Fire:
                atr = fireAttribute;
                break;
            case SpreadElementType.Ice:
                atr = iceAttribute;
                break;
            case SpreadElementType.Poison:
                atr = poisonAttribute;
                break;
            case SpreadElementType.Electro:
                atr = electroAttribute;
                break;
            // None or any unlisted element falls back to the fire attributes.
            default:
                atr = fireAttribute;
                break;
        }
        return atr;
    }
}
