using UnityEngine;

public class SpawnEnemies : MonoBehaviour
{
    public MedielerEnemicController BornEnemy() { return null; }
    public void StartSpawning() { }
    public void StopSpawning() { }
}
