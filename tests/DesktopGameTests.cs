/*
 * Builds a small desktop game scene from code and drives it through the shared Engine test driver,
 * then checks the screen text, time scale, objects and scores. The driver sends clicks on screen
 * text and key presses, and runs single frames or timed spans. Build is the setup each test calls
 * first. It fills the fields gl, gui, zombie, cam and areas, which the tests and the Die helper
 * read afterwards. Click, Escape and Kill advance frames after their input, so the game has
 * reacted before the next assertion. Story reaches story mode from the title menu in two clicks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DesktopGameTests : SceneTest
{
    /// <summary>
    /// Whole screen text of the title menu: lines are split by newlines and buttons sit in square
    /// brackets. Tests compare it in full after Escape, after MAIN MENU and after a reset.
    /// </summary>
    const string Title = "DAMNED NATION\n[START GAME]\n[INSTRUCTIONS]";
    Gamelogic gl;
    InGameGUI gui;
    GameObject zombie, cam;
    /// <summary>
    /// Filled by Build in the order of its positions, so areas[i] belongs to the i-th position
    /// passed in. Tests index it to make one area visible or to read its position.
    /// </summary>
    List<GameObject> areas = new List<GameObject>();

    /// <summary>
    /// Creates, in order, the menu camera, a still zombie prefab and a spawn area group with one
    /// active area per position in at. Three default positions are used when at is empty. It then
    /// adds an item spawner and a Gamelogic with its InGameGUI and waves. With infinite set,
    /// InfiniteGamelogic and InfiniteWave are added instead. Each wave's enemy list holds the
    /// zombie prefab enemies times; for example, Build(false, 1, 5) gives one wave with five zombie
    /// entries. The closing frame lets the components start.
    /// </summary>
    void Build(bool infinite = false, int waves = 2, int enemies = 1, params Vector3[] at)
    {
        cam = Make("MenuCamera");
        cam.SetActive(true);
        zombie = StillZombie("Zombie");
        GameObject group = Make("Areas");
        SpawnAreaGroup sag = Add<SpawnAreaGroup>(group);
        foreach (Vector3 p in at.Length > 0 ? at : new[] { new Vector3(1, 0, 10), new Vector3(7, 0, 8), new Vector3(-5, 0, 8) })
        {
            GameObject a = Make("Area", p, group.transform);
            Add<Renderer>(a);
            Add<SpawnArea>(a);
            a.SetActive(true);
            areas.Add(a);
        }
        group.SetActive(true);
        GameObject spawner = Make("Spawner", tag: "ItemSpawner");
        Add<ItemSpawner>(spawner).itemPrefab = Engine.Prefab("Item");
        spawner.SetActive(true);
        GameObject g = Make("GameLogic");
        gl = infinite ? Add<InfiniteGamelogic>(g) : Add<Gamelogic>(g);
        gl.isInfinite = infinite;
        gl.playerPrefab = PlayerPrefab();
        gl.playerStartPos = Make("Start", Vector3.right).transform;
        gui = Add<InGameGUI>(g);
        gui.skin = Skin();
        // One blank 512 by 512 texture is shared by all three GUI images; the assertions here only
        // check text.
        gui.menuBackground = gui.separator = gui.instructions = new Texture2D(512, 512);
        gui.mainMenuCamera = cam;
        gl.waves = new Wave[waves];
        for (int i = 0; i < waves; i++)
        {
            GameObject w = Make("Wave" + i, parent: g.transform);
            // Each wave is stored in gl.waves and points at the single spawn area group, so every
            // wave draws from the same areas.
            Wave wave = gl.waves[i] = infinite ? Add<InfiniteWave>(w) : Add<Wave>(w);
            wave.isInfinite = infinite;
            wave.enemyPrefabs = Enumerable.Repeat(zombie, enemies).ToArray();
            wave.spawnAreaGroups = new[] { sag };
            w.SetActive(true);
        }
        g.SetActive(true);
        Engine.Frame();
    }

    // Zombies that stand where they spawn.
    static GameObject StillZombie(string name)
    {
        // Both the walk speed and the follow speed are zeroed, so zombies stay on their spawn area
        // and position checks hold over long runs.
        GameObject z = ZombiePrefab();
        z.name = name;
        z.GetComponent<SimpleZombieAI>().walkSpeed = z.GetComponent<AIFollow>().speed = 0;
        return z;
    }

    static string Text { get { return Engine.ScreenText; } }

    /// <summary>
    /// Runs two frames after the click, so Text and the game state read next already show its
    /// effect.
    /// </summary>
    static void Click(string text)
    {
        Engine.Click(text);
        Engine.Frame();
        Engine.Frame();
    }

    static void Story()
    {
        Click("START GAME");
        Click("STORY");
    }

    static void Escape()
    {
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
    }

    /// <summary>
    /// Keeps only zombies whose damage handler still has health above zero, so a killed zombie
    /// whose object still exists is left out.
    /// </summary>
    static SimpleZombieAI[] Alive()
    {
        return Object.FindObjectsOfType<SimpleZombieAI>().Where(z => z.GetComponent<vp_DamageHandler>().m_CurrentHealth > 0).ToArray();
    }

    static void Kill(Component z)
    {
        // Ten points of damage kill a zombie; the frame after it lets the kill reach the score and
        // HUD before the caller checks them.
        z.SendMessage("Damage", 10f);
        Engine.Frame();
    }

    void Die()
    {
        // Runs no frame, so callers advance time themselves before checking the game over screen.
        gl.player.SendMessage("Damage", 10f);
    }

    [Fact]
    public void TitleMenuLeadsToGameModesAndInstructionsAndIgnoresEscape()
    {
        // Escape on the title screen must leave the title in place and the time scale at 1.
        // Choosing INFINITE loads scene 1 instead of starting play in this scene.
        Build();
        Escape();
        Assert.Equal(Title, Text);
        Assert.Equal(1f, Time.timeScale);
        Click("START GAME");
        Assert.Equal("DAMNED NATION\n[STORY]\n[INFINITE]\n[BACK]", Text);
        Click("BACK");
        Click("INSTRUCTIONS");
        Assert.Contains("Infinite mode: Test your skills", Text);
        Assert.EndsWith("[MAIN MENU]", Text);
        Click("MAIN MENU");
        Assert.Equal(Title, Text);
        Click("START GAME");
        Click("INFINITE");
        Assert.Equal(new[] { 1 }, Engine.LevelLoads);
    }

    [Fact]
    public void StoryPlacesItemsAndPlayerAndAnnouncesWave1AfterNewWaveTime()
    {
        Build();
        ItemSpawner spawner = Object.FindObjectOfType<ItemSpawner>();
        // first is the item placed at build time. Starting the story must replace it, leaving
        // first destroyed and a new item in the spawner.
        GameObject first = spawner.item;
        Story();
        Assert.True(first == null && spawner.item);
        Assert.Equal(Vector3.right, gl.player.transform.position);
        Assert.False(cam.activeSelf);
        // The WAVE label is absent at 2.9 seconds and present at 3.1, which brackets its delay
        // after the start.
        Engine.Run(2.9f);
        Assert.DoesNotContain("WAVE", Text);
        Engine.Run(0.2f);
        Assert.Contains("WAVE 1", Text);
    }

    [Fact]
    public void ZombiesSpawnOnlyAtFreeUnseenAreasAheadWithinRangeUpToMaxEnemies()
    {
        Vector3 a = new Vector3(1, 0, 10), b = new Vector3(7, 0, 8), c = new Vector3(-5, 0, 8);
        // The default areas a, b and c come first. The four extra areas sit at z 3, at z 30,
        // behind the start at z -10, and at index 6, which is made visible below. The final check
        // shows that none of the extra areas receives a zombie.
        Build(false, 1, 5, a, b, c, new Vector3(1, 0, 3), new Vector3(1, 0, 30), new Vector3(1, 0, -10), new Vector3(-8, 0, 4));
        areas[6].renderer.isVisible = true;
        // maxEnemies 2 caps the first six seconds at two zombies. Raising it to 5 lets the last
        // free area fill, and the positions sorted by x come out as c (-5), a (1) and b (7).
        gl.waves[0].maxEnemies = 2;
        Story();
        Engine.Run(6f);
        Assert.Equal(2, Alive().Length);
        gl.waves[0].maxEnemies = 5;
        Engine.Run(3f);
        Assert.Equal(new[] { c, a, b }, Alive().Select(z => z.transform.position).OrderBy(p => p.x));
    }

    [Fact]
    public void KillingTheWaveEvenAsleepAnnouncesItPrespawnsWave2AndStartsItAfterTheGap()
    {
        // beyond the zombies' spawnRange (20): the zombie stays asleep
        Build(false, 2, 1, new Vector3(1, 0, 23));
        // Wave 2 has an initial spawn position, so its pre-spawned zombie must appear at (30, 0,
        // 30) instead of at an area.
        Transform initial = Make("Initial", new Vector3(30, 0, 30)).transform;
        gl.waves[1].initialSpawnPositions = new[] { initial };
        Story();
        Engine.Run(4f);
        SimpleZombieAI z = Alive()[0];
        // Status None shows the far zombie never woke; killing it must still end the wave.
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.None, z.status);
        Kill(z);
        Assert.Equal("die", z.animation.playing);
        Assert.Contains("SCORE: 250", Text);
        Engine.Run(0.2f);
        Assert.Contains("WAVE ANNIHILATED", Text);
        Assert.Equal(initial.position, Alive().Single().transform.position);
        // After the kill, time stands at 4.8 seconds here without a WAVE 2 label and at 5.2
        // seconds with one, which brackets the gap between waves.
        Engine.Run(4.6f);
        Assert.DoesNotContain("WAVE 2", Text);
        Engine.Run(0.4f);
        Assert.Contains("WAVE 2", Text);
    }

    [Fact]
    public void FarUnseenZombiesAreMovedToASpawnAreaButNearOrSeenOnesStay()
    {
        // Three zombies start on the three areas. z[0] and z[1] are moved to z 60, z[1] is also
        // marked visible, and z[2] goes to z 41. After a second, only z[0] is back on an area.
        Build(false, 1, 3);
        Story();
        Engine.Run(4f);
        SimpleZombieAI[] z = Alive();
        Vector3 far = new Vector3(1, 0, 60), near = new Vector3(1, 0, 41);
        z[0].transform.position = z[1].transform.position = far;
        z[1].GetComponentInChildren<SkinnedMeshRenderer>().isVisible = true;
        z[2].transform.position = near;
        Engine.Run(1f);
        Assert.Contains(z[0].transform.position, areas.Select(s => s.transform.position));
        Assert.Equal(far, z[1].transform.position);
        Assert.Equal(near, z[2].transform.position);
    }

    [Fact]
    public void WaveBossSpawnsOnceItsZombiesAreDeadCountsAsOneEnemyLeftAndItsDeathEndsTheWave()
    {
        Build();
        Wave wave = gl.waves[0];
        wave.bossPrefab = StillZombie("Boss");
        Story();
        Engine.Run(4f);
        // The count includes the boss before it spawns: one living zombie plus the boss gives 2.
        Assert.Contains("ENEMIES LEFT: 2", Text);
        Assert.Single(Alive());
        // with no boss position and every area in sight, the boss waits for a free area
        areas.ForEach(a => a.renderer.isVisible = true);
        Kill(Alive()[0]);
        Engine.Run(0.1f);
        Assert.Null(wave.boss);
        // Hiding area 0 frees exactly one spot, so the boss must appear at that area's position.
        areas[0].renderer.isVisible = false;
        Engine.Run(0.1f);
        Assert.Contains("ENEMIES LEFT: 1", Text);
        Assert.Equal("Boss(Clone)", wave.boss.name);
        Assert.Equal(areas[0].transform.position, wave.boss.transform.position);
        Kill(wave.boss.transform);
        Engine.Run(0.1f);
        Assert.Contains("WAVE ANNIHILATED", Text);
        Engine.Run(5f);
        Assert.Contains("WAVE 2", Text);
    }

    [Fact]
    public void WaveCutsceneHidesThePlayerAndPausesTheAIForItsLength()
    {
        Build();
        GameObject cut = Make("Cut");
        // The 2 second clip sets how long the cutscene lasts.
        AddClip(cut, "Cut", 2f);
        gl.waves[0].cutscene = Add<CutsceneHandler>(cut);
        gl.waves[0].cutscene.onlyShowInCutscene = new GameObject[0];
        cut.SetActive(true);
        Story();
        Engine.Run(4f);
        Kill(Alive()[0]);
        // a zombie of the next wave, alive during the cutscene
        gl.waves[1].SpawnEnemies(1);
        SimpleZombieAI other = Alive().Single();
        // These checks bracket the cutscene window. Measured from the kill, the player is hidden
        // at 3.5 and 4.8 seconds and shown again by 5.5, and the zombie of the next wave is paused
        // only inside that window.
        Engine.Run(3.5f);
        Assert.False(gl.player.activeSelf);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Paused, other.status);
        Engine.Run(1.3f);
        Assert.False(gl.player.activeSelf);
        Engine.Run(0.7f);
        Assert.True(gl.player.activeSelf);
        Assert.NotEqual(SimpleZombieAI.enumSimpleAIStatus.Paused, other.status);
    }

    [Fact]
    public void HudCountsScoreAndEnemiesLeftAndTheWaveLabelFadesOut()
    {
        Build(false, 1, 2);
        // Setting scoreValue on the prefab before anything spawns makes each kill worth 120 points
        // instead of the 250 seen in other tests.
        zombie.GetComponent<SimpleZombieAI>().scoreValue = 120;
        Story();
        Engine.Run(3.5f);
        Assert.Equal("SCORE: 0\nENEMIES LEFT: 2\nWAVE 1", Text);
        Assert.Equal(1f, GUI.color.a);
        Kill(Alive()[0]);
        Assert.Equal("SCORE: 120\nENEMIES LEFT: 1\nWAVE 1", Text);
        // Runs until half a second before gui.labelTimer, counting from Time.fixedTime. An alpha
        // near 0.5 there, and no label 0.6 seconds later, show a fade of about one second that
        // ends at labelTimer.
        Engine.Run(gui.labelTimer - 0.5f - Time.fixedTime);
        Assert.InRange(GUI.color.a, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.Equal("SCORE: 120\nENEMIES LEFT: 1", Text);
    }

    [Fact]
    public void EscapePausesTheGameUntilResumeAndMainMenuResetsIt()
    {
        Build();
        Story();
        Engine.Run(4f);
        GameObject player = gl.player;
        Escape();
        Assert.Equal("GAME PAUSED\n[RESUME GAME]\n[MAIN MENU]", Text);
        // Pausing sets the time scale to 0 and disables the player's input component; resuming
        // restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(player.GetComponent<vp_FPInput>().enabled);
        Click("RESUME GAME");
        Assert.DoesNotContain("GAME PAUSED", Text);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(player.GetComponent<vp_FPInput>().enabled);
        Escape();
        Click("MAIN MENU");
        Assert.Equal(Title, Text);
        // Going to the main menu destroys the player, shows the menu camera again, removes all
        // zombies and sets the status back to PreGame.
        Assert.True(player == null && cam.activeSelf);
        Assert.Empty(Alive());
        Assert.Equal(Gamelogic.enumGamelogicStatus.PreGame, gl.status);
    }

    [Fact]
    public void PlayerDeathShowsGameOverAfterThreeSecondsWithRestartAndMainMenu()
    {
        Build();
        // The portal is marked connected so the later check proves that story mode submits no
        // score on game over.
        FOG.API.isConnected = true;
        Story();
        GameObject first = gl.player;
        Die();
        // The game over screen is absent at 2.9 seconds after death and shown at 3.1.
        Engine.Run(2.9f);
        Assert.DoesNotContain("GAME OVER", Text);
        Engine.Run(0.2f);
        Assert.Equal("GAME OVER\n[RESTART GAME]\n[MAIN MENU]", Text);
        Assert.Empty(FOG.API.scores);
        Click("RESTART GAME");
        // Restart destroys the old player, spawns a new one and goes straight to NewWave.
        Assert.True(first == null && gl.player);
        Assert.Equal(Gamelogic.enumGamelogicStatus.NewWave, gl.status);
        Assert.DoesNotContain("GAME OVER", Text);
        Die();
        Engine.Run(3.1f);
        Click("MAIN MENU");
        Assert.Equal(Title, Text);
    }

    [Fact]
    public void InfiniteGameOverSubmitsTheScoreOnceOnlyWhileThePortalIsConnected()
    {
        // Infinite mode needs no menu clicks, so time can run straight after Build.
        Build(true, 1, 1);
        Engine.Run(4f);
        Kill(Alive()[0]);
        Die();
        Engine.Run(4f);
        // No score is sent while the portal is disconnected. One second after it connects, the
        // list holds exactly one entry of 250, so the pending score is kept and sent once.
        Assert.Empty(FOG.API.scores);
        FOG.API.isConnected = true;
        Engine.Run(1f);
        Assert.Equal(new[] { 250f }, FOG.API.scores);
    }

    [Fact]
    public void FinishedFinalBossFightShowsVictoryWithFinalScoreAndRestart()
    {
        Build();
        GameObject f = Make("FinalBoss");
        FinalBossFight fight = gl.finalBoss = Add<FinalBossFight>(f);
        fight.startTrigger = Add<CutsceneTrigger>(f);
        // One handler serves as both start and end cutscene. The test sets endCutsceneFinished
        // itself instead of playing the cutscene.
        fight.startCutscene = fight.endCutscene = Add<CutsceneHandler>(f);
        fight.startCutscene.onlyShowInCutscene = new GameObject[0];
        f.SetActive(true);
        Story();
        Engine.Run(4f);
        Kill(Alive()[0]);
        fight.endCutsceneFinished = true;
        Engine.Frame();
        Assert.Equal("YOU HAVE ESCAPED!\nFINAL SCORE: 250\n[RESTART GAME]\n[MAIN MENU]", Text);
        Click("RESTART GAME");
        Assert.DoesNotContain("ESCAPED", Text);
        Assert.Equal(Gamelogic.enumGamelogicStatus.NewWave, gl.status);
    }

    [Fact]
    public void InfiniteModeStartsAtOnceAndKeepsSpawningRandomZombiesUpToMaxEnemies()
    {
        // Loading scene 1 first makes Build start in the infinite scene, where play begins without
        // the title menu, as the next two checks show.
        Application.LoadLevel(1);
        Build(true, 1, 1, new Vector3(1, 0, 10), new Vector3(7, 0, 8), new Vector3(-5, 0, 8), new Vector3(1, 0, 16), new Vector3(9, 0, 12));
        Assert.True(gl.player && !cam.activeSelf);
        Assert.DoesNotContain("DAMNED NATION", Text);
        GameObject runner = StillZombie("Runner");
        Wave wave = gl.waves[0];
        wave.enemyPrefabs = new[] { zombie, runner };
        wave.maxEnemies = 3;
        HashSet<string> names = new HashSet<string>();
        Engine.Run(3f);
        // Six rounds of three kills: every round finds exactly three zombies alive, so kills are
        // refilled within a second up to maxEnemies, 18 kills in total.
        for (int i = 0; i < 6; i++)
        {
            Engine.Run(1f);
            Assert.Equal(3, Alive().Length);
            foreach (SimpleZombieAI z in Alive())
            {
                // Clone names carry a suffix that starts at the opening parenthesis; cutting there
                // gives the prefab name, which shows that both prefabs get picked.
                names.Add(z.name.Split('(')[0]);
                Kill(z);
            }
        }
        Assert.Equal(new[] { "Runner", "Zombie" }, names.OrderBy(n => n));
        Assert.Equal(Wave.enumWaveStatus.Spawning, wave.status);
        Assert.Contains("ENEMIES KILLED: 18", Text);
        Escape();
        Click("MAIN MENU");
        // Leaving from the pause menu loads scene 0 after the first load of scene 1.
        Assert.Equal(new[] { 1, 0 }, Engine.LevelLoads);
    }
}
