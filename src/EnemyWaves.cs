/*
 * Runs enemy waves that start when the player's own creature enters this trigger. LateUpdate
 * spawns one enemy about every three seconds until the wave quota is reached. It then polls the
 * spawned enemies and stops spawning once none remain alive. Each wave raises the quota by
 * increaseWave.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyWaves : MonoBehaviour
{
    private int enemiesAlive;
    private int enemiesBorn;
    public int waveNumber;
    public float increaseWave;
    public int NextWaveNumber;
    private int dead, alive;
    public SpawnEnemies spawn;
    EsserViuController entrarSpawn;
    bool spawnActivated;
    public float timer;
    public int seconds;
    
    /// <summary>
    /// Compared against an integer count, so fractions round up: 1 plus an increaseWave of 1.5
    /// gives 2.5, and counts 0, 1 and 2 are all below it, so three enemies spawn.
    /// </summary>
    public float enemiesPerWave = 1;
    List<MedielerEnemicController> enemicsVius = new List<MedielerEnemicController>();

    private void Awake()
    {
        NextWaveNumber = waveNumber;
    }

    private void LateUpdate()
    {
        if (spawnActivated)
        {
            if (enemiesBorn < enemiesPerWave)
            {
                // Fires once the timer reaches 3 whole seconds; resetting the timer after each
                // spawn restarts the count.
                if (CountSecs() == 3)
                {
                    MedielerEnemicController medielerEnemicController = spawn.BornEnemy();

                    if (medielerEnemicController != null)
                        enemicsVius.Add(medielerEnemicController);

                    // Counted even when BornEnemy returns null, so a failed spawn still uses up a
                    // place in the quota.
                    enemiesBorn++;
                    timer = 0;
                }
            }
            else
            {
                if (CheckEnemiesDead())
                {
                    enemiesBorn = 0;
                    seconds = 0;
                    entrarSpawn = null;
                    StopSpawn();
                }
            }
        }
    }

    bool CheckEnemiesDead()
    {
        int enemicsMorts = 0;
        List<MedielerEnemicController> enemicsEliminar = new List<MedielerEnemicController>();
        
        if (spawnActivated)
        {
            if (enemicsVius.Count > 0)
            {
                foreach (MedielerEnemicController enemic in enemicsVius)
                {
                    if (enemic == null)
                    {
                        enemicsEliminar.Add(enemic);
                        continue;
                    }
                    // Disabled enemies that are not destroyed stay in the list, which keeps the
                    // wave open.
                    if (enemic.isActiveAndEnabled)
                    {
                        if(enemic.RagdollPhysics().IsDead)
                        {
                            enemicsEliminar.Add(enemic);
                        }
                    }
                }
            }

            if (enemicsEliminar.Count > 0)
            {
                foreach (MedielerEnemicController enemicEliminar in enemicsEliminar)
                {
                    enemicsVius.Remove(enemicEliminar);
                    enemicsMorts++;
                }
            }

            // An empty list counts as all dead, so a wave whose spawns all returned null ends at
            // once.
            if (enemicsVius.Count > 0)
                return false;
            else
                return true;
        }
        return false;
    }

    private int CountSecs()
    {
        timer += Time.deltaTime;
        seconds = (int)(timer % 60);

        return seconds;
    }

    private void StopSpawn()
    {
        spawnActivated = false;
        spawn.StopSpawning();
    }    

    private void OnTriggerEnter(Collider other)
    {
        // Starting a wave increments waveNumber, so after the first wave this check rejects every
        // entry unless NextWaveNumber is updated to match.
        if (other.gameObject.layer == 12
           && other.gameObject.GetComponentInParent<EsserViuController>().tMonstre == TipusMonstre.myself
           && NextWaveNumber == waveNumber)
        {
            StartTriggerSpawn(other);
        }
    }

    private void StartTriggerSpawn(Collider other)
    {
        // While a wave's starter is stored, further entries are ignored; it is cleared when the
        // wave ends.
        if (entrarSpawn == null)
        {
            entrarSpawn = other.gameObject.GetComponentInParent<EsserViuController>();
            if (!spawnActivated)
            {
                spawnActivated = true;
                waveNumber++;
                enemiesPerWave += increaseWave;
                spawn.StartSpawning();
            }
        }
    }
}
