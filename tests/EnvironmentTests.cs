/*
 * Checks scene components one at a time: the sun's angle and intensity across the day, cloud
 * particle systems switched by a chance value, the ground height under a blood effect, and hair,
 * chain links and a catapult load following the transforms they are attached to.
 */
using UnityEngine;
using UnityEngine.VFX;
using Xunit;

/// <summary>The sun, clouds, blood on the ground, hair, chains and the catapult.</summary>
public class EnvironmentTests : SceneTest
{
    /// <summary>
    /// At time 0.24 the sun has intensity 1 and a tilt of -3.6 degrees, which is 0.24 × 360 − 90.
    /// At 0.8 it is dark, and 60 seconds carry the clock from 0 to 0.5, where the set intensity of
    /// 2 returns.
    /// </summary>
    [Fact]
    public void SunTurnsOverTheDayAndIsDarkAtNight()
    {
        var sun = new GameObject("Sol").AddComponent<Light>();
        sun.intensity = 2f;
        var cycle = Inactive("Cicle").AddComponent<DayNightCycle>();
        cycle.sun = sun;
        cycle.currentTimeOfDay = 0.24f;
        cycle.gameObject.SetActive(true);

        Driver.Seconds(Time.fixedDeltaTime);
        Assert.Equal(1f, sun.intensity, 3);
        Assert.Equal(-3.6f, Mathf.DeltaAngle(0f, sun.transform.localRotation.eulerAngles.x), 1);

        cycle.currentTimeOfDay = 0.8f;
        Driver.Seconds(Time.fixedDeltaTime);
        Assert.Equal(0f, sun.intensity);

        cycle.currentTimeOfDay = 0f;
        Driver.Seconds(60f);
        Assert.Equal(0.5f, cycle.currentTimeOfDay, 2);
        Assert.Equal(2f, sun.intensity);
        NoExceptions();
    }

    [Fact]
    public void CloudActivityFollowsItsChance()
    {
        var nuvol = Inactive("Nuvol").AddComponent<Nuvol>();
        nuvol.partLlamp = new GameObject("Llamp").AddComponent<ParticleSystem>();
        nuvol.partNuvol = new GameObject("Nuvol").AddComponent<ParticleSystem>();
        nuvol.partPluja = new GameObject("Pluja").AddComponent<ParticleSystem>();
        nuvol.partNeu = new GameObject("Neu").AddComponent<ParticleSystem>();
        nuvol.gameObject.SetActive(true);
        Driver.Frame();
        Assert.Equal(nuvol.IsNuvolActiu(), nuvol.partNuvol.isPlaying);
        Assert.True(nuvol.partPluja.isStopped);

        // A chance argument of 0 makes the cloud active and 100 makes it inactive.
        nuvol.GenerateNuvolActivity(0);
        Assert.True(nuvol.IsNuvolActiu());
        nuvol.GenerateNuvolActivity(100);
        Assert.False(nuvol.IsNuvolActiu());
        nuvol.EmitLlamp();
        Assert.Equal(1, nuvol.partLlamp.particleCount);
    }

    [Fact]
    public void BloodKnowsTheGroundHeightUnderIt()
    {
        // The box on layer 8 is one unit tall around the origin, so its top is at 0.5, the height
        // the blood reports from 3.5 above.
        var ground = new GameObject("Terra") { layer = 8 };
        ground.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
        var blood = Inactive("Sang");
        blood.transform.position = new Vector3(0f, 3.5f, 0f);
        var vfx = blood.AddComponent<VisualEffect>();
        blood.AddComponent<CalcularAlturaTerra>().terra = 1 << 8;
        blood.SetActive(true);
        Driver.Frame();
        Assert.Equal(0.5f, vfx.GetFloat("alturaTerra"), 3);
    }

    [Fact]
    public void HairChainAndCatapultFollowTheirBones()
    {
        var head = new GameObject("Cap");
        head.transform.position = new Vector3(1f, 2f, 3f);
        head.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        var hair = Inactive("Cabell").AddComponent<MoureCabell>();
        hair.engatxaCap = head.transform;
        hair.gameObject.SetActive(true);

        var anchor = Inactive("Anella0");
        // With birthChain set on the parent ring, one frame is enough for the child's joint to
        // connect to a Rigidbody on the parent.
        anchor.AddComponent<ConnectaCadena>().birthChain = true;
        var link = Child("Anella1", anchor);
        link.AddComponent<CharacterJoint>();
        link.AddComponent<ConnectaCadena>();
        anchor.SetActive(true);

        Driver.Frame();
        Assert.Equal(head.transform.position, hair.transform.position);
        Assert.Equal(head.transform.rotation, hair.transform.rotation);
        Assert.Same(anchor.GetComponent<Rigidbody>(), link.GetComponent<CharacterJoint>().connectedBody);

        var load = new GameObject("Pedra").AddComponent<CarregarCatapulta>();
        // The stone follows the head once loaded, and Llença unparents it.
        load.Carregar(head.transform);
        head.transform.position += Vector3.up;
        Assert.Equal(head.transform.position, load.transform.position);
        load.Llença();
        Assert.Null(load.transform.parent);
        NoExceptions();
    }
}
