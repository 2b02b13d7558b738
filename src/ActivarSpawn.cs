/*
 * Starts the SpawnEnemies component on this object when a player-tagged collider on layer 12
 * enters the trigger, and stops it when one leaves. spawnActivated is static, so every
 * ActivarSpawn shares it: once one has started spawning, entries into the others are ignored until
 * some exit clears the flag.
 */
using UnityEngine;

public class ActivarSpawn : MonoBehaviour {
    public SpawnEnemies spawn;
    static bool spawnActivated = false;

    void Awake()
    {
        spawn = GetComponent<SpawnEnemies>();
    }

    void StopTriggerSpawn(Collider other)
    {
        // A stop is not gated by spawnActivated, so any player exit stops this spawner and clears
        // the shared flag for all of them.
        if (other.gameObject.layer == 12 && other.gameObject.GetComponentInParent<EsserViuController>().CompareTag("Player"))
        {
            spawnActivated = false;
            spawn.StopSpawning();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        StartTriggerSpawn(other);
    }
    void OnTriggerExit(Collider other)
    {
        StopTriggerSpawn(other);
    }
    void StartTriggerSpawn(Collider other)
    {
        // Comprobamos si el objeto con el que choca es el jugador por el layer
        if (other.gameObject.layer == 12 && other.gameObject.GetComponentInParent<EsserViuController>().CompareTag("Player") && !spawnActivated)
        {
            spawnActivated = true;
            spawn.StartSpawning();
        }
    }
}
