/*
 * A Wave subclass that keeps enemies coming. At most once per spawnCheckTime of fixed time, it
 * teleports distant enemies and spawns random prefabs at found spawn points.
 */
using System;
using UnityEngine;


public class InfiniteWave: Wave
{
    public override void ManageEnemies()
    {
       // Time gate: with spawnCheckTime 5, a check at fixed time 12 sets the next check to 17.
       if(spawnCheckTimer > Time.fixedTime)
        {
            return;
        }

        TeleportFarEnemies();

        spawnCheckTimer = Time.fixedTime + spawnCheckTime;

        SpawnEnemies(maxSimultaneousSpawn);
    }

    public override void SpawnEnemies(int count)
    {

        GameObject[] spawnPoints = FindSpawnPoints(count);

        if (spawnPoints.Length == 0)
        {
            Debug.Log("Length == 0");
            return;
        }

        for (int i = 0; i < spawnPoints.Length; i++)
        {

            // only allow to spawn specified count of enemies
            if (i >= count)
            {
                // go out of the loop
                return;
            }
            // Checked before each spawn, so the total never passes maxEnemies even when spawn
            // points remain.
            if (spawnedEnemies.Count >= maxEnemies)
            {
                return;
            }


            // Null spawn points are skipped but still count toward the per-call limit.
            if (spawnPoints[i])
            {
                // The integer Range excludes its upper bound, so any prefab index from 0 to Length
                // - 1 can be picked.
                int id = UnityEngine.Random.Range(0, enemyPrefabs.Length);
                SpawnEnemy(enemyPrefabs[id], spawnPoints[i].transform);
            }
        }
    }
}
