/*
 * Runs the scene from Main. After a reset it builds the floor, both fighters and an axe, then
 * scripts the player's inputs, animation events and physics contacts through Driver. It then adds
 * a day-night cycle, a blood effect and two spreading structures, lets five seconds pass, and
 * prints the state each part reached.
 */
using System;
using UnityEngine;
using UnityEngine.VFX;

/// <summary>
/// Plays the host's part: builds one small arena as a scene would, runs the player loop for a few
/// seconds and prints what the game's code did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Driver.Reset();

        Arena.Floor();
        var player = Arena.Fighter("Medieler", new Vector3(0f, 0f, 0f), true);
        // The enemy stands one unit ahead of the player on z.
        var enemy = Arena.Fighter("Bandit", new Vector3(0f, 0f, 1f), false);
        var axe = Arena.Weapon("Destral", new Vector3(0.5f, 0.5f, 1f), EnumTipusEstilLluita.ArmaPesada);
        Driver.Seconds(1f);

        // The player turns right, punches the enemy with its right fist, then picks up the axe.
        Driver.Press("<Keyboard>/WASD", new Vector2(1f, 0f));
        Driver.Seconds(1f);
        Driver.Release("<Keyboard>/WASD");
        Driver.Press("<Mouse>/leftButton");
        Driver.Release("<Mouse>/leftButton");
        // The events with 1 and then 0 bracket the punch, so the collision below falls between
        // them.
        Driver.AnimationEvent(player, "ActivarAtacantArma", 1);
        var fist = player.transform.Find("PunyDret");
        // Moves the fist 200/60, about 3.33 units, along its forward direction before one frame
        // runs.
        fist.position += fist.forward * (200f / 60f);
        Driver.Frame();
        // The path follows the names CosArmadura gives: Esquelet, then Os plus the body part's
        // enum name.
        Driver.Collide(fist.GetComponent<Collider>(), enemy.transform.Find("Esquelet/OsTroncSuperior").GetComponent<Collider>(), fist.position);
        Driver.AnimationEvent(player, "ActivarAtacantArma", 0);
        // The reach meets the axe first; then e is pressed and the pick-up animation event fires.
        Driver.Trigger(player.transform.Find("Abast").GetComponent<Collider>(), axe.GetComponent<Collider>());
        Driver.Press("<Keyboard>/e");
        Driver.Release("<Keyboard>/e");
        Driver.AnimationEvent(player, "AgafarObjecteTerra");

        // Then it sprints and jumps.
        Driver.Press("<Keyboard>/leftShift");
        Driver.Press("<Keyboard>/space");
        Driver.Seconds(0.5f);
        // Taken before the EstaSaltant event, so it can be compared with the final position
        // printed at the end.
        var jumpedTo = player.transform.position;
        Driver.AnimationEvent(player, "EstaSaltant", 0);

        var sun = new GameObject("Sol").AddComponent<Light>();
        // The cycle stays inactive until its sun and time of day are set, then it is switched on.
        var cycle = Arena.Inactive("CicleDiaNit").AddComponent<DayNightCycle>();
        cycle.sun = sun;
        cycle.currentTimeOfDay = 0.3f;
        cycle.gameObject.SetActive(true);

        var blood = Arena.Inactive("Sang");
        blood.transform.position = new Vector3(2f, 1.25f, 0f);
        var bloodEffect = blood.AddComponent<VisualEffect>();
        // GetMask builds the mask from the layer name, the same bit as 1 << Arena.Ground.
        blood.AddComponent<CalcularAlturaTerra>().terra = LayerMask.GetMask("Ground");
        blood.SetActive(true);

        var material = ScriptableObject.CreateInstance<MaterialElementAttributes>();
        material.fireAttribute = new AtrObjectStruct { volatility = 10, vulnerability = 1, timeExpand = 1, elementMaterialLast = 30 };
        var fire = ScriptableObject.CreateInstance<SpreadElementAttributes>();
        fire.element = SpreadElementType.Fire;
        fire.damage = 10;
        fire.MaxQuantity = 100;
        var wood = ScriptableObject.CreateInstance<ObjectAttributes>();
        var bonfire = Arena.Structure("Foguera", new Vector3(-3f, 0.5f, 0f), true, wood, material, fire);
        var hut = Arena.Structure("Cabana", new Vector3(-2f, 0.5f, 0f), false, wood, material, fire);
        // Set to 17 so the last line can tell, by this value reaching 0, whether the hut caught
        // fire.
        hut.elementalDurability = 17f;
        // GetComponentInChildren finds each piece's BoxCollider, the only BoxCollider Structure
        // adds.
        Driver.Trigger(bonfire.GetComponentInChildren<BoxCollider>(), hut.GetComponentInChildren<BoxCollider>());

        Driver.Seconds(5f);

        Console.WriteLine();
        Console.WriteLine("== Arena after " + Time.time.ToString("0.0") + " s ==");
        Console.WriteLine("Sun: time of day " + cycle.currentTimeOfDay.ToString("0.000") + ", intensity " + sun.intensity.ToString("0.00"));
        Console.WriteLine("Ground height under the blood: " + bloodEffect.GetFloat("alturaTerra").ToString("0.00"));
        Console.WriteLine("Player jumped to " + jumpedTo + ", now at " + player.transform.position + ", facing " + player.transform.eulerAngles.y.ToString("0") + " degrees");
        Console.WriteLine("Weapon in hand: " + axe.name + " in " + axe.transform.parent?.name + " (equipped: " + axe.EstaEquipada() + ")");
        Console.WriteLine("Enemy floodies: " + enemy.GetFloodies().GetCurrentFloodies().ToString("0") + " of 10000");
        Console.WriteLine("Exceptions: " + Driver.Exceptions.Count);
        Console.WriteLine("Bonfire durability: " + bonfire.durability.ToString("0.0") + ", hut durability: " + hut.durability.ToString("0.0") + " (hut caught fire: " + (hut.elementalDurability == 0) + ")");
    }
}
