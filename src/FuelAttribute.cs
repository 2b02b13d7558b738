using UnityEngine;

public class FuelAttribute {
    public FuelElement atr;
    /// <summary>
    /// Default entry meaning no fuel: id -1, so IsAlive reports false.
    /// </summary>
    public FuelAttribute() {
        atr = new FuelElement();
        atr.type = SpreadElementType.None;
        atr.fuelName = "";
        atr.id = -1;
        atr.originalDurability = 100;
        atr.durability = 100;
        atr.resistance = 10;
        atr.alive = 0;
        atr.absorbDamage = 0;
    }

    public FuelAttribute(FuelElement fuel) {
        atr = new FuelElement();
        CopyFuel(fuel);
    }

    /// <summary>
    /// Copy all the properties of the new fuel element to the element dictionary to be use for the SpreadingController and add new fuels 
    /// </summary>
    /// <param name="fuel">New type of fuel with its properties</param>
    public void CopyFuel(FuelElement fuel) {
        atr.type = fuel.type;
        atr.fuelName = fuel.fuelName;
        atr.id = fuel.id;
        // originalDurability takes the source's current durability, so a worn fuel starts a new
        // copy already worn.
        atr.originalDurability = fuel.durability;
        atr.durability = fuel.durability;
        atr.resistance = fuel.resistance;
        atr.alive = fuel.alive;
        atr.absorbDamage = fuel.absorbDamage;
    }

    /// <summary>
    /// Return the current element with all its properties
    /// </summary>
    /// <returns></returns>
    public FuelElement GetFuelElement() {
        return atr;
    }
}
