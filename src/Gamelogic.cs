/*
 * Runs the round as a state machine driven from Update. StartGame spawns the player and schedules
 * the first wave, and each state then waits on nextStateTimer before stepping through the Wave
 * objects in array order. Waves report their progress through IsActive, and in the gap after a
 * wave the next one is pre-spawned. Victory comes only from the final boss reporting finished, and
 * game over only from the player's Dead event; both hand off to the InGameGUI on the same object.
 * ResetGame clears waves, pickups, ammo boxes, score and player so that StartGame can run again,
 * and RestartGame calls the two in that order.
 */
using UnityEngine;

public class Gamelogic : MonoBehaviour
{
    /// <summary>
    /// States step PreGame, NewWave, WaveInProgress, EndOfWave and back to NewWave while waves
    /// remain. Victory and GameOver are set only by Victory() and GameOver(), and nothing in Update
    /// moves out of them.
    /// </summary>
    public enum enumGamelogicStatus { PreGame = 0, NewWave, WaveInProgress, EndOfWave, Victory, GameOver }

    public bool isInfinite = false;
    private InGameGUI gui;

    public enumGamelogicStatus status = enumGamelogicStatus.PreGame;

    public GameObject player;
    public Transform playerStartPos;
    public GameObject playerPrefab;

    private float score = 0.0f;

    public Wave[] waves;
    /// <summary>
    /// Starts at -1 so that the increment in the NewWave step lands on index 0. ResetGame puts it
    /// back to -1.
    /// </summary>
    public int currentWaveID = -1;
    public Wave currentWave;
    public float newWaveTime = 3f;
    public float waveGapTime = 5f;

    public FinalBossFight finalBoss;

    /// <summary>
    /// Time.fixedTime before which Update skips the state switch. The boss and player-death checks
    /// above the switch still run on every frame.
    /// </summary>
    private float nextStateTimer = 0.0f;

    /// <summary>
    /// Objects tagged ItemSpawner, found once in Start. Spawners created later are not in this
    /// array.
    /// </summary>
    private GameObject[] items;

    // Use this for initialization
    void Start()
    {
        // Label and end screens are shown through this InGameGUI, which is taken from the same
        // GameObject.
        gui = GetComponent<InGameGUI>();

        // Find all item spawners
        items = GameObject.FindGameObjectsWithTag("ItemSpawner");
        
    }

    // Update is called once per frame
    void Update()
    {

        // Check if the final wave is beaten
        if (finalBoss != null && finalBoss.IsFinished())
        {
            // This check has no status guard, so Victory() runs again on every frame while the
            // boss stays finished.
            Victory();
        }

        // The player's death ends the game, once.
        if (player && status != enumGamelogicStatus.GameOver && player.GetComponent<vp_FPPlayerEventHandler>().Dead.Active)
        {
            GameOver();
        }

        // Check if time for next state
        if (nextStateTimer > Time.fixedTime) { return; }

        switch (status)
        {
            case enumGamelogicStatus.PreGame:
                break;
            case enumGamelogicStatus.NewWave:
                // Example: after StartGame the ID goes from -1 to 0 and the first wave starts.
                // EndOfWave returns here only when currentWaveID + 1 is a valid index.
                currentWaveID++;
                currentWave = waves[currentWaveID];
                currentWave.StartWave();
                gui.ShowLabel(InGameGUI.enumLabelType.NewWave, false);
                status = enumGamelogicStatus.WaveInProgress;
                break;
            case enumGamelogicStatus.WaveInProgress:
                // Stays here until the wave reaches None or EndOfWave. An infinite wave without a
                // boss or cutscene never does.
                if (!currentWave.IsActive())
                {
                    status = enumGamelogicStatus.EndOfWave;
                }
                break;
            case enumGamelogicStatus.EndOfWave:
                // On the last wave nothing changes, so the status stays EndOfWave and the game
                // ends only through Victory or GameOver.
                if (currentWaveID + 1 < waves.Length)
                {
                    gui.ShowLabel(InGameGUI.enumLabelType.EndOfWave, false);
                    status = enumGamelogicStatus.NewWave;
                    // Prespawn the next wave enemies
                    waves[currentWaveID + 1].PreSpawnEnemies();
                    // Wait for the next wave
                    nextStateTimer = Time.fixedTime + waveGapTime;
                }
                break;
            case enumGamelogicStatus.Victory:
                break;
            case enumGamelogicStatus.GameOver:
                break;
            default:
                break;
        }
    }

    // Score system
    public void AddScore(float val)
    {
        // Score is an unbounded float, so RemoveScore can take it below zero.
        this.score += val;
    }

    public void RemoveScore(float val)
    {
        this.score -= val;
    }

    public void SetScore(float val)
    {
        this.score = val;
    }

    public float GetScore()
    {
        return this.score;
    }

    // Reset Gamelogic
    public void StartGame()
    {
        // Enable all item spawners
        foreach(GameObject item in items)
        {
            if (item.GetComponent<ItemSpawner>() != null)
            {
                item.GetComponent<ItemSpawner>().SpawnItem();
            }
        }

        // The first wave starts newWaveTime seconds later, for example 3 s, when Update reaches
        // the NewWave case.
        status = enumGamelogicStatus.NewWave;
        nextStateTimer = Time.fixedTime + newWaveTime;

        // A new player is created on each start. ResetGame destroys the previous one before
        // RestartGame calls this.
        player = Instantiate(playerPrefab, playerStartPos.position, playerStartPos.rotation) as GameObject;
        gui.player = player;

        // Hides the cursor and locks it for play.
        Screen.showCursor = false;
        Screen.lockCursor = true;
    }

    public void ResetGame()
    {
        // PreGame keeps Update idle until StartGame sets NewWave.
        status = enumGamelogicStatus.PreGame;
        
        foreach (Wave wave in waves)
        {
            if (wave) { wave.Reset(); }
        }

        // Remove Item spawners items
        foreach(GameObject item in items)
        {
            if (item.GetComponent<ItemSpawner>() != null)
            {
                item.GetComponent<ItemSpawner>().RemoveItem();
            }
        }

        // Remove all weaponpickups
        GameObject[] weaponPickups = GameObject.FindGameObjectsWithTag("WeaponPickup");
        // Pickups are looked up by tag at reset time, so ones dropped during play are included.
        foreach (GameObject weapon in weaponPickups)
        {
            Destroy(weapon);
        }

        // Reset all ammoboxes
        vp_Ammobox[] ammoBoxes = (vp_Ammobox[])FindObjectsOfType(typeof(vp_Ammobox));
        foreach (vp_Ammobox box in ammoBoxes)
        {
            box.Reset();
        }

        if (finalBoss) { finalBoss.Reset(); }

        // Remove score
        score = 0;

        // Kill the waveid 
        currentWaveID = -1;

        // Remove Player
        Destroy(player);
    }

    /// <summary>
    /// Sets the terminal Victory state and shows the victory screen.
    /// </summary>
    public void Victory()
    {
        status = enumGamelogicStatus.Victory;
        gui.ShowVictoryGUI();
    }

    /// <summary>
    /// Update calls this once per death because its status check excludes GameOver.
    /// </summary>
    public void GameOver()
    {
        // Toggle End of Game
        status = enumGamelogicStatus.GameOver;
        gui.ShowGameOverGUI();
    }

    public void RestartGame()
    {
        // Reset game mechanics
        ResetGame();

        // Restart start sequence
        StartGame();
    }

    // Pauses all AI behaviours
    public void PauseAllAI(bool pause)
    {
        // Reaches every wave's enemies and boss, then the final boss. Wave calls this around its
        // cutscenes.
        foreach(Wave wave in waves)
        {
            wave.PauseAI(pause);
        }

        if (finalBoss != null)
        {
            finalBoss.PauseBoss(pause);
        }
    }

    /// <summary>
    /// A Wave counts the enemy only if it is in that wave's own spawned list, so sending it to
    /// every wave adds a kill to the wave that owns it.
    /// </summary>
    public void RemoveEnemyFromWave(GameObject enemy)
    {
        foreach (Wave wave in waves)
        {
            wave.RemoveEnemy(enemy);
        }
    }
}
