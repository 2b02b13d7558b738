/*
 * Tests how fire moves from a burning structure to one it touches, wears down each structure's
 * durability and how fuel absorbs part of that damage. Each test builds structures through the
 * Structure helper, so all of them share one set of material, fire and object attributes. The
 * tests then force contact with Driver.Trigger, advance time with Driver.Seconds and read
 * durability, rigidbody and visual-effect state.
 */
using UnityEngine;
using UnityEngine.VFX;
using Xunit;

/// <summary>An element spreads through touching structures, wears them down, and fuel feeds it.</summary>
public class SpreadingTests : SceneTest
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets its own fresh
    /// ScriptableObject assets.
    /// </summary>
    readonly MaterialElementAttributes material = ScriptableObject.CreateInstance<MaterialElementAttributes>();
    readonly SpreadElementAttributes fire = ScriptableObject.CreateInstance<SpreadElementAttributes>();
    readonly ObjectAttributes wood = ScriptableObject.CreateInstance<ObjectAttributes>();

    public SpreadingTests()
    {
        material.fireAttribute = new AtrObjectStruct { volatility = 10, vulnerability = 1, timeExpand = 1, elementMaterialLast = 100 };
        fire.element = SpreadElementType.Fire;
        fire.damage = 10;
        fire.MaxQuantity = 100;
    }

    (SpreadingController, SpreadingElement) Structure(string name, bool burning, FuelElement oil = null)
    {
        // Both structures sit at the origin, so the test does not depend on physics contact: it
        // fires the trigger explicitly.
        var controller = Arena.Structure(name, Vector3.zero, burning, wood, material, fire, oil);
        return (controller, controller.GetComponentInChildren<SpreadingElement>());
    }

    [Fact]
    public void FireSpreadsToATouchingStructureAndBreaksTheBurningOne()
    {
        var (burning, burningPiece) = Structure("Foguera", true);
        var (neighbour, neighbourPiece) = Structure("Cabana", false);
        // The neighbour starts with 17 elemental durability. After 1.05 s, 8.5 of it is gone while
        // its durability stays 100, so this value absorbs the fire before the structure itself is
        // damaged.
        neighbour.elementalDurability = 17f;
        Driver.Trigger(burningPiece.GetComponent<BoxCollider>(), neighbourPiece.GetComponent<BoxCollider>());

        Driver.Seconds(1.05f);
        // The burning structure loses the same 8.5 in the same time: 100 − 8.5 = 91.5.
        Assert.Equal(91.5f, burning.durability, 3);
        Assert.Equal(8.5f, neighbour.elementalDurability, 3);
        Assert.Equal(100f, neighbour.durability);

        Driver.Seconds(1f);
        Assert.Equal(0f, neighbour.elementalDurability);
        // A positive Quantity on the neighbour's VisualEffect shows that it is now burning.
        Assert.True(neighbourPiece.GetComponent<VisualEffect>().GetFloat("Quantity") > 0f);

        Driver.Seconds(11f);
        Assert.Equal(0f, burning.durability);
        // A structure that reaches zero durability stops being kinematic and falls under physics.
        // The damaged but intact neighbour stays kinematic.
        Assert.False(burningPiece.GetComponent<Rigidbody>().isKinematic);
        Assert.True(neighbour.durability < 100f);
        Assert.True(neighbourPiece.GetComponent<Rigidbody>().isKinematic);
        NoExceptions();
    }

    [Fact]
    public void FuelAbsorbsMostOfTheDamageUntilItBurnsOut()
    {
        var oil = ScriptableObject.CreateInstance<FuelElement>();
        oil.id = 1;
        oil.alive = 3;
        var (burning, _) = Structure("Barril", true, oil);
        var fuel = burning.GetComponent<FuelController>();
        // A fire hit of 20 comes back as 5, so a quarter of the damage passes through while fuel
        // is alive.
        Assert.Equal(5f, fuel.ReduceFuel(SpreadElementType.Fire, 20f), 3);

        Driver.Seconds(1.05f);
        // With fuel, the same interval costs 8.5 × 0.25 = 2.125, leaving 97.875.
        Assert.Equal(100f - 8.5f * 0.25f, burning.durability, 3);
        Assert.True(fuel.IsAlive(SpreadElementType.Fire));
        Assert.True(fuel.IsAlive(SpreadElementType.Electro));

        Driver.Seconds(2f);
        // Fuel with alive set to 3 still reports alive at 1.05 s and no longer does at 3.05 s, for
        // fire and electro alike.
        Assert.False(fuel.IsAlive(SpreadElementType.Fire));
        Assert.False(fuel.IsAlive(SpreadElementType.Electro));
        NoExceptions();
    }
}
