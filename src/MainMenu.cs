using UnityEngine;

/// <summary>
/// Main menu panels, level unlocking from saved progress, and scene loading by build index.
/// </summary>
public class MainMenu : MonoBehaviour
{
    
    public AdManager adManager;

    public GameObject mainMenu;
    public GameObject levelSelect;
    public GameObject instructionsMenu;

    public UIButton[] levelOptions;

    private bool firstPlay;

    void Awake ()
    {
        // Releases the cursor in case a level left it locked.
        if (Screen.lockCursor)
        {
            Screen.lockCursor = false;
        }

        // Only a stored value of 1, or no value at all, counts as a first launch.
        firstPlay = PlayerPrefs.GetInt("firstPlay", 1) == 1;

        // Any value other than 1 marks every later launch as not the first.
        PlayerPrefs.SetInt("firstPlay", 47);

        // Removes a Player object that is still present, so a new run starts with a fresh spawn.
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            DestroyObject(player);
        }

    }
    
    void Start()
    {
        // Falls back to a scene search when no AdManager was assigned in the inspector.
        if (adManager == null)
        {
            adManager = (AdManager)FindObjectOfType(typeof(AdManager));
        }

        adManager.LoadInterstitialAd();
    }

    public void StartGame ()
    {
        // On a first launch the level select is skipped and level 1 is loaded directly.
        if (firstPlay)
        {
            StartLevel1();
        }
        else
        {
            mainMenu.SetActive(false);
            levelSelect.SetActive(true);
            UnlockLevels();
        }
    }
    
    public void MainMenuFromLvlSelect ()
    {
        mainMenu.SetActive(true);
        levelSelect.SetActive(false);
    }

    public void GoToInstructions()
    {
        mainMenu.SetActive(false);
        instructionsMenu.SetActive(true);
    }

    public void MainMenuFromInstructions()
    {
        mainMenu.SetActive(true);
        instructionsMenu.SetActive(false);
    }
    
    /// <summary>
    /// Enables the first LastLevel buttons, clamped to the number of buttons. LastLevel 3 with 4
    /// buttons enables buttons 0 to 2, and LastLevel 9 enables all 4.
    /// </summary>
    private void UnlockLevels ()
    {
        int lastLevel = PlayerPrefs.GetInt("LastLevel", 1);

        Debug.Log("lastLevel = " + lastLevel);

        lastLevel = levelOptions.Length >= lastLevel ? lastLevel : levelOptions.Length;

        for (int i = 0; i < levelOptions.Length; i++)
        {
            if (i < lastLevel)
            {
                levelOptions[i].isEnabled = true;
            }
            else
            {
                levelOptions[i].isEnabled = false;
            }
        }
    }
    
    //Level 01 has build index 01 (notice how we're taking the load from the index, not the test instance)
    public void StartLevel1 ()
    {
        Application.LoadLevel(1);
    }

    //Level 02 has build index 02 (notice how we're taking the load from the index, not the test instance)
    public void StartLevel2()
    {
        Application.LoadLevel(2);
    }

    //Level 03 has build index 03 (notice how we're taking the load from the index, not the test instance)
    public void StartLevel3()
    {
        Application.LoadLevel(3);
    }

    //Level 04 has build index 04 (notice how we're taking the load from the index, not the test instance)
    public void StartLevel4()
    {
        Application.LoadLevel(4);
    }

    public void PlayMoreGames()
    {
        Application.OpenURL("http://www.moregames.example/tag/unity");
    }

    public void GotoMainMenu()
    {
        // Build index 0 is the main menu scene.
        Application.LoadLevel(0);
    }
}
