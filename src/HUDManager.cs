/*
 * Runs the in-game HUD. It hands its labels and health bar to vp_SimpleHUD, slides the weapon and
 * stats panels in and out with tweens, and switches the game-over and level-passed panels. Pausing
 * toggles the player's Pause state and cursor flag and copies the result into
 * GameLogicMobile.isPaused. Update watches for the P key and for player death, and refreshes the
 * stats labels. The player controller is found lazily, because the player may appear after Start.
 * Scene changes run only as the callback passed to AdManager.ShowAd.
 */
using UnityEngine;

public class HUDManager : MonoBehaviour
{

    public GameObject gameOverScreen;
    public GameObject levelWonScreen;

    public GameObject inGameScreen;

    public UILabel[] weaponLabels;
    public UILabel healthLabel;
    public UILabel ammoLabel;
    public UISprite healthBar;
    public UILabel messageContainer;
    public UISprite pauseBackground;
    public TweenPosition weaponContainer;
    public TweenPosition statsContainer;
    public LevelData levelStats;
    public UILabel[] statsLabel;

    /// <summary>
    /// Track whether each panel's tween was last played forward, so the next toggle plays it in the
    /// other direction.
    /// </summary>
    private bool menuOpened = false;
    private bool statsMenuOpened = false;

    private vp_FPInput playerInput;


    /// <summary>
    /// Shown when no LevelData is assigned.
    /// </summary>
    private string levelObjective = " Have fun X_x ";

    void Awake()
    {
        // The tweens stay disabled until the first toggle enables them, so they do not play on
        // their own at load.
        weaponContainer.enabled = false;
        statsContainer.enabled = false;
    }
    // Use this for initialization
    void Start()
    {
        GameLogicMobile.isPaused = false;

        //Player input
        playerInput = FindPlayerInput();

        weaponContainer.enabled = false;
        statsContainer.enabled = false;

        levelObjective = levelStats != null ? levelStats.m_levelObjectiveMessage : levelObjective;

        messageContainer.text = levelObjective;
    }

    // Update is called once per frame
    void Update()
    {
        // Pause button handler
        if (Input.GetKeyDown(KeyCode.P))
        {
            PauseGame();
        }

        // The player's death shows the game-over panel, once. The player may come after Start.
        if (playerInput == null) playerInput = FindPlayerInput();
        // GameOver calls PauseGame, which toggles, so a second call would unpause; checking the
        // panel's state prevents that.
        if (playerInput && playerInput.Player.Dead.Active && !gameOverScreen.activeSelf)
        {
            GameOver();
        }

        // At least two labels are needed; for example, score 120 with 3 of 10 kills shows "score:
        // 120" and "3 / 10".
        if (levelStats && statsLabel.Length >= 2)
        {
            statsLabel[0].text = "score: " + levelStats.m_score;
            statsLabel[1].text = levelStats.m_zombiesKilled + " / " + levelStats.m_zombiesToKill;

            // Refreshing the objective each frame means the next pause shows the current text.
            levelObjective = levelStats.m_levelObjectiveMessage;
        }
    }

    /// <summary>
    /// Gives vp_SimpleHUD references to these widgets so it can update them.
    /// </summary>
    public void RegisterHUD(vp_SimpleHUD hudRef)
    {
        hudRef.weaponSlots = weaponLabels;
        hudRef.healthLabel = healthLabel;
        hudRef.ammoLabel = ammoLabel;
        hudRef.healthBar = healthBar;
    }

    public void ToggleWeaponsMenu()
    {
        weaponContainer.enabled = true;
        
        // Reverse plays the tween back toward its start and forward plays it toward its end; the
        // flag flips afterward, and the tutorial reads the new open state.
        if (menuOpened)
        {
            weaponContainer.PlayReverse();
        }
        else
        {
            weaponContainer.PlayForward();
        }
        menuOpened = !menuOpened;

        TutorialFOG.weaponMenuTouched = menuOpened;
    }

    public void ToggleStatsMenu()
    {
        statsContainer.enabled = true;

        if (statsMenuOpened)
        {
            statsContainer.PlayReverse();
        }
        else
        {
            statsContainer.PlayForward();
        }

        statsMenuOpened = !statsMenuOpened;

        TutorialFOG.statsMenuTouched = statsMenuOpened;
    }

    /// <summary>
    /// Looks up the controller again if it is not cached yet. The weapon menu is then toggled,
    /// which closes it when it was opened to make the choice.
    /// </summary>
    public void EquipWeapon1()
    {
        if (playerInput)
            playerInput.EquipWeapon1();
        else
        {
            playerInput = FindPlayerInput();
            playerInput.EquipWeapon1();
        }

        ToggleWeaponsMenu();
        
    }
    public void EquipWeapon2()
    {
        if (playerInput)
            playerInput.EquipWeapon2();
        else
        {
            playerInput = FindPlayerInput();
            playerInput.EquipWeapon2();
        }

        ToggleWeaponsMenu();
        
    }
    public void EquipWeapon3()
    {
        if (playerInput)
            playerInput.EquipWeapon3();
        else
        {
            playerInput = FindPlayerInput();
            playerInput.EquipWeapon3();
        }

        ToggleWeaponsMenu();
        
    }

    public void PauseGame()
    {
        if (playerInput == null) playerInput = FindPlayerInput();

        // Cursor and Pause are flipped separately, so they stay in step only as long as every
        // pause change goes through this method.
        playerInput.ForceCursor = !playerInput.ForceCursor;
        playerInput.Player.Pause.Set(!playerInput.Player.Pause.Get());

        // The static flag is read back from the player state rather than tracked locally.
        GameLogicMobile.isPaused = playerInput.Player.Pause.Get();
        pauseBackground.gameObject.SetActive(GameLogicMobile.isPaused);

        // Pausing plays the objective's alpha tween in reverse, and resuming plays it forward,
        // each over 0.1 s.
        if (GameLogicMobile.isPaused)
            ShowMessage(levelObjective, 0.1f, false);
        else
        {
            //Level Objective message
            ShowMessage(levelObjective, 0.1f, true);
        }
    }

    /// <summary>
    /// Sets the text, rewinds the tween to its start and applies the duration before playing it in
    /// the chosen direction.
    /// </summary>
    public void ShowMessage(string message, float _duration, bool forward)
    {
        TweenAlpha tween = messageContainer.GetComponent<TweenAlpha>();
        messageContainer.text = message;
        tween.ResetToBeginning();
        tween.duration = _duration;

        if (forward)
        {
            tween.PlayForward();
        }
        else
        {
            tween.PlayReverse();
        }
        
    }

    /// <summary>
    /// External methods and events
    /// </summary>
    
    // GOTO Main Menu
    public void GotoMainMenu()
    {
        // Unpausing first restores the player's Pause state and cursor flag before the ad and
        // scene load.
        if(GameLogicMobile.isPaused)
        {
            PauseGame();
        }

        GotoLevelAndShowAds(0);
        
    }

    public void Retry()
    {
        if (GameLogicMobile.isPaused)
        {
            PauseGame();
        }

        // Reloads the current scene by its build index.
        GotoLevelAndShowAds(Application.loadedLevel);
    }

    public void GameOver()
    {
        PauseGame();

        gameOverScreen.SetActive(true);
        inGameScreen.SetActive(false);
    }

    public void GameWon()
    {
        // Goes to scene build index 5.
        GotoLevelAndShowAds(5);
    }

    public void LevelPassed()
    {
        PauseGame();

        levelWonScreen.SetActive(true);
        inGameScreen.SetActive(false);
    }
    // GOTO next level
    public void NextLevel()
    {
        // The index is captured before the callback, so the callback loads the scene that follows
        // the current one.
        int levelID = Application.loadedLevel + 1;

        if (GameLogicMobile.isPaused)
        {
            PauseGame();
        }

        AdManager adManager = (AdManager)FindObjectOfType(typeof(AdManager));
        if (adManager != null)
        {
            adManager.ShowAd(delegate() { Application.LoadLevel(levelID); });
        }
    }

    public void PlayMoreGames()
    {
        Application.OpenURL("http://www.moregames.example/tag/unity");
    }

    /// <summary>
    /// The load is passed to ShowAd as a callback, so it happens only when an AdManager is found.
    /// </summary>
    private void GotoLevelAndShowAds(int levelID)
    {
        AdManager adManager = (AdManager)FindObjectOfType(typeof(AdManager));
        if (adManager != null)
        {
            adManager.ShowAd(delegate() { Application.LoadLevel(levelID); });
        }
    }

    // Find player input from scene heirarchy
    private PlayerControllerMobile FindPlayerInput()
    {
        // Returns the first active PlayerControllerMobile, or null if there is none; the result is
        // stored in a vp_FPInput field.
        return (PlayerControllerMobile)FindObjectOfType(typeof(PlayerControllerMobile));
    }
}
