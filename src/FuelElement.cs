/*
 * Editor-created asset describing one fuel: its identity, durability, percentage resistance,
 * lifetime in seconds and the share of damage it absorbs.
 */
using UnityEngine;
using UnityEngine.VFX;

[CreateAssetMenu(fileName = "FuelElement", menuName = "Fuel/Element")]
public class FuelElement : ScriptableObject {
    [SerializeField] public int id;
    [SerializeField] public SpreadElementType type = SpreadElementType.None;
    [SerializeField] public string fuelName = "";
    [SerializeField] public float durability = 100;
    [SerializeField] public float originalDurability = 100;
    [SerializeField] public float resistance = 15;

    /// <summary>
    /// How much time the fuel will be alive before dissapear
    /// </summary>
    [SerializeField] public float alive = 120;
    /// <summary>
    /// ReduceFuel multiplies damage by 1 - absorbDamage, so 0.75 lets a quarter through.
    /// </summary>
    [SerializeField] public float absorbDamage = 0.75f;
}
