using System;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

/// <summary>Targets and enemies: the player's camera rig, enemy spawners and their zones, and golems.</summary>
public static partial class Arena
{
    /// <summary>The layer of walls, which hide targets from the player.</summary>
    public const int Parets = 14;

    /// <summary>
    /// The player's camera rig (follow camera, focus camera on the group of the player and the
    /// target) and the reach in which its targets are seen, walls hiding them.
    /// </summary>
    public static CineController Cameres(EsserViuController player, float abast = 10f)
    {
        var rig = Inactive("CameresMedieler");
        var cine = rig.AddComponent<CineController>();
        cine.cameraMedieler = player.GetMedielerController().cameraMediepolys;
        cine.targetGroup = Child("TargetGroup", rig).AddComponent<CinemachineTargetGroup>();
        cine.targetGroup.AddMember(player.transform, 1f, 1f);
        cine.cameraFocus = Child("CameraFocus", rig).AddComponent<CinemachineVirtualCamera>();
        player.cineController = cine;
        var targets = player.GetMedielerTargets();
        targets.fov.obstacleMask = 1 << Parets;
        var reach = targets.gameObject.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = abast;
        rig.SetActive(true);
        return cine;
    }

    /// <summary>
    /// An enemy kept switched off, far from the arena, for spawners to copy; it is born armoured.
    /// </summary>
    public static GameObject EnemicModel(string name)
    {
        var model = Fighter(name, new Vector3(0f, 0f, -500f), false).gameObject;
        model.SetActive(false);
        ArmaduresEnemic(model.GetComponent<SpawnArmadures>());
        return model;
    }

    /// <summary>
    /// A spawner with one spawn point 2 ahead of it. With a zone it is started when the player
    /// enters: waves ask it for each enemy, the other zone lets it make numEnemics by itself.
    /// </summary>
    public static SpawnEnemies Spawner(string name, Vector3 at, GameObject model, int numEnemics, bool onades = false)
    {
        var go = Inactive(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider>().isTrigger = true;
        var spawn = go.AddComponent<SpawnEnemies>();
        spawn.enemics = new[] { model };
        spawn.puntsSpawn = new[] { Child("PuntSpawn", go, new Vector3(0f, 0f, 2f)).transform };
        spawn.numEnemics = numEnemics;
        if (onades)
        {
            var waves = go.AddComponent<EnemyWaves>();
            waves.spawn = spawn;
            waves.increaseWave = 1f;
        }
        else
        {
            go.AddComponent<ActivarSpawn>();
        }
        go.SetActive(true);
        return spawn;
    }

    /// <summary>
    /// A golem: an enemy fighter whose body has a mesh for each element, of which it shows its own
    /// with that element's material.
    /// </summary>
    public static GolemController Golem(string name, Vector3 at, ElementGolem element, params MaterialGolem[] materials)
    {
        return (GolemController)Fighter(name, at, false, root =>
        {
            foreach (ElementGolem e in Enum.GetValues(typeof(ElementGolem)))
            {
                var cos = Child("Cos" + e, root);
                cos.AddComponent<SkinnedMeshRenderer>();
                cos.AddComponent<TipusGolem>().Element = e;
            }
            var golem = root.AddComponent<GolemController>();
            golem.tipus = element;
            golem.MaterialsDelsGolems = new List<MaterialGolem>(materials);
        }).GetMedielerController();
    }
}
