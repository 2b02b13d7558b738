/*
 * Asset for one spreading element: its type, base damage, area factor, particle cap and visual
 * effect. Damage and expansion both scale linearly with intensity.
 */
using UnityEngine;
using UnityEngine.VFX;

[CreateAssetMenu(fileName = "SpreadElementAttributes", menuName = "Spreading/Spread element attributes")]
public class SpreadElementAttributes : ScriptableObject
{
    [SerializeField] public SpreadElementType element;
    [SerializeField] public float damage;
    [SerializeField] public float area;
    [SerializeField] public float MaxQuantity;
    public MeshRenderer mesh;
    public VisualEffectAsset effect;



    public float DoDamage(float intensity) {
        return damage * intensity;
    }

    public float Expansion(float intensity) {
        return intensity * area;
    }
    
}
