using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FuelController : MonoBehaviour {
    /// <summary>
    /// Dictionary is not serialised by Unity; the entries only exist after Awake fills them.
    /// </summary>
    [SerializeField] public Dictionary<SpreadElementType, FuelAttribute> fuelAttr = new Dictionary<SpreadElementType, FuelAttribute>();

    public FuelElement oil;
    public FuelElement water;

    Coroutine fuelAliveCo = null;
    private void Awake() {
        // One empty entry per element, so lookups for these four types never throw; any other type
        // does.
        fuelAttr.Add(SpreadElementType.Fire, new FuelAttribute());
        fuelAttr.Add(SpreadElementType.Ice, new FuelAttribute());
        fuelAttr.Add(SpreadElementType.Electro, new FuelAttribute());
        fuelAttr.Add(SpreadElementType.Poison, new FuelAttribute());
        if (oil != null) {
            // Oil feeds Fire and Electro; water feeds Ice and Poison.
            AddFuel(SpreadElementType.Fire, oil);
            AddFuel(SpreadElementType.Electro, oil);
        }
        if (water != null) {
            AddFuel(SpreadElementType.Ice, water);
            AddFuel(SpreadElementType.Poison, water);
        }
    }

    /// <summary>
    /// Add new fuel to the dictionary and prepare when it dissapear it reset the FuelAttribute to the dictionary
    /// </summary>
    /// <param name="type">Element to be attached to the fuel</param>
    /// <param name="element">Type of fuel with the properties</param>
    public void AddFuel(SpreadElementType type, FuelElement element) {
        element.type = type;
        fuelAttr[element.type].CopyFuel(element);
        
        // Each element fed by the fuel keeps its own expiry countdown.
        fuelAliveCo = StartCoroutine(fuelAlive(element, type));
    }

    public FuelAttribute GetFuel(SpreadElementType type) {
        return fuelAttr[type];
    }

    public bool IsAlive(SpreadElementType type) {
        bool isAlive = false;
        // Default entries have id -1; only a positive id counts as an active fuel.
        if (fuelAttr[type].GetFuelElement().id > 0) {
            isAlive = true;
        }
        return isAlive;
    }

    public void ResetFuel(SpreadElementType type) {
        fuelAttr[type] = new FuelAttribute();
    }

    /// <summary>
    /// Reduce the fuel durability in case the damage is greater or equal than the fuel resistance
    /// The durabbiliy will decrease and also the damage absorbed by the element
    /// </summary>
    /// <param name="type"> The element currently damaging </param>
    /// <param name="damage"> The damage to reduce and check for the durability</param>
    /// <returns></returns>
    public float ReduceFuel(SpreadElementType type, float damage) {
        float tmpDamage = damage;

        if (fuelAttr[type].GetFuelElement().id > 0) {
            // Resistance is a percentage: damage 20 with resistance 10 removes 18 durability.
            fuelAttr[type].GetFuelElement().durability -= tmpDamage * (1 - fuelAttr[type].GetFuelElement().resistance / 100);
            // absorbDamage is a fraction: 0.75 lets 25% of the damage through, e.g. 20 becomes 5.
            tmpDamage *= 1 - fuelAttr[type].GetFuelElement().absorbDamage;
        }
        return tmpDamage;
    }

    /// <summary>
    /// Countdown for the fuels when the element become aliveTime is started
    /// </summary>
    /// <param name="element">The fuel element</param>
    private IEnumerator fuelAlive(FuelElement element, SpreadElementType type) {
        // Fuels without a positive id skip the wait and reset at once.
        if (element.id > 0) {
            yield return new WaitForSeconds(element.alive);
        }
        ResetFuel(type);
    }
}
