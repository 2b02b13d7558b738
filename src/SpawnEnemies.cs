using System.Collections;
using UnityEngine;

/// <summary>
/// Makes enemies from its prefabs at its spawn points. Once started it makes one every tempsSpawn
/// seconds until it has made numEnemics or is stopped; a wave zone, which keeps numEnemics at 0,
/// asks for each one itself.
/// </summary>
public class SpawnEnemies : MonoBehaviour
{
    public GameObject[] enemics;
    public Transform[] puntsSpawn;
    public float tempsSpawn = 3f;
    public int numEnemics = 3;

    private Coroutine spawning;

    public void StartSpawning()
    {
        StopSpawning();
        spawning = StartCoroutine(Spawnejar());
    }

    public void StopSpawning()
    {
        if (spawning != null)
        {
            StopCoroutine(spawning);
            spawning = null;
        }
    }

    private IEnumerator Spawnejar()
    {
        for (int i = 0; i < numEnemics; i++)
        {
            yield return new WaitForSeconds(tempsSpawn);
            BornEnemy();
        }
        spawning = null;
    }

    /// <summary>
    /// A random prefab at a random spawn point; one kept switched off in the scene is switched on.
    /// Null when what was made is not an enemy medieler.
    /// </summary>
    public MedielerEnemicController BornEnemy()
    {
        Transform punt = puntsSpawn[Random.Range(0, puntsSpawn.Length)];
        GameObject enemic = Instantiate(enemics[Random.Range(0, enemics.Length)], punt.position, punt.rotation);
        enemic.SetActive(true);
        return enemic.GetComponent<MedielerEnemicController>();
    }
}
