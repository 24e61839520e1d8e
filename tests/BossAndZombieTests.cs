using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossAndZombieTests : SceneTest
{
    /// <summary>
    /// Setting the parent goes through the stub's parent setter, which keeps the child's world
    /// placement and wakes its tree only when the parent is not under a prefab root.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Each AI state gets one clip; idle is given no wrap mode while the others play Once, and
    /// dying is the longest at 3 seconds.
    /// </summary>
    static GameObject BossPrefab()
    {
        GameObject b = Engine.Prefab("Boss");
        Add<FinalBossDamageHandler>(b);
        FinalBossAI ai = Add<FinalBossAI>(b);
        ai.idleAnims = new[] { AddClip(b, "idle", 2f) };
        ai.pushingAnims = new[] { AddClip(b, "push", 1f, WrapMode.Once) };
        ai.attackCloseAnims = new[] { AddClip(b, "near", 1f, WrapMode.Once) };
        ai.attackFarAnims = new[] { AddClip(b, "far", 1f, WrapMode.Once) };
        ai.dieAnims = new[] { AddClip(b, "die", 3f, WrapMode.Once) };
        ai.shakeTimeFromEnd = 0.5f;
        ai.m_shield = Child("Shield", b);
        Add<PlayerDetector>(Child("Fist", b));
        GameObject ex = Child("Explosion", b);
        ex.SetActive(false);
        ai.m_explosion = Add<Explosion>(ex);
        return b;
    }

    /// <summary>
    /// The clip is named after the object and lasts 1 second; the first test checks that the listed
    /// object is active only while that cutscene plays.
    /// </summary>
    static CutsceneHandler Cutscene(string name, GameObject shown)
    {
        GameObject go = new GameObject(name);
        AddClip(go, name, 1f);
        CutsceneHandler c = Add<CutsceneHandler>(go);
        c.onlyShowInCutscene = new[] { shown };
        return c;
    }

    /// <summary>
    /// Fails the test if the condition is still false after 500 frames; once it holds, one more
    /// frame runs before the caller's checks.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++) Engine.Frame();
        Assert.True(done());
        Engine.Frame();
    }

    [Fact]
    public void BossFightRunsFromTriggerThroughCutscenesToVictoryAndRearmsOnRestart()
    {
        GameObject gm = Make("GameLogic");
        Gamelogic gl = Add<Gamelogic>(gm);
        InGameGUI gui = Add<InGameGUI>(gm);
        gui.skin = Skin();
        gui.menuBackground = gui.separator = gui.instructions = new Texture2D(8, 8);
        gui.mainMenuCamera = new GameObject("MenuCam");
        gl.playerPrefab = PlayerPrefab();
        gl.playerStartPos = new GameObject("Start").transform;
        gl.newWaveTime = 1000f;
        Wave wave = Add<Wave>(new GameObject("Wave"));
        wave.enemyPrefabs = new[] { ZombiePrefab() };
        wave.initialSpawnPositions = new[] { Make("Spot", new Vector3(0, 0, 19)).transform };
        wave.spawnAreaGroups = new SpawnAreaGroup[0];
        gl.waves = new[] { wave };
        GameObject f = Make("Fight");
        FinalBossFight fight = gl.finalBoss = Add<FinalBossFight>(f);
        fight.prefab = BossPrefab();
        fight.spawnPosition = Make("BossSpot", new Vector3(0, 0, 80)).transform;
        CutsceneTrigger trigger = fight.startTrigger = Add<CutsceneTrigger>(new GameObject("Trigger"));
        GameObject introCam = new GameObject("IntroCam"), outroCam = new GameObject("OutroCam");
        fight.startCutscene = Cutscene("Intro", introCam);
        fight.endCutscene = Cutscene("Outro", outroCam);
        gm.SetActive(true);
        f.SetActive(true);
        Engine.Frame();
        gl.StartGame();
        wave.PreSpawnEnemies();
        SimpleZombieAI zombie = UnityEngine.Object.FindObjectOfType<SimpleZombieAI>();
        Engine.Frame();
        // The player's collider entering the trigger starts the intro, which switches the player
        // off and the intro camera on, pauses the zombie, and spawns no boss yet.
        trigger.SendMessage("OnTriggerEnter", ColliderOf(gl.player));
        Engine.Frame();
        Assert.False(gl.player.activeSelf);
        Assert.True(introCam.activeSelf);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Paused, zombie.status);
        Assert.Null(fight.bossObject);
        // The intro clip lasts 1 second, so 1.1 seconds carries the game past it.
        Engine.Run(1.1f);
        GameObject boss = fight.bossObject;
        Assert.True(gl.player.activeSelf && !introCam.activeSelf);
        Assert.NotEqual(SimpleZombieAI.enumSimpleAIStatus.Paused, zombie.status);
        Assert.Equal(new Vector3(0, 0, 80), boss.transform.position);
        boss.SendMessage("Damage", 5f);
        Engine.Run(9.1f);
        Assert.True(boss == null);
        Assert.False(gl.player.activeSelf);
        Assert.True(outroCam.activeSelf);
        // Victory waits for the 1-second outro clip to end, although the score already holds 5000
        // for the kill.
        Assert.Equal(5000f, gl.GetScore());
        Assert.NotEqual(Gamelogic.enumGamelogicStatus.Victory, gl.status);
        Engine.Run(1.1f);
        Assert.Equal(Gamelogic.enumGamelogicStatus.Victory, gl.status);
        gl.RestartGame();
        Engine.Frame();
        Assert.True(gl.player.activeSelf);
        Assert.Equal(Gamelogic.enumGamelogicStatus.NewWave, gl.status);
        trigger.SendMessage("OnTriggerEnter", ColliderOf(gl.player));
        Engine.Frame();
        Assert.False(gl.player.activeSelf);
        Assert.True(introCam.activeSelf);
    }

    /// <summary>
    /// At x = 60 the player is out of every range, so the boss stays idle and its fist does no
    /// damage. The player is later moved to 20, 3 and 10.
    /// </summary>
    [Fact]
    public void BossWaitsTurnsPushesAndAttacksByRange()
    {
        GameObject boss = Spawn(BossPrefab());
        FinalBossAI ai = boss.GetComponent<FinalBossAI>();
        GameObject player = Spawn(PlayerPrefab(), new Vector3(60, 0, 0));
        vp_DamageHandler health = player.GetComponent<vp_DamageHandler>();
        List<float> stomps = new List<float>();
        player.GetComponent<vp_FPPlayerEventHandler>().GroundStomp.Handler += v => stomps.Add(Time.time);
        Engine.Run(0.5f);
        Assert.Equal(FinalBossAI.enumBossAIStatus.Idle, ai.status);
        GameObject fist = boss.GetComponentInChildren<PlayerDetector>().gameObject;
        fist.SendMessage("OnTriggerEnter", ColliderOf(player));
        Assert.Equal(1f, health.m_CurrentHealth);
        Assert.Equal(1f, boss.transform.forward.z, 3);
        player.transform.position = new Vector3(20, 0, 0);
        Until(() => ai.status == FinalBossAI.enumBossAIStatus.AttackingFar);
        // The far attack turns the boss toward the player (+x) and drops its shield.
        Assert.True(boss.transform.forward.x > 0.99f);
        Assert.False(ai.m_shield.activeSelf);
        // Two fist contacts in one attack cost 0.1 in total, 1 becoming 0.9, so one attack hurts
        // only once.
        fist.SendMessage("OnTriggerEnter", ColliderOf(player));
        fist.SendMessage("OnTriggerEnter", ColliderOf(player));
        Assert.Equal(0.9f, health.m_CurrentHealth, 4);
        // The stomp lands between 0.4 and 0.6 seconds after those hits; a later attack then hurts
        // again, taking 0.9 to 0.8.
        Engine.Run(0.4f);
        Assert.Empty(stomps);
        Engine.Run(0.2f);
        Assert.NotEmpty(stomps);
        Engine.Run(0.5f);
        fist.SendMessage("OnTriggerEnter", ColliderOf(player));
        Assert.Equal(0.8f, health.m_CurrentHealth, 4);
        player.transform.position = new Vector3(3, 0, 0);
        Until(() => ai.status == FinalBossAI.enumBossAIStatus.PushingAway);
        Assert.True(ai.m_shield.activeSelf);
        Engine.Run(0.3f);
        Assert.True(player.transform.position.x > 4f);
        player.transform.position = new Vector3(10, 0, 0);
        Until(() => ai.status == FinalBossAI.enumBossAIStatus.AttackingClose);
        Assert.False(ai.m_shield.activeSelf);
    }

    [Fact]
    public void ZombieWakesWalksRunsAttacksAndPauses()
    {
        GameObject prefab = ZombiePrefab();
        prefab.GetComponent<SimpleZombieAI>().damage = 0.25f;
        Add<HumanSoundController>(prefab).meleeSounds = new[] { new AudioClip { length = 0.5f } };
        GameObject z = Spawn(prefab);
        SimpleZombieAI ai = z.GetComponent<SimpleZombieAI>();
        AIFollow follow = z.GetComponent<AIFollow>();
        GameObject player = Spawn(PlayerPrefab());
        // Puts the player d units ahead along z, runs 0.1 seconds and returns the AI's status.
        Func<float, SimpleZombieAI.enumSimpleAIStatus> at = d =>
        {
            player.transform.position = z.transform.position + new Vector3(0, 0, d);
            Engine.Run(0.1f);
            return ai.status;
        };
        Func<bool> sounding = () => Array.Exists(z.GetComponents<AudioSource>(), a => a.isPlaying);
        // AIFollow may step once before the AI's first decision stops it.
        at(21);
        Vector3 held = z.transform.position;
        // At 21 units the sleeping zombie neither wakes nor moves; at 12 it wakes and walks.
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.None, at(21));
        Assert.Equal(held, z.transform.position);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Walking, at(12));
        Assert.True(z.transform.position.z > 0 && follow.speed == ai.walkSpeed);
        // Once awake it keeps walking at 20, runs there only when canRun is set, and walks again
        // at 8.
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Walking, at(20));
        ai.canRun = true;
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Running, at(20));
        Assert.Equal(ai.runSpeed, follow.speed);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Walking, at(8));
        Assert.Equal(ai.walkSpeed, follow.speed);
        // Damage is delayed: at 1 unit the status is Attacking with health still 1, and only a
        // second later is the melee sound playing and health down by the prefab's 0.25 to 0.75.
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Attacking, at(1));
        Assert.False(sounding());
        Assert.Equal(1f, player.GetComponent<vp_DamageHandler>().m_CurrentHealth);
        Engine.Run(1f);
        Assert.True(sounding());
        Assert.Equal(0.75f, player.GetComponent<vp_DamageHandler>().m_CurrentHealth);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Walking, at(3));
        z.SendMessage("PauseAI", true);
        Engine.Frame();
        held = z.transform.position;
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Paused, at(3));
        Assert.Equal(held, z.transform.position);
        z.SendMessage("PauseAI", false);
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.Walking, at(3));
        Assert.NotEqual(held, z.transform.position);
        // asleep again, it wakes only within spawnRange
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.None, at(40));
        Assert.Equal(SimpleZombieAI.enumSimpleAIStatus.None, at(30));
    }

    [Fact]
    public void SpawnerWakesEachZombieOnceWithinSquaredRange()
    {
        Transform player = new GameObject("Player").transform;
        AIFollow near = Add<AIFollow>(Make("Near", new Vector3(0, 0, 9)));
        AIFollow far = Add<AIFollow>(Make("Far", new Vector3(0, 0, 25)));
        GameObject s = Make("Spawner");
        ZombieSpawner spawner = Add<ZombieSpawner>(s);
        spawner.playerTransform = player;
        spawner.zombieActivityRange = 100f;
        spawner.zombieReferences = new[] { near, far };
        s.SetActive(true);
        Engine.Frame();
        Assert.True(near.gameObject.activeSelf);
        Assert.False(far.gameObject.activeSelf);
        near.gameObject.SetActive(false);
        // From z = 17 both are 8 away (64 < 100): far wakes, but near, switched off by the test,
        // is not woken again.
        player.position = new Vector3(0, 0, 17);
        Engine.Frame();
        Assert.False(near.gameObject.activeSelf);
        Assert.True(far.gameObject.activeSelf);
    }
}
