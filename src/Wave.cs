/*
 * Runs one wave of enemies as its own state machine. Gamelogic starts it through StartWave and
 * reads its progress through IsActive. While Spawning, it spawns enemyPrefabs in array order at
 * spawn areas that pass distance, facing, visibility and crowding checks, up to maxEnemies alive
 * at once. It also moves far-off, unseen enemies to fresh spawn areas. Once every prefab has been
 * spawned and killed (kills are counted by RemoveEnemy), it runs an optional boss fight and then
 * an optional cutscene that pauses all AI, ending in EndOfWave. Reset destroys what the wave
 * spawned so the wave can run again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wave : MonoBehaviour
{
    /// <summary>
    /// Spawning, BossFight, StartCutscene, EndCutscene and EndOfWave follow in that order. The boss
    /// and cutscene steps are skipped when their objects are not set.
    /// </summary>
    public enum enumWaveStatus { None = 0, Spawning, BossFight, StartCutscene, EndCutscene, EndOfWave}

    
    private Gamelogic gamelogic;
    public Transform zombieHolder;
    /// <summary>
    /// With no boss and no cutscene, an infinite wave stays in Spawning after its last kill.
    /// </summary>
    public bool isInfinite = false;

    public enumWaveStatus status = enumWaveStatus.None;
    /// <summary>
    /// Time.fixedTime before which Update does nothing. It delays the cutscene steps and EndOfWave.
    /// </summary>
    private float nextStateTimer = 0.0f;

    public GameObject[] enemyPrefabs;
    public SpawnAreaGroup[] spawnAreaGroups;

    /// <summary>
    /// Set in Start to the number of enemyPrefabs. enemiesSpawned indexes the next prefab, and
    /// enemiesKilled counts successful RemoveEnemy calls.
    /// </summary>
    public int enemiesTotal;
    public int enemiesSpawned;
    public int enemiesKilled;

    /// <summary>
    /// Enemies from this wave that are still tracked. RemoveEnemy takes them out, so Count is the
    /// number that maxEnemies limits.
    /// </summary>
    protected List<GameObject> spawnedEnemies = new List<GameObject>();

    /// <summary>
    /// Built in Start from every group in spawnAreaGroups. These are the candidates that
    /// FindSpawnPoints filters.
    /// </summary>
    public List<GameObject> spawnAreas;

    /// <summary>
    /// Used only by PreSpawnEnemies, which skips all spawn-area checks. The empty default makes
    /// pre-spawning do nothing.
    /// </summary>
    public Transform[] initialSpawnPositions = new Transform[0];
    public int maxEnemies = 5;
    public int maxSimultaneousSpawn = 2;
    /// <summary>
    /// With these defaults, spawn areas nearer than 5 units or farther than 25 units from the
    /// player are rejected.
    /// </summary>
    public float minSpawnDistance = 5f;
    public float maxSpawnDistance = 25f;
    /// <summary>
    /// Unseen enemies farther than this from the player are moved back to a spawn area.
    /// </summary>
    public float teleportRange = 45f;

    protected float spawnCheckTimer = 0f;
    /// <summary>
    /// Seconds between spawn attempts in ManageEnemies.
    /// </summary>
    protected float spawnCheckTime = 0.5f;

    public GameObject bossPrefab;
    public Transform bossSpawnPosition;
    public GameObject boss;

    public CutsceneHandler cutscene;

    // Use this for initialization
    void Start()
    {
        // Takes the first Gamelogic found in the scene.
        this.gamelogic = GameObject.FindObjectOfType(typeof(Gamelogic)) as Gamelogic;
        this.status = enumWaveStatus.None;
        this.enemiesTotal = enemyPrefabs.Length;

        // Rebuilt on each Start. SpawnArea registers with its group in Awake, so the groups are
        // already filled here.
        this.spawnAreas = new List<GameObject>();
        foreach (SpawnAreaGroup group in this.spawnAreaGroups)
        {
            foreach (GameObject obj in group.spawnAreas)
            {
                this.spawnAreas.Add(obj);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // If the timer has not passed, don't update
        if (nextStateTimer > Time.fixedTime)
        {
            return;
        }
        
        // Based on status code
        switch (this.status)
        {
            case enumWaveStatus.None:
                break;
            case enumWaveStatus.Spawning:
                // Called on each Spawning update and throttled inside by spawnCheckTimer.
                ManageEnemies();

                // End spawning 
                if (this.enemiesSpawned >= this.enemiesTotal
                    && this.enemiesKilled >= this.enemiesTotal)
                {
                    // Boss spawn
                    if(bossPrefab!=null)
                    {
                        // Example: with 6 prefabs, 6 spawned and 6 killed, a set bossPrefab spawns
                        // the boss now. Without one, a cutscene starts after 3 seconds; without
                        // either, EndOfWave follows after 3 seconds.
                        this.status = enumWaveStatus.BossFight;

                        if (!bossSpawnPosition)
                        {
                            // FindSpawnPoints returns a null slot when no area qualifies; the boss
                            // then waits in Spawning for a later frame.
                            GameObject[] spawnpoint = FindSpawnPoints(1);
                            if (!spawnpoint[0]) { this.status = enumWaveStatus.Spawning; break; }
                            bossSpawnPosition = spawnpoint[0].transform;
                        }

                        // If no bossSpawnPosition was set, the chosen area's transform was just
                        // stored there. It is reused on later spawns, including after Reset.
                        boss = Instantiate(bossPrefab, bossSpawnPosition.position, bossSpawnPosition.rotation) as GameObject;

                        // The boss receives the Gamelogic only if it carries a SimpleZombieAI.
                        if (boss.GetComponent<SimpleZombieAI>())
                        {
                            boss.GetComponent<SimpleZombieAI>().SetGamelogic(gamelogic);
                        }
                    }
                    else if (cutscene != null)
                    {
                        this.status = enumWaveStatus.StartCutscene;
                        nextStateTimer = Time.fixedTime + 3;
                    }
                    else
                    {
                        if (!isInfinite)
                        {
                            this.status = enumWaveStatus.EndOfWave;
                            nextStateTimer = Time.fixedTime + 3;
                        }
                    }
                }

                break;
            case enumWaveStatus.BossFight:
                // The fight ends when the boss object is gone or its health is 0 or below. No
                // timer is set, so the next state runs on the following frame.
                if (!boss || !IsBossActive())
                {
                    if (cutscene != null)
                    {
                        this.status = enumWaveStatus.StartCutscene;
                    }
                    else
                    {
                        this.status = enumWaveStatus.EndOfWave;
                    }
                }
                break;
            case enumWaveStatus.StartCutscene:
                // Hides the player and pauses every wave's enemies and the final boss for the
                // cutscene.
                gamelogic.player.SetActive(false);
                cutscene.StartCutscene();

                gamelogic.PauseAllAI(true);

                this.status = enumWaveStatus.EndCutscene;
                // EndCutscene runs once the cutscene's length has passed.
                nextStateTimer = Time.fixedTime + cutscene.GetCutsceneLength();
                break;
            case enumWaveStatus.EndCutscene:
                // Restores the player and the AI. Nothing leaves EndOfWave, so IsActive now stays
                // false for Gamelogic.
                this.status = enumWaveStatus.EndOfWave;

                gamelogic.player.SetActive(true);

                gamelogic.PauseAllAI(false);

                break;
            case enumWaveStatus.EndOfWave:
                
                
                break;
            default:
                break;
        }
    }

    public virtual void ManageEnemies()
    {
        // Once every enemy is spawned, the early return below skips renewing this timer, so from
        // then on the teleport pass runs on every call.
        if (spawnCheckTimer > Time.fixedTime) { return; }

        // Teleporting runs before the spawned-count check, so stragglers are still moved after
        // spawning is complete.
        TeleportFarEnemies();

        if (this.enemiesSpawned >= this.enemiesTotal)
        {
            return;
        }

        // New spawn check
        spawnCheckTimer = Time.fixedTime + spawnCheckTime;

        // Try to Spawn new enemies
        SpawnEnemies(maxSimultaneousSpawn);
    }

    /// <summary>
    /// Example: with maxEnemies 5, 4 alive, count 2 and two spawn points found, the first enemy
    /// spawns and then the Count check stops the loop.
    /// </summary>
    public virtual void SpawnEnemies(int count)
    {
        GameObject[] spawnpoints = FindSpawnPoints(count);
        
        // If no spawn points found, return
        if (spawnpoints.Length == 0) { return; }

        for(int i = 0; i < spawnpoints.Length; i++)
        {
            // Break out if enough enemies have been spawned
            if (i >= count) { return; }
            if (spawnedEnemies.Count >= maxEnemies || this.enemiesSpawned >= this.enemiesTotal) { return; }

            // Null slots come from FindSpawnPoints when fewer areas qualify than were asked for.
            if (spawnpoints[i])
            {
                // enemiesSpawned picks the next prefab, and SpawnEnemy then increments it.
                SpawnEnemy(this.enemyPrefabs[this.enemiesSpawned], spawnpoints[i].transform);
            }
        }
    }

    protected void SpawnEnemy(GameObject prefab, Transform sa)
    {
        RaycastHit hit = new RaycastHit();
        Vector3 newPos = sa.transform.position;

        // Drops the spawn point onto whatever lies below it, 0.1 units above the hit. With nothing
        // below, the area's own position is used.
        if (Physics.Raycast(sa.transform.position, -Vector3.up, out hit))
        {
            newPos = hit.point + new Vector3(0, 0.1f, 0);
        }

        GameObject enemySpawned = Instantiate(prefab, newPos, Quaternion.identity) as GameObject;
        // The spawn index suffix gives each instance a distinct name within the wave.
        enemySpawned.name = enemySpawned.name + "_" + enemiesSpawned.ToString();

        // The AI receives its Gamelogic, then the enemy is parented under zombieHolder and tracked
        // in spawnedEnemies.
        enemySpawned.GetComponent<SimpleZombieAI>().SetGamelogic(this.gamelogic);
        enemySpawned.transform.parent = zombieHolder;
        
        spawnedEnemies.Add(enemySpawned);

        enemiesSpawned++;
    }

    /// <summary>
    /// Filters spawnAreas against the player's position and facing. Returns an array of exactly
    /// count slots, filled with a random selection of the qualifying areas and padded with nulls.
    /// </summary>
    protected GameObject[] FindSpawnPoints(int count)
    {
        List<GameObject> viableSpawns = new List<GameObject>();

        float distCheck = 0f;
        // The dot product falls below -0.5 only when the area is more than 120 degrees off the
        // player's facing. For example, an area directly behind gives -1 and is skipped, while one
        // straight to the side gives 0 and is kept.
        float angleCheck = -1f;

        foreach (GameObject spawnArea in spawnAreas)
        {
            // Distance check to player
            distCheck = Vector3.Distance(gamelogic.player.transform.position, spawnArea.transform.position);

            // Angle check towards to player
            angleCheck = Vector3.Dot(
                            gamelogic.player.transform.forward,
                            (spawnArea.transform.position - gamelogic.player.transform.position).normalized);

            // Angle check
            if(angleCheck < -0.5f) { continue; }

            // Distance check
            if (distCheck< minSpawnDistance
                || distCheck > maxSpawnDistance)
            {
                continue;
            }

            // Visible check
            if(spawnArea.renderer.isVisible) { continue; }

            // Spawned enemies check
            bool otherEnemyNear = false;
            // An area within 1.5 units of any tracked enemy is rejected. Destroyed entries are
            // skipped.
            foreach(GameObject enemy in spawnedEnemies)
            {
                if(enemy==null) { continue; }

                distCheck = Vector3.Distance(spawnArea.transform.position, enemy.transform.position);
                if (distCheck < 1.5f)
                {
                    otherEnemyNear = true;
                }
            }
            if(otherEnemyNear) { continue; }

            // An area reaches this point only if it passed the facing, distance, camera-visibility
            // and crowding checks.
            viableSpawns.Add(spawnArea);
        }

        // Randomize list
        viableSpawns = RandomizeArray(viableSpawns);

        // Make subarray with given size
        GameObject[] returnSpawns = new GameObject[count];

        // Example: count 2 with three viable areas returns the first two after shuffling. With one
        // viable area it returns [area, null], and with none it returns two nulls.
        for (int i = 0; i < viableSpawns.Count; i++ )
        {
            if (returnSpawns.Length <= i) { break; }
            returnSpawns[i] = viableSpawns[i];
        }

        return returnSpawns;
    }

    /// <summary>
    /// Moves each enemy that is beyond teleportRange and whose SkinnedMeshRenderer no camera sees
    /// to a fresh spawn point, one point per enemy. An enemy whose slot comes back null stays where
    /// it is.
    /// </summary>
    protected void TeleportFarEnemies()
    {
        float distCheck = 0f;

        List<GameObject> tpList = new List<GameObject>();

        foreach(GameObject enemy in spawnedEnemies)
        {
            if (!enemy) { continue; }

            // Distance check to player
            distCheck = Vector3.Distance(gamelogic.player.transform.position, enemy.transform.position);
            
            // Teleport condition checks
            if (distCheck > teleportRange 
                && !enemy.GetComponentInChildren<SkinnedMeshRenderer>().isVisible)
            {
                tpList.Add(enemy);
            }
        }

        // Find spawn points
        GameObject[] spawnpoints = FindSpawnPoints(tpList.Count);

        // Teleport
        int i = 0; // Iterator
        // spawnpoints has one slot per listed enemy, so i stays in range.
        foreach( GameObject enemy in tpList)
        {
            // If theres a spawnpoint available
            if (spawnpoints[i])
            {
                enemy.transform.position = spawnpoints[i].transform.position;
            }

            // Go to next spawnpoint in the list
            i++;
        }
    }

    /// <summary>
    /// Shuffles in place by swapping each index with a random index from itself to the end (the int
    /// Random.Range excludes the top value), then returns the same list.
    /// </summary>
    protected List<GameObject> RandomizeArray(List<GameObject> arr)
    {
        for (int i = 0; i < arr.Count; i++)
        {
            swap(arr, i, Random.Range(i, arr.Count));
        }

        return arr;
    }

    protected void swap(List<GameObject> arr, int id1, int id2)
    {
        GameObject temp = arr[id1];
        arr[id1] = arr[id2];
        arr[id2] = temp;
    }

    /// <summary>
    /// Only enemies in this wave's list count, and a removed enemy leaves the list, so a second
    /// call for the same object adds no kill.
    /// </summary>
    public void RemoveEnemy(GameObject e)
    {
        if (spawnedEnemies.Contains(e))
        {
            spawnedEnemies.Remove(e);
            this.enemiesKilled++;
        }
    }

    /// <summary>
    /// Counters are not cleared here; Reset clears them. PreSpawnEnemies may already have spawned
    /// some enemies.
    /// </summary>
    public void StartWave()
    {
        this.status = enumWaveStatus.Spawning;
    }

    /// <summary>
    /// Spawns one enemy at each non-null initial position, taking prefabs in order and stopping at
    /// the prefab count. maxEnemies and the spawn-area checks do not apply. Gamelogic calls this in
    /// the gap before the wave starts.
    /// </summary>
    public void PreSpawnEnemies()
    {
        if (this.initialSpawnPositions.Length > 0)
        {
            foreach (Transform sa in this.initialSpawnPositions)
            {
                if (sa && this.enemiesSpawned < this.enemyPrefabs.Length)
                {
                    SpawnEnemy(this.enemyPrefabs[this.enemiesSpawned], sa);
                }
            }
        }
    }

    /// <summary>
    /// Returns the wave to None with zeroed counters. The destroyed enemies are dropped by
    /// replacing the list.
    /// </summary>
    public void Reset()
    {
        this.status = enumWaveStatus.None;
        this.enemiesSpawned = 0;
        this.enemiesKilled = 0;

        foreach (GameObject obj in this.spawnedEnemies)
        {
            Destroy(obj);
        }

        

        this.spawnedEnemies = new List<GameObject>();

        if (cutscene)
        {
            this.cutscene.Reset();
        }

        if (boss)
        {
            Destroy(boss);
        }
    }

    /// <summary>
    /// Gamelogic leaves WaveInProgress once this returns false.
    /// </summary>
    public bool IsActive()
    {
        if (status == enumWaveStatus.None || status == enumWaveStatus.EndOfWave)
        {
            return false;
        }

        return true;
    }

    public bool IsBossActive()
    {
        if(!boss) { return false; }

        // A boss whose health is gone no longer counts, though a dead zombie's body stays.
        vp_DamageHandler bossHealth = boss.GetComponent<vp_DamageHandler>();
        if (bossHealth && bossHealth.m_CurrentHealth <= 0) { return false; }

        return true;
    }

    /// <summary>
    /// True while the two cutscene steps run.
    /// </summary>
    public bool IsCutsceneActive() {
        if (status == enumWaveStatus.EndCutscene || status == enumWaveStatus.StartCutscene)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// PauseAI is delivered as a message, so enemies without a receiver ignore it.
    /// </summary>
    public void PauseAI(bool pause)
    {
        foreach(GameObject enemy in spawnedEnemies)
        {
            if (enemy)
            {
                enemy.SendMessage("PauseAI", pause, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (boss)
        {
            boss.SendMessage("PauseAI", pause, SendMessageOptions.DontRequireReceiver);
        }
    }
}
