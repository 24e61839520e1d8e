/*
 * Draws the whole immediate-mode interface: the main menu and its sub-screens, the pause menu, the
 * HUD, wave labels, and the game over and victory screens. Update hides the HUD while an end
 * screen is up, toggles the pause menu with Escape, and makes HUD visibility follow the player.
 * OnGUI draws the main menu first, then at most one of game over, victory, pause or HUD, in that
 * priority, and the wave label last. Other components drive it through the public Show and Hide
 * methods. Scores are submitted once per end screen, guarded by canSubmitScores.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
	public Gamelogic gamelogic;
	public GameObject player;
	public GameObject mainMenuCamera;
	public GUISkin skin;
	public bool showHUD;
	public bool showLabel;
	public bool showMenu;
	public bool showGameOver;
	public bool showVictory;
	public bool showMainMenu = true;
	public enumMainMenuState mainMenuState;
	/// <summary>
	/// Seconds a non-staying label stays up; LabelGUI fades it out over the last second.
	/// </summary>
	public float labelDuration = 4.0f;
	#region GUI parameters to avoid recalculations
	private Vector2 scoreDisplaySize;
	private Vector2 enemiesRemainingSize;
	#endregion
	public Texture2D menuBackground;
	public Texture2D separator;
	public Texture2D instructions;
	public enum enumLabelType { NewWave, EndOfWave };
	public enum enumMainMenuState { MainMenu, ControlLayout, GameModes };
	public enumLabelType labelType;
	public bool 	labelStay;
	/// <summary>
	/// Time.fixedTime at which a non-staying label disappears, set by ShowLabel.
	/// </summary>
	public float 	labelTimer;
	/// <summary>
	/// The game over screen is drawn only after Time.fixedTime passes this, three seconds after
	/// ShowGameOverGUI.
	/// </summary>
	private float 	showGameOverTimer;
	private string 	labelText = string.Empty;
	public string startGameText = "START GAME";
	public string instructionsText = "INSTRUCTIONS";
	#region strings
	public string textScore 			= "SCORE: ";
	public string textEnemiesRemaining 	= "ENEMIES LEFT: ";
	public string textEnemiesKilled 	= "ENEMIES KILLED: ";
	public string labelTextNewWave 		= "WAVE ";
	public string labelTextEndOfWave 	= "WAVE ANNIHILATED";
	public string gameMode1Text 		= "STORY";
	public string gameMode2Text 		= "INFINITE";
	public string backText				= "BACK";
	#endregion
	private string instructionsTextBody = @"
    Story mode: Survive through 5 waves of zombies as you run around the abandoned military complex discovering ammunition boxes and new weapons.
    Infinite mode: Test your skills against an infinite number of zombies! Ammumition crates refill themselves over time! There is no escape...";
	/// <summary>
	/// Latch that limits SubmitScore to one request per end screen; the end-screen buttons set it
	/// back to true.
	/// </summary>
	private bool canSubmitScores = true;
	
	// Use this for initialization
	private void Start () 
	{
		// Falls back to a Gamelogic on the same object when none is assigned in the inspector.
		if (gamelogic == null)
		{
			gamelogic = transform.GetComponent<Gamelogic>();
		}
		// In infinite mode the main menu is skipped and the game starts at once.
		if(gamelogic.isInfinite)
		{
			ShowMainMenu (false);
			gamelogic.StartGame();
		}
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
		// While an end screen is showing, the HUD is forced off and Escape is ignored, so the
		// pause menu cannot open over it.
		if (showGameOver || showVictory)
		{
			if (showHUD)
			{
				showHUD = false;
			}
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(gamelogic.status != Gamelogic.enumGamelogicStatus.PreGame)
			{
				if(!showMenu)
				{
					ShowMenu(true);
				}
				else
				{
					ShowMenu(false);
				}
			}
		}
		// While the player is active, HUD visibility follows its vp_SimpleHUD setting; while the
		// player is inactive, the HUD is hidden.
		if(player)
		{
			if(player.activeSelf)
			{
				showHUD = player.GetComponent<vp_SimpleHUD>().ShowHUD;
			}
			else
			{
				showHUD = false;
			}
		}
	}
	
	private void OnGUI ()
	{
		// The skin is set on every OnGUI call. The customStyles indices used below (0 HUD text, 1
		// wave label, 2 screen titles, 3 game title, 4 main menu button, 9 final score) refer to
		// this skin.
		GUI.skin = skin;
		if(showMainMenu)
		{
			GUI.Label(new Rect(0, Screen.height * 0.1f, Screen.width, Screen.height * 0.3f),
				new GUIContent("DAMNED NATION"), GUI.skin.customStyles[3]);
			switch(mainMenuState)
			{
			case enumMainMenuState.MainMenu:
				MainMenuGUI();
				break;
			case enumMainMenuState.ControlLayout:
				ControlLayoutGUI();
				break;
			case enumMainMenuState.GameModes:
				GameModesGUI();
				break;
			default:
				mainMenuState = enumMainMenuState.MainMenu;
				break;
			}
		}
		
		// Each end screen and the pause menu returns early, so the HUD and label are not drawn
		// beneath them. The main menu above is drawn regardless.
		if(showGameOver && showGameOverTimer < Time.fixedTime)
		{
			GameOverGUI();
			return;
		}
		else if(showVictory)
		{
			VictoryGUI();
			return;
		}
		else if(showMenu)
		{
			MenuGUI();
			return;
		}
		else if(showHUD) 
		{
			InGameHUD();
		}
		if(showLabel)
		{
			LabelGUI();
		}
	}

	/// <summary>
	/// Places two centred buttons in a band from 80% to 95% of screen height, with a separator on
	/// each edge. START GAME opens GameModes and INSTRUCTIONS opens ControlLayout.
	/// </summary>
	private void MainMenuGUI()
	{
		GUI.DrawTexture(new Rect(0, Screen.height * 0.8f, Screen.width, Screen.height * 0.15f), menuBackground);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.8f , Screen.width, separator.height), separator);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.95f - separator.height, Screen.width, separator.height), separator);
		GUILayout.BeginArea(new Rect(0, Screen.height * 0.8f, Screen.width, Screen.height * 0.15f));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent(startGameText)))
		{
			mainMenuState = enumMainMenuState.GameModes;
		}
		if (GUILayout.Button(new GUIContent(instructionsText)))
		{
			mainMenuState = enumMainMenuState.ControlLayout;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// STORY hides the main menu and starts the game in this scene. INFINITE loads build scene 1
	/// instead.
	/// </summary>
	private void GameModesGUI()
	{
		GUI.DrawTexture(new Rect(0, Screen.height * 0.8f, Screen.width, Screen.height * 0.15f), menuBackground);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.8f , Screen.width, separator.height), separator);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.95f - separator.height, Screen.width, separator.height), separator);
		GUILayout.BeginArea(new Rect(0, Screen.height * 0.8f, Screen.width, Screen.height * 0.15f));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent(gameMode1Text)))
		{
			ShowMainMenu(false); 
			gamelogic.StartGame(); 
			
		}
		if (GUILayout.Button(new GUIContent(gameMode2Text))) { Application.LoadLevel(1); }
		if (GUILayout.Button(new GUIContent(backText))){mainMenuState = enumMainMenuState.MainMenu;}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// The instructions texture is not drawn; only its size is used to size the text label, as its
	/// width minus 200 by its height.
	/// </summary>
	private void ControlLayoutGUI()
	{
		GUI.DrawTexture(new Rect(0, Screen.height * 0.25f, Screen.width, Screen.height * 0.7f), menuBackground);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.25f , Screen.width, separator.height), separator);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.95f - separator.height, Screen.width, separator.height), separator);
		GUI.Label (new Rect(30, Screen.height * 0.30f, instructions.width - 200, instructions.height), instructionsTextBody);
		GUILayout.BeginArea(new Rect(0, Screen.height * 0.7f, Screen.width, Screen.height * 0.15f));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent("MAIN MENU"),GUI.skin.customStyles[4]))
		{
			mainMenuState = enumMainMenuState.MainMenu;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Shows the score at the top left. During WaveInProgress it also shows an enemy count at the
	/// top right, right-aligned using its measured width plus a 5 px margin.
	/// </summary>
	private void InGameHUD()
	{
		scoreDisplaySize = GUI.skin.customStyles[0].CalcSize(new GUIContent(textScore + gamelogic.GetScore().ToString("f0")));
		GUI.Label(
			new Rect(5, 5, scoreDisplaySize.x, scoreDisplaySize.y),
			textScore + gamelogic.GetScore().ToString("f0"), GUI.skin.customStyles[0]);

		if(gamelogic.status == Gamelogic.enumGamelogicStatus.WaveInProgress)
		{
			int enemiesRemaining;
	        // A wave with a boss prefab counts the boss as one more enemy: with 20 total, 5 killed
	        // and a boss, the HUD shows 16.
	        enemiesRemaining = gamelogic.currentWave.enemiesTotal - gamelogic.currentWave.enemiesKilled; 
			if (gamelogic.currentWave.bossPrefab)
			{
				enemiesRemaining += 1;
			}
			// Infinite mode shows enemies killed instead of enemies remaining.
			if(gamelogic.isInfinite)
			{
				enemiesRemainingSize = GUI.skin.customStyles[0].CalcSize(new GUIContent(textEnemiesKilled + gamelogic.currentWave.enemiesKilled.ToString("f0")));
				GUI.Label(
					new Rect(Screen.width - (enemiesRemainingSize.x + 5), 5, enemiesRemainingSize.x, enemiesRemainingSize.y),
					textEnemiesKilled + gamelogic.currentWave.enemiesKilled.ToString("f0"), GUI.skin.customStyles[0]);
			}
			else
			{
				enemiesRemainingSize = GUI.skin.customStyles[0].CalcSize(new GUIContent(textEnemiesRemaining + enemiesRemaining.ToString("f0")));
				GUI.Label( 
					new Rect(Screen.width - (enemiesRemainingSize.x + 5), 5, enemiesRemainingSize.x, enemiesRemainingSize.y), 
					textEnemiesRemaining + enemiesRemaining.ToString("f0"), GUI.skin.customStyles[0]);
			}
		}
	}
	
	/// <summary>
	/// Draws the pause screen. RESUME calls ShowMenu(false), which restores Time.timeScale. MAIN
	/// MENU resets the game and returns to the main menu.
	/// </summary>
	private void MenuGUI()
	{
		GUI.DrawTexture(new Rect(0, Screen.height * 0.40f, Screen.width, Screen.height * 0.2f), menuBackground);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.4f , Screen.width, separator.height), separator);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.6f - separator.height, Screen.width, separator.height), separator);
		GUI.Label(
			new Rect(0, Screen.height * 0.35f, Screen.width, Screen.height * 0.05f), 
			new GUIContent("GAME PAUSED"), GUI.skin.customStyles[2]);
		GUILayout.BeginArea(new Rect(0, Screen.height * 0.4f, Screen.width, Screen.height * 0.2f));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent("RESUME GAME")))
		{
			ShowMenu(false);
		}
		if (GUILayout.Button(new GUIContent("MAIN MENU")))
		{
			// From infinite mode in scene 1, the game resets and then scene 0 is loaded. Otherwise
			// the main menu is shown in the current scene.
			if(gamelogic.isInfinite && Application.loadedLevel == 1)
			{
				gamelogic.ResetGame();
				ShowMenu(false);
				ShowMainMenu(true);
				Application.LoadLevel (0);
			}
			else
			{
				gamelogic.ResetGame();
				ShowMenu(false);
				ShowMainMenu(true);
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	private void GameOverGUI()
	{
		GUI.DrawTexture(new Rect(0, Screen.height * 0.40f, Screen.width, Screen.height * 0.2f), menuBackground);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.4f , Screen.width, separator.height), separator);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.6f - separator.height, Screen.width, separator.height), separator);
		// Runs on every frame the screen is drawn; the canSubmitScores latch keeps it to a single
		// request.
		SubmitScore();
		GUI.Label(
			new Rect(0, Screen.height * 0.35f, Screen.width, Screen.height * 0.05f), 
			new GUIContent("GAME OVER"), GUI.skin.customStyles[2]);
		GUILayout.BeginArea(new Rect(0, Screen.height * 0.4f, Screen.width, Screen.height * 0.2f));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent("RESTART GAME")))
		{
			// Re-arms the latch so the next end screen can submit again.
			canSubmitScores = true;
			gamelogic.RestartGame();
			ShowMenu(false);
			showGameOver = false;
		}
		if (GUILayout.Button(new GUIContent("MAIN MENU")))
		{
			if(gamelogic.isInfinite && Application.loadedLevel == 1)
			{
				canSubmitScores = true;
				gamelogic.ResetGame();
				ShowMenu(false);
				ShowMainMenu(true);
				showGameOver = false;
				Application.LoadLevel (0);
			}
			else
			{
				canSubmitScores = true;
				gamelogic.ResetGame();
				ShowMenu(false);
				ShowMainMenu(true);
				showGameOver = false;
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

    private void SubmitScore()
    {
        // Submits only in infinite mode while FOG.API reports a connection. The callback only logs
        // the result.
        if (FOG.API.isConnected && canSubmitScores && gamelogic.isInfinite)
        {
            FOG.API.SubmitScore(gamelogic.GetScore(), OnSubmitScore);
            canSubmitScores = false;
        }
    }

    private void OnSubmitScore(bool success)
    {
        if(success)
        {
            Debug.Log("Scores submited successfully");
        }
        else
        {
            Debug.Log("Scores failed to submit");
        }
    }

	/// <summary>
	/// Shown immediately, with no delay, unlike game over. It shows the final score and the same
	/// RESTART and MAIN MENU paths as the game over screen.
	/// </summary>
	private void VictoryGUI()
	{
		GUI.DrawTexture(new Rect(0, Screen.height * 0.40f, Screen.width, Screen.height * 0.2f), menuBackground);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.4f , Screen.width, separator.height), separator);
		GUI.DrawTexture(new Rect(0, Screen.height * 0.6f - separator.height, Screen.width, separator.height), separator);
		GUI.Label(
			new Rect(0, Screen.height * 0.3f, Screen.width, Screen.height * 0.05f), 
			new GUIContent("YOU HAVE ESCAPED!"), GUI.skin.customStyles[2]);
		GUI.Label(
			new Rect(0, Screen.height * 0.375f, Screen.width, Screen.height * 0.05f), 
			new GUIContent("FINAL SCORE: " + gamelogic.GetScore()), GUI.skin.customStyles[9]);
		SubmitScore();
		GUILayout.BeginArea(new Rect(0, Screen.height * 0.4f, Screen.width, Screen.height * 0.2f));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent("RESTART GAME")))
		{
			gamelogic.RestartGame();
			ShowMenu(false);
			showVictory = false;
			canSubmitScores = true;
		}
		if (GUILayout.Button(new GUIContent("MAIN MENU")))
		{
			canSubmitScores = true;
			if(gamelogic.isInfinite && Application.loadedLevel == 1)
			{
				gamelogic.ResetGame();
				ShowMenu(false);
				ShowMainMenu(true);
				showVictory = false;
				Application.LoadLevel (0);
			}
			else
			{
				gamelogic.ResetGame();
				ShowMenu(false);
				ShowMainMenu(true);
				showVictory = false;
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Fades a non-staying label over its last second by setting alpha to the time remaining. With
	/// labelTimer 10, alpha is 0.75 at fixedTime 9.25, and the label is hidden once fixedTime
	/// passes 10.
	/// </summary>
	private void LabelGUI()
	{
		if(!labelStay)
		{
			if(labelTimer - 1 < Time.fixedTime)
			{
				Color labelColor = GUI.color;
				labelColor.a = labelTimer - Time.fixedTime;
				GUI.color = labelColor;
			}
			if(labelTimer < Time.fixedTime)
			{
				showLabel = false;
			}
		}
		// The label rect covers the whole screen; style 1 decides where the text sits.
		GUI.Label(new Rect(0,0,Screen.width,Screen.height), new GUIContent(labelText), GUI.skin.customStyles[1]);
	}
	
	/// <summary>
	/// A staying label keeps no timer and remains until HideLabel or ShowMainMenu(true) clears it.
	/// Wave numbers are 1-based: currentWaveID 0 shows "WAVE 1". The default case only catches
	/// values outside the enum.
	/// </summary>
	public void ShowLabel(enumLabelType type, bool stay)
	{
		showLabel = true;
		labelType = type;
		labelStay = stay;
		if(!stay)
		{
			labelTimer = Time.fixedTime + labelDuration;
		}
		switch(type)
		{
		case enumLabelType.NewWave:
			labelText = labelTextNewWave + (gamelogic.currentWaveID + 1).ToString("f0");
			break;
		case enumLabelType.EndOfWave:
			labelText = labelTextEndOfWave;
			break;

		default:
			Debug.LogError("InGameGUI: Label type not found");
			showLabel = false;
			break;
		}
	}

	/// <summary>
	/// Clears the label only if it is still of the given type, so a newer label of another type
	/// stays up.
	/// </summary>
	public void HideLabel(enumLabelType type)
	{
		if(labelType == type)
		{
			showLabel = false;
		}
	}

	/// <summary>
	/// Pausing sets timeScale to 0, frees the cursor and disables the player's vp_FPInput.
	/// Unpausing reverses all of this and turns the HUD on. The player must be assigned and carry
	/// vp_FPInput.
	/// </summary>
	public void ShowMenu(bool show)
	{
		if(show)
		{
			showMenu = true;
			showHUD = false;
			Time.timeScale = 0;
			Screen.showCursor = true;
			Screen.lockCursor = false;
			player.GetComponent<vp_FPInput>().enabled = false;
		}
		else
		{
			showMenu = false;
			showHUD = true;
			Time.timeScale = 1;
			Screen.showCursor = false;
			Screen.lockCursor = true;
			player.GetComponent<vp_FPInput>().enabled = true;
		}
	}

	/// <summary>
	/// Switches between the menu camera and play. It always returns to the MainMenu sub-screen and
	/// clears any label when the menu is shown.
	/// </summary>
	public void ShowMainMenu(bool show)
	{
		showMainMenu = show;
		showHUD = !show;
		Screen.showCursor = show;
		Screen.lockCursor = !show;
		mainMenuState = enumMainMenuState.MainMenu;
		if(show && showLabel)
		{
			showLabel = false;
		}
		mainMenuCamera.SetActive(show);
	}
	
	/// <summary>
	/// Frees the cursor and disables player input if a player exists. The screen itself appears
	/// three seconds later through showGameOverTimer.
	/// </summary>
	public void ShowGameOverGUI()
	{
		showGameOver = true;
		showMenu = false;
		showHUD = false;
		showGameOverTimer = Time.fixedTime + 3;
		Screen.showCursor = true;
		Screen.lockCursor = false;
		if(player)
		{
			player.GetComponent<vp_FPInput>().enabled = false;
		}
	}

	public void ShowVictoryGUI()
	{
		showVictory = true;
		showMenu = false;
		showHUD = false;
		Screen.showCursor = true;
		Screen.lockCursor = false;
		if(player)
		{
			player.GetComponent<vp_FPInput>().enabled = false;
		}
	}
}
