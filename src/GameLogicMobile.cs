/*
 * Sets up each level and tracks when it is won. Start loads the saved brightness, collects the
 * objects tagged ItemSpawner and the LevelData component, then calls StartGame. StartGame spawns
 * items and reuses any Player-tagged object it finds, or else instantiates the prefab and restores
 * health and weapons from PlayerPrefs. The "health", "weaponN" and "currentWeaponID" keys it reads
 * are the ones LevelChanger.SavePlayerData writes. RemoveEnemy reports kills to LevelData and asks
 * the LevelChanger to open the door once the kill target is met.
 */
using UnityEngine;
using System.Collections;

public class GameLogicMobile : MonoBehaviour
{
    public const int STICK_WALK = 0;
    public const int ZONE_AIM = 3;

    public BrightnessHandler brightnessHandler;

    public GameObject playerPrefab;
    public Transform playerStartPos;
    
    public LevelChanger levelChanger;

    public bool resetPlayerData;

    /// <summary>
    /// Shared pause flag: HUDManager.PauseGame writes it and HUDManager's menu and retry handlers
    /// read it.
    /// </summary>
    public static bool isPaused = false;

    public static vp_SimpleInventory savedInventory;

    public LevelData levelStatistics;

    /// <summary>
    /// Start fills this before calling StartGame, so StartGame must not run before Start has
    /// collected the spawners.
    /// </summary>
    GameObject[] itemsToSpawn;
    GameObject player;
    PlayerControllerMobile playerController;

    /// <summary>
    /// Given when player data is reset, or when no saved weapon slot holds a name.
    /// </summary>
    private string defaultWeapon = "1-cricketbat";

    void Start()
    {
        brightnessHandler.LoadSavedBrightness();

        // Spawn items in scene
        itemsToSpawn = GameObject.FindGameObjectsWithTag("ItemSpawner");

        levelStatistics = GetComponent<LevelData>();

        StartGame();
    }

    public void StartGame()
    {
        foreach (GameObject go in itemsToSpawn)
        {
            // Objects tagged ItemSpawner that lack the component are skipped instead of failing.
            if (go.GetComponent<ItemSpawner>() != null)
                go.GetComponent<ItemSpawner>().SpawnItem();
        }

        // Saved data is loaded only for a newly instantiated player; a Player-tagged object
        // already in the scene keeps its current health and inventory.
        player = GameObject.FindGameObjectWithTag("Player");

        if (player == null)
        {
            SpawnPlayer();
        }
        else
        {
            Debug.Log("Fetching loading");
            
            // Realocate the player to new position if he is alive
            if (player.GetComponent<vp_DamageHandler>().m_CurrentHealth <= 0)
            {
                // A found player at zero or negative health is replaced with a fresh prefab
                // instance, which then gets its saved data through SpawnPlayer.
                DestroyObject(player);
                SpawnPlayer();
            }
            else
            {
                // Set cbc controller to current position and state
                player.transform.position = playerStartPos.position;
                player.transform.rotation = playerStartPos.rotation;

                // Only the reused player is registered with the HUD here.
                player.GetComponent<vp_SimpleHUD>().RegisterHUD();
            }
        }

        playerController = player.GetComponent<PlayerControllerMobile>();

        
        //Preload an interstitial ad at every level start
        AdManager adManager = (AdManager)FindObjectOfType(typeof(AdManager));
        // The null check lets a scene without an AdManager still start.
        if (adManager != null)
        {
            adManager.LoadInterstitialAd();
        }

    }

    private void SpawnPlayer()
    {
        player = (GameObject)Instantiate(playerPrefab, playerStartPos.position, playerStartPos.rotation);
        LoadPlayerData(player.GetComponent<vp_FPPlayerEventHandler>());
    }

    public void RemoveEnemy()
    {
        levelStatistics.RemoveEnemy();

        // CheckWin is recomputed on each read, so every kill at or past the target calls Win
        // again; OpenDoor checks the door state, so repeats have no effect.
        if (levelStatistics.CheckWin)
        {
            Win();
        }
    }

    public void AddScore(int value)
    {
        levelStatistics.AddScore(value);
    }

    private void Win()
    {
        // Change to next level
        levelChanger.OpenDoor();
    }
    
    /// <summary>
    /// With resetPlayerData set, this writes full health and empty weapon slots to PlayerPrefs and
    /// gives the default weapon. Otherwise it restores health (1.0 if unsaved) and gives every
    /// stored weapon name.
    /// </summary>
    private void LoadPlayerData(vp_FPPlayerEventHandler _player)
    {
        if (resetPlayerData)
        {
            _player.Health.Set(1.0f);
            PlayerPrefs.SetFloat("health", 1.0f);

            // Temporaty method to reset all player data
            for (int i = 0; i < 3; i++)
            {
                // The literal "null" marks an empty slot; the load branch checks for it.
                PlayerPrefs.SetString("weapon" + i, "null");
            }

            TryGive(_player, defaultWeapon);
        }
        else
        {
            _player.Health.Set(PlayerPrefs.GetFloat("health", 1.0f));

            bool weapon = false;

            for (int i = 0; i < 3; i++)
            {

                string loadWeapon = PlayerPrefs.GetString("weapon" + i, "null");

                if(!string.IsNullOrEmpty(loadWeapon) && loadWeapon != "null")
                {
                    TryGive(_player, loadWeapon);

                    weapon = true;
                }
            }

            // The default weapon is given only when no slot held a name; otherwise the last-used
            // slot is equipped after a delay.
            if(weapon == false)
            {
                TryGive(_player, defaultWeapon);
            }
            else
            {
                StartCoroutine(EquipLastWeapon(_player.GetComponent<PlayerControllerMobile>()));
            }
        }

        
    }

    IEnumerator EquipLastWeapon(PlayerControllerMobile _playerController)
    {
        // Equipping waits half a second of scaled game time after the items were added.
        yield return new WaitForSeconds(0.5f);
        int currentWeaponID = PlayerPrefs.GetInt("currentWeaponID", 0);
        Debug.Log("Current Invetory Slot=" + _playerController.Inventory.m_CurrentInventorySlot);

        // Saved slot 0, 1 or 2 maps to EquipWeapon1, 2 or 3; for example, a stored 1 calls
        // EquipWeapon2. Any other value equips nothing.
        switch (currentWeaponID)
        {
            case 0:
                _playerController.EquipWeapon1();
                break;
            case 1:
                _playerController.EquipWeapon2();
                break;
            case 2:
                _playerController.EquipWeapon3();
                break;
        }

        Debug.Log(currentWeaponID);
    }


    /// <summary>
    /// The item is offered with a count of 1, and it is made the current weapon only if AddItem
    /// succeeds. The result reports whether it was added.
    /// </summary>
    private bool TryGive(vp_FPPlayerEventHandler _player, string inventoryItem)
    {
        if(_player.AddItem.Try(new object[] { inventoryItem, 1 }))
        {
            _player.SetWeaponByName.Try(inventoryItem);
            return true;
        }

        return false;
       
    }
}
