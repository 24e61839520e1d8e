/*
 * Tests the mobile version of the game: main menu, level start from saved player data, the kill
 * objective and exit door, the HUD, pause, ads, the tutorial and the final boss. Level builds a
 * scene with an ad manager, a door and exit, a start point, GameLogicMobile with LevelData and a
 * BrightnessHandler, and a HUD wired to labels and tweens. It keeps these in fields for the tests.
 * Saved progress lives in PlayerPrefs keys such as health, brightness, weaponN and LastLevel,
 * which tests set before Level and read after it. Player, Inventory and Health look the player up
 * by tag on every use, so they follow a replaced player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MobileTests : SceneTest
{
    LevelData data;
    GameLogicMobile logic;
    HUDManager hud;
    LevelChanger exit;
    AdManager ads;
    Transform start;

    static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    static vp_SimpleInventory Inventory { get { return Player.GetComponent<vp_SimpleInventory>(); } }
    static float Health { get { return Player.GetComponent<vp_DamageHandler>().m_CurrentHealth; } }
    static T New<T>(string name) where T : Component { return Add<T>(new GameObject(name)); }
    static UILabel Label() { return New<UILabel>("Label"); }

    /// <summary>
    /// Loads the scene first, then clears the load log, so later checks see only the loads the game
    /// makes itself. The level needs 2 kills and shows the objective Kill them; GameLogicMobile
    /// gets the player prefab and the start point at (5, 0, 5).
    /// </summary>
    void Level(int scene = 0)
    {
        Application.LoadLevel(scene);
        Engine.LevelLoads.Clear();
        ads = New<AdManager>("Ads");
        DoorHandler door = New<DoorHandler>("Door");
        door.openPosition = door.doorSpeed = 1f;
        exit = New<LevelChanger>("Exit");
        exit.entranceDoor = door;
        exit.camera = Add<Camera>(Make("Camera"));
        exit.transitionTime = 1f;
        start = Make("Start", new Vector3(5, 0, 5)).transform;
        logic = New<GameLogicMobile>("GameLogic");
        data = Add<LevelData>(logic.gameObject);
        data.m_zombiesToKill = 2;
        data.m_levelObjectiveMessage = "Kill them";
        logic.brightnessHandler = Add<BrightnessHandler>(logic.gameObject);
        logic.playerPrefab = PlayerPrefab(true);
        logic.playerStartPos = start;
        logic.levelChanger = exit;
        hud = Add<HUDManager>(Make("HUD"));
        hud.weaponContainer = New<TweenPosition>("Weapons");
        hud.statsContainer = New<TweenPosition>("Stats");
        hud.messageContainer = Label();
        Add<TweenAlpha>(hud.messageContainer.gameObject);
        hud.pauseBackground = Add<UISprite>(Make("Pause"));
        hud.gameOverScreen = Make("GameOver");
        hud.levelWonScreen = Make("LevelWon");
        hud.inGameScreen = new GameObject("InGame");
        hud.statsLabel = new[] { Label(), Label() };
        hud.weaponLabels = new[] { Label(), Label(), Label() };
        hud.healthLabel = Label();
        hud.ammoLabel = Label();
        hud.healthBar = New<UISprite>("Bar");
        hud.levelStats = data;
        hud.gameObject.SetActive(true);
    }

    static MainMenu Menu()
    {
        MainMenu m = Add<MainMenu>(Make("Menu"));
        m.mainMenu = new GameObject("Main");
        m.levelSelect = Make("Select");
        m.instructionsMenu = Make("Help");
        // Four level buttons; tests read their isEnabled to see which levels are unlocked.
        m.levelOptions = Enumerable.Range(0, 4).Select(i => New<UIButton>("Level")).ToArray();
        m.gameObject.SetActive(true);
        return m;
    }

    [Fact]
    public void MenuStartsLevelOneFirstThenUnlocksLevels()
    {
        GameObject old = Make("Old", tag: "Player");
        old.SetActive(true);
        AdManager ad = New<AdManager>("Ads");
        MainMenu m = Menu();
        Engine.Frame();
        // The first frame removes a leftover object tagged Player and loads an ad.
        Assert.True(old == null && ad.adLoaded);
        // With no LastLevel saved, StartGame loads level 1 directly. Once LastLevel is 3, it opens
        // level select with buttons 1 to 3 enabled and the fourth disabled.
        m.StartGame();
        Assert.Equal(new[] { 1 }, Engine.LevelLoads);
        PlayerPrefs.SetInt("LastLevel", 3);
        m = Menu();
        m.StartGame();
        Assert.True(!m.mainMenu.activeSelf && m.levelSelect.activeSelf);
        Assert.Equal(new[] { true, true, true, false }, m.levelOptions.Select(b => b.isEnabled));
        m.MainMenuFromLvlSelect();
        Assert.True(m.mainMenu.activeSelf && !m.levelSelect.activeSelf);
        m.GoToInstructions();
        Assert.True(!m.mainMenu.activeSelf && m.instructionsMenu.activeSelf);
        m.MainMenuFromInstructions();
        Assert.True(m.mainMenu.activeSelf && !m.instructionsMenu.activeSelf);
        m.StartLevel1();
        m.StartLevel2();
        m.StartLevel3();
        m.StartLevel4();
        m.GotoMainMenu();
        // StartLevel1 to StartLevel4 load scenes 1 to 4 and GotoMainMenu loads 0; the first 1
        // comes from the earlier StartGame.
        Assert.Equal(new[] { 1, 1, 2, 3, 4, 0 }, Engine.LevelLoads);
        m.PlayMoreGames();
        Assert.Equal("http://www.moregames.example/tag/unity", Engine.OpenedURLs.Single());
    }

    [Fact]
    public void LevelStartRestoresTheSavedPlayer()
    {
        PlayerPrefs.SetFloat("brightness", 0.6f);
        PlayerPrefs.SetFloat("health", 0.4f);
        // Saved under the keys weapon0 and weapon2, the two weapons end up in slots 0 and 1, with
        // slot 2 empty.
        PlayerPrefs.SetString("weapon0", "2-pistol");
        PlayerPrefs.SetString("weapon2", "3-shotgun");
        ItemSpawner spawner = New<ItemSpawner>("Spawner");
        spawner.tag = "ItemSpawner";
        spawner.itemPrefab = Engine.Prefab("Medkit");
        GameObject placed = spawner.item = new GameObject("Placed");
        // An object tagged ItemSpawner but without the component must not stop the real spawner
        // from replacing its item.
        new GameObject("NoSpawner").tag = "ItemSpawner";
        Level();
        Engine.Frame();
        // The saved brightness of 0.6 shows up in the green channel of the ambient light.
        Assert.Equal(0.6f, RenderSettings.ambientLight.g, 4);
        Assert.True(placed == null && spawner.item.transform.parent == spawner.transform);
        Assert.Equal(0.4f, Health, 4);
        Assert.Equal(new[] { "2-pistol", "3-shotgun", null }, Inventory.m_Inventory);
        // The current slot is 1 at 0.4 seconds and 0 at 0.6, so the restored selection settles
        // within that window.
        Engine.Run(0.4f);
        Assert.Equal(1, Inventory.m_CurrentInventorySlot);
        Engine.Run(0.2f);
        Assert.Equal(0, Inventory.m_CurrentInventorySlot);
    }

    [Fact]
    public void ResetPlayerDataClearsTheSavedData()
    {
        PlayerPrefs.SetFloat("health", 0.4f);
        PlayerPrefs.SetString("weapon0", "2-pistol");
        Level();
        // Set after Level but before the first frame, this makes the start ignore saved data. The
        // result is a lone cricket bat and full health, with health saved as 1 and weapon0 saved
        // as the text null.
        logic.resetPlayerData = true;
        Engine.Frame();
        Assert.Equal(new[] { "1-cricketbat", null, null }, Inventory.m_Inventory);
        Assert.True(Health == 1f && PlayerPrefs.GetFloat("health", 0f) == 1f);
        Assert.Equal("null", PlayerPrefs.GetString("weapon0", ""));
    }

    [Fact]
    public void CarriedPlayerIsReusedUnlessDead()
    {
        // A player spawned before the level and far from the start stands in for one kept from an
        // earlier level.
        GameObject carried = Spawn(PlayerPrefab(true), new Vector3(50, 0, 50));
        Engine.Frame();
        PlayerPrefs.SetFloat("health", 0.4f);
        Level();
        Engine.Frame();
        // The reused player is moved to the start, keeps its own full health instead of the saved
        // 0.4, and is linked to this HUD's health label.
        Assert.Equal(start.position, carried.transform.position);
        Assert.Equal(1f, Health);
        Assert.Same(hud.healthLabel, carried.GetComponent<vp_SimpleHUD>().healthLabel);
        // A dead carried player is destroyed on StartGame, and a new one is built with the saved
        // health of 0.4.
        carried.GetComponent<vp_DamageHandler>().m_CurrentHealth = 0f;
        logic.StartGame();
        Engine.Frame();
        Assert.True(carried == null);
        Assert.Equal(0.4f, Health, 4);
    }

    [Fact]
    public void KillsOpenTheDoorAndTheExitSavesProgress()
    {
        // Scene 2 is loaded, so leaving through the exit below saves LastLevel as 3.
        Level(2);
        Engine.Frame();
        GameObject zombie = ZombiePrefab();
        GameObject[] z = Enumerable.Range(0, 3).Select(i => Spawn(zombie, new Vector3(i, 0, 15))).ToArray();
        SimpleZombieAI last = z[2].GetComponent<SimpleZombieAI>();
        Engine.Frame();
        z[0].SendMessage("Damage", 10f);
        Engine.Frame();
        Assert.True(data.m_score == 250 && data.m_zombiesKilled == 1);
        z[1].SendMessage("Damage", 10f);
        Engine.Frame();
        // The second kill meets the objective of 2: it opens the door and turns on the exit
        // camera. A remaining zombie is paused through the 1 second transition and goes back to
        // Idle after it.
        Assert.True(exit.entranceDoor.doorState == DoorHandler.DoorState.Open && exit.camera.gameObject.activeSelf);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Paused, last.status);
        Engine.Run(1.02f);
        Assert.False(exit.camera.gameObject.activeSelf);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Idle, last.status);
        z[2].SendMessage("Damage", 10f);
        Engine.Frame();
        // A kill beyond the objective still scores and counts: 750 points after three kills of
        // 250.
        Assert.True(data.m_score == 750 && data.m_zombiesKilled == 2);

        Inventory.m_Inventory[1] = "2-pistol";
        Inventory.m_CurrentInventorySlot = 1;
        // 0.25 damage leaves 0.75 health, which is saved together with the pistol in slot 1 when
        // the exit triggers.
        Player.SendMessage("Damage", 0.25f);
        exit.SendMessage("OnTriggerEnter", ColliderOf(Player));
        Engine.Run(0.2f);
        // The level-won screen is absent 0.2 seconds after entering the exit and shown at 0.3.
        Assert.False(hud.levelWonScreen.activeSelf);
        Engine.Run(0.1f);
        Assert.True(hud.levelWonScreen.activeSelf && !hud.inGameScreen.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("LastLevel", 0));
        PlayerPrefs.SetInt("LastLevel", 5);
        // OnDoorClosed does not write LastLevel again, so the value 5 set by the test stays.
        exit.SendMessage("OnDoorClosed");
        Assert.Equal(5, PlayerPrefs.GetInt("LastLevel", 0));

        // A new level with a fresh player shows that the pistol slot and the health of 0.75 were
        // saved.
        Object.Destroy(Player);
        Engine.Frame();
        Level();
        Engine.Run(0.6f);
        Assert.True(Inventory.m_Inventory[1] == "2-pistol" && Inventory.m_CurrentInventorySlot == 1);
        Assert.Equal(0.75f, Health, 4);
    }

    [Fact]
    public void HudShowsStatsAndDrivesMenusAndPause()
    {
        Level();
        Engine.Frame();
        PlayerControllerMobile input = Player.GetComponent<PlayerControllerMobile>();
        Inventory.m_Inventory[1] = "2-pistol";
        Inventory.m_Inventory[2] = "3-shotgun";
        Player.SendMessage("Damage", 0.25f);
        Inventory.m_Ammo[0] = 8;
        data.m_score = 500;
        data.m_zombiesKilled = 1;
        Engine.Frame();
        // The stats show the score and kills out of the target of 2, and the message label shows
        // the objective.
        Assert.Equal(new[] { "score: 500", "1 / 2", "Kill them" }, new[] { hud.statsLabel[0].text, hud.statsLabel[1].text, hud.messageContainer.text });
        Assert.Equal(new[] { "1-cricketbat", "2-pistol", "3-shotgun" }, hud.weaponLabels.Select(l => l.text));
        Assert.True(hud.healthLabel.text == "75%" && hud.healthBar.fillAmount == 0.75f && hud.ammoLabel.text == "8");

        // Each toggle tweens its container, and about a second later both factors reach 1.
        // Toggling again returns them to 0. The tutorial flags follow the open state.
        hud.ToggleWeaponsMenu();
        hud.ToggleStatsMenu();
        Engine.Run(1.02f);
        Assert.True(hud.weaponContainer.factor == 1f && hud.statsContainer.factor == 1f);
        Assert.True(TutorialFOG.weaponMenuTouched && TutorialFOG.statsMenuTouched);
        // EquipWeaponN selects inventory slot N minus 1.
        hud.EquipWeapon3();
        int third = Inventory.m_CurrentInventorySlot;
        hud.EquipWeapon1();
        int first = Inventory.m_CurrentInventorySlot;
        hud.EquipWeapon2();
        hud.ToggleStatsMenu();
        Engine.Run(1.02f);
        Assert.Equal(new[] { 2, 0, 1 }, new[] { third, first, Inventory.m_CurrentInventorySlot });
        Assert.True(hud.weaponContainer.factor == 0f && hud.statsContainer.factor == 0f);
        Assert.False(TutorialFOG.weaponMenuTouched || TutorialFOG.statsMenuTouched);

        TweenAlpha message = hud.messageContainer.GetComponent<TweenAlpha>();
        // Each press of P flips, together, isPaused, the forced cursor, the player's Pause state
        // and the pause background; the message tween's forward is set to the opposite value.
        foreach (bool on in new[] { true, false })
        {
            Engine.Press(KeyCode.P);
            Engine.Frame();
            Assert.Equal(new[] { on, on, on, on, !on }, new[] { GameLogicMobile.isPaused, input.ForceCursor,
                input.Player.Pause.Get(), hud.pauseBackground.gameObject.activeSelf, message.forward });
        }
    }

    [Fact]
    public void PauseStopsAWalkingZombieAndItsBiteWhileTheHudTweensPlay()
    {
        Level();
        Engine.Frame();
        // A zombie placed 4 units ahead of the start is walking within half a second.
        GameObject z = Spawn(ZombiePrefab(), start.position + new Vector3(0, 0, 4));
        Engine.Run(0.5f);
        Vector3 walked = z.transform.position;
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Walking, z.GetComponent<SimpleZombieAI>().status);
        // While paused, the zombie neither moves nor bites, yet the weapon menu tween opened
        // during the pause still completes. After unpausing, the bite lowers health.
        hud.PauseGame();
        hud.ToggleWeaponsMenu();
        Engine.Run(5f);
        Assert.True(z.transform.position == walked && Health == 1f);
        Assert.Equal(1f, hud.weaponContainer.factor);
        hud.PauseGame();
        Engine.Run(5f);
        Assert.True(Health < 1f);
    }

    [Fact]
    public void DeathAndEndButtonsLoadTheirSceneAfterTheAd()
    {
        Level(2);
        Engine.Frame();
        // Damage of 1 kills the player at full health; two frames bring up game over and pause the
        // game.
        Player.SendMessage("Damage", 1f);
        Engine.Frame();
        Engine.Frame();
        Assert.True(hud.gameOverScreen.activeSelf && !hud.inGameScreen.activeSelf && GameLogicMobile.isPaused);
        // Retry unpauses and reloads scene 2. NextLevel loads 3, GotoMainMenu 0 and GameWon 5.
        // Each shows an ad, four in all.
        hud.Retry();
        Assert.False(GameLogicMobile.isPaused);
        hud.NextLevel();
        hud.GotoMainMenu();
        hud.GameWon();
        Assert.Equal(new[] { 2, 3, 0, 5 }, Engine.LevelLoads);
        Assert.Equal(4, ads.adsShown);
    }

    [Fact]
    public void TutorialStepsThroughAndRemovesItself()
    {
        Level();
        TutorialFOG tutorial = Add<TutorialFOG>(Make("Tutorial"));
        GameObject[] p = Enumerable.Range(0, 6).Select(i => Make("Prompt")).ToArray();
        tutorial.moveAroundT = p[0];
        tutorial.attackT = p[1];
        tutorial.aimT = p[2];
        tutorial.weaponsT = p[3];
        tutorial.statsT = p[4];
        tutorial.closeT = p[5];
        TutorialFOG.hasMoved = true;
        tutorial.gameObject.SetActive(true);
        // Runs 0.08 seconds, then checks that only the prompt at index step is active; -1 means
        // that none is.
        System.Action<int> shows = step =>
        {
            Engine.Run(0.08f);
            Assert.Equal(Enumerable.Range(0, 6).Select(i => i == step), p.Select(o => o.activeSelf));
        };
        Engine.PressButton("Fire1");
        shows(0);
        Player.GetComponent<PlayerControllerMobile>().movementVector = new Vector2(0, 1);
        // After moving with Fire1 already held, the aim prompt at index 2 comes next and the
        // attack prompt is passed over.
        shows(2);
        Engine.ReleaseButton("Fire1");
        Engine.PressButton("Fire2");
        shows(3);
        hud.ToggleWeaponsMenu();
        shows(4);
        hud.ToggleStatsMenu();
        shows(5);
        hud.ToggleWeaponsMenu();
        shows(5);
        // Closing both menus ends the tutorial: all prompts are hidden and the component is
        // destroyed.
        hud.ToggleStatsMenu();
        shows(-1);
        Assert.True(tutorial == null);
    }

    [Fact]
    public void BossDeathWinsAfterSevenSecondsAndExplodes()
    {
        Level();
        GameObject b = Make("Boss", new Vector3(0, 0, 100));
        Add<FinalBossDamageHandler>(b);
        FinalBossAI boss = Add<FinalBossAI>(b);
        boss.idleAnims = new[] { AddClip(b, "idle", 2f) };
        // The 3 second die clip plays once.
        boss.dieAnims = new[] { AddClip(b, "die", 3f, WrapMode.Once) };
        boss.m_shield = new GameObject("Shield");
        GameObject blast = Make("Explosion");
        boss.m_explosion = Add<Explosion>(blast);
        b.SetActive(true);
        Engine.Frame();
        b.SendMessage("Damage", 10f);
        // The win loads scene 5 between 6.9 and 7.1 seconds after the fatal hit, showing an ad and
        // activating the explosion. The boss object is gone about two seconds later.
        Engine.Run(6.9f);
        Assert.True(Engine.LevelLoads.Count == 0 && !blast.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(new[] { 5 }, Engine.LevelLoads);
        Assert.True(ads.adsShown == 1 && blast.activeSelf && b != null);
        Engine.Run(2.1f);
        Assert.True(b == null);
    }
}
