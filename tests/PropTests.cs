/*
 * Scene tests for the game's prop and helper scripts. Each test builds objects inactive, fills the
 * fields the script reads, activates them and advances the static Engine by frames or simulated
 * seconds. It then checks transforms, active flags, component fields and Engine.Log. Trigger and
 * collision handlers are called directly with SendMessage instead of through physics contacts.
 */
using UnityEngine;
using Xunit;

public class PropTests : SceneTest
{
    [Fact]
    public void DoorMovesAtItsSpeedAndCallsBackOnce()
    {
        GameObject go = Make("Door");
        DoorHandler door = Add<DoorHandler>(go);
        door.openPosition = 1f;
        door.doorSpeed = 1f;
        go.SetActive(true);
        int calls = 0;
        // the first callback chains the close with a callback of its own
        door.ChangeState(DoorHandler.DoorState.Open, () => { calls++; door.ChangeState(DoorHandler.DoorState.Close, () => calls++); });
        // At speed 1 toward openPosition 1, after 0.5 s the door is halfway at z 0.5, and the open
        // callback has not run yet.
        Engine.Run(0.5f);
        Assert.Equal(0.5f, go.transform.position.z, 2);
        Assert.Equal(0, calls);
        Engine.Run(1f);
        Assert.Equal(1, calls);
        // The open callback ran once by 1.5 s and started the close. The close brings the door
        // back to z 0 for a second call, and a further half second shows that neither callback
        // repeats.
        Engine.Run(1.5f);
        Assert.Equal(0f, go.transform.position.z);
        Assert.Equal(2, calls);
        Engine.Run(0.5f);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void SwitchFlipsItsObjectsOnlyOnce()
    {
        GameObject on = Make("On"), off = Make("Off");
        on.SetActive(true);
        Switch s = Add<Switch>(Make("Switch"));
        s.m_gameObjectsToSwitch = new[] { on, off };
        // Only the first call flips the objects: On is turned off and the inactive Off is turned
        // on. The log holds a single "Switch activated".
        s.ActivateSwitch();
        s.ActivateSwitch();
        Assert.False(on.activeSelf);
        Assert.True(off.activeSelf);
        Assert.Single(Engine.Log, "Switch activated");
    }

    [Fact]
    public void SpinEffectTurnsAtItsSpeed()
    {
        GameObject go = Make("Spin");
        Add<SpinEffect>(go).m_spinSpeed = 90f;
        go.SetActive(true);
        // At 90 degrees per second, one second is a quarter turn, with forward expected to end at
        // Vector3.right.
        Engine.Run(1f);
        Assert.True(Vector3.Distance(Vector3.right, go.transform.forward) < 0.01f);
    }

    [Fact]
    public void DestroyObjectInSecondsRemovesItsObjectAfterTime()
    {
        GameObject go = Make("Shell");
        Add<DestroyObjectInSeconds>(go).time = 1f;
        go.SetActive(true);
        // After exactly its 1 s the object still exists. A short further run removes it, and the
        // engine's null comparison then reports it as null.
        Engine.Run(1f);
        Assert.True(go != null);
        Engine.Run(0.04f);
        Assert.True(go == null);
    }

    [Fact]
    public void OutlineShowsWithinDistanceOfTheMainCamera()
    {
        Material body = new Material(), clear = new Material(), line = new Material();
        GameObject cam = Make("Cam", new Vector3(0f, 0f, 20f), null, "MainCamera");
        Add<Camera>(cam);
        cam.SetActive(true);
        GameObject go = Make("Crate");
        Add<Renderer>(go).material = body;
        ObjectOutline o = Add<ObjectOutline>(go);
        o.transparentMaterial = clear;
        o.outlineMaterial = line;
        go.SetActive(true);
        GameObject bare = Make("Bare");
        Add<Renderer>(bare).material = body;
        Add<ObjectOutline>(bare).transparentMaterial = clear;
        bare.SetActive(true);
        Engine.Frame();
        // At distance 20 the renderer carries the body material plus the transparent one. Moving
        // the camera to 5 swaps in the outline material, and moving it back restores the
        // transparent one.
        Assert.Equal(new[] { body, clear }, go.renderer.materials);
        cam.transform.position = new Vector3(0f, 0f, 5f);
        Engine.Frame();
        Assert.Equal(new[] { body, line }, go.renderer.materials);
        cam.transform.position = new Vector3(0f, 0f, 20f);
        Engine.Frame();
        Assert.Equal(new[] { body, clear }, go.renderer.materials);
        // Bare has no outlineMaterial, so after the frame its ObjectOutline is gone and its
        // renderer keeps only the body material.
        Assert.Null(bare.GetComponent<ObjectOutline>());
        Assert.Equal(new[] { body }, bare.renderer.materials);
    }

    [Fact]
    public void ItemSpawnerKeepsOneItem()
    {
        GameObject go = Make("Spawner", new Vector3(1f, 2f, 3f));
        ItemSpawner spawner = Add<ItemSpawner>(go);
        spawner.itemPrefab = Engine.Prefab("Item");
        go.SetActive(true);
        Engine.Frame();
        GameObject first = spawner.item;
        Assert.Equal(go.transform, first.transform.parent);
        Assert.Equal(go.transform.position, first.transform.position);
        // Spawning again destroys the earlier item, so exactly one child remains under the
        // spawner.
        spawner.SpawnItem();
        Engine.Frame();
        Assert.True(first == null);
        Assert.Equal(1, go.transform.childCount);
        Assert.Equal(go.transform, spawner.item.transform.parent);
        spawner.RemoveItem();
        Engine.Frame();
        Assert.Equal(0, go.transform.childCount);
        // A spawner with no prefab logs the same warning on its first frame and on the explicit
        // SpawnItem call, which gives two entries.
        ItemSpawner empty = Add<ItemSpawner>(Make("Empty"));
        empty.gameObject.SetActive(true);
        Engine.Frame();
        empty.SpawnItem();
        Assert.Equal(2, Engine.Log.FindAll(m => m == "ItemSpawner: No prefab set for Empty!").Count);
    }

    [Fact]
    public void SpawnAreaRegistersWithTheGroupAboveItOnce()
    {
        GameObject g = Make("Group");
        SpawnAreaGroup group = Add<SpawnAreaGroup>(g);
        GameObject area = Make("Area", default(Vector3), Make("Zone", default(Vector3), g.transform).transform);
        Add<SpawnArea>(area);
        area.SetActive(true);
        area.transform.parent.gameObject.SetActive(true);
        g.SetActive(true);
        // The group is two levels above Area. Sending AddToGroup again must not add a duplicate:
        // the list keeps Area once and the group logs that it already has it.
        area.SendMessageUpwards("AddToGroup", area);
        Assert.Equal(new[] { area }, group.spawnAreas);
        Assert.True(Logged("Group - spawnAreas already contains Area"));
    }

    [Fact]
    public void CutsceneShowsItsObjectsForItsLength()
    {
        GameObject shown = Make("Shown"), kept = Make("Kept");
        GameObject a = Make("Intro");
        // Intro has a 2 s clip and no explicit length. Outro sets length 1 and stayEnabledAtEnd,
        // so its object stays shown after it finishes.
        AddClip(a, "Intro", 2f);
        CutsceneHandler intro = Add<CutsceneHandler>(a);
        intro.onlyShowInCutscene = new[] { shown };
        a.SetActive(true);
        GameObject b = Make("Outro");
        AddClip(b, "Other", 5f);
        CutsceneHandler outro = Add<CutsceneHandler>(b);
        outro.onlyShowInCutscene = new[] { kept };
        outro.length = 1f;
        outro.stayEnabledAtEnd = true;
        b.SetActive(true);
        Engine.Frame();
        intro.StartCutscene();
        outro.StartCutscene();
        Assert.True(shown.activeSelf);
        Assert.Equal("Intro", a.animation.playing);
        // At 1.9 s Outro has finished but still shows Kept, while Intro is still running. By 2.1 s
        // Intro has finished and hidden Shown.
        Engine.Run(1.9f);
        Assert.True(shown.activeSelf && kept.activeSelf && outro.IsFinished() && !intro.IsFinished());
        Engine.Run(0.2f);
        Assert.False(shown.activeSelf);
        Assert.True(intro.IsFinished() && kept.activeSelf);
        // Reset clears both the started and finished flags, so the cutscene can start and show its
        // objects again.
        intro.Reset();
        Assert.False(intro.IsStarted() || intro.IsFinished());
        intro.StartCutscene();
        Engine.Run(1f);
        Assert.True(shown.activeSelf);
    }

    [Fact]
    public void CutsceneTriggerFiresForThePlayerOrItsChildUntilReset()
    {
        GameObject player = Make("Player", default(Vector3), null, "Player");
        GameObject gun = Make("Gun", default(Vector3), player.transform);
        GameObject go = Make("Trigger");
        CutsceneTrigger trigger = Add<CutsceneTrigger>(go);
        go.SetActive(true);
        Engine.Frame();
        // A collider on an unrelated untagged object does not trigger. A collider on a child of
        // the Player-tagged object does.
        go.SendMessage("OnTriggerEnter", ColliderOf(Make("Rock")));
        Assert.False(trigger.triggered);
        go.SendMessage("OnTriggerEnter", ColliderOf(gun));
        Assert.True(trigger.triggered);
        trigger.Reset();
        Assert.False(trigger.triggered);
        go.SendMessage("OnTriggerEnter", ColliderOf(player));
        Assert.True(trigger.triggered);
    }

    [Fact]
    public void PlayerDetectorReportsATargetHitToTheBoss()
    {
        GameObject player = Make("Player", default(Vector3), null, "Player");
        vp_DamageHandler health = Add<vp_DamageHandler>(player);
        player.SetActive(true);
        GameObject boss = Make("Boss");
        FinalBossAI ai = Add<FinalBossAI>(boss);
        ai.target = player.transform;
        ai.isAttacking = true;
        GameObject hand = Make("Hand", default(Vector3), boss.transform);
        Add<PlayerDetector>(hand).target = player.transform;
        hand.SetActive(true);
        boss.SetActive(true);
        // A hit from an unrelated object leaves health at 1. A hit from a child of the player
        // while the boss is attacking drops it to 0.9.
        hand.SendMessage("OnTriggerEnter", ColliderOf(Make("Rock")));
        Assert.Equal(1f, health.m_CurrentHealth);
        hand.SendMessage("OnTriggerEnter", ColliderOf(Make("Arm", default(Vector3), player.transform)));
        Assert.Equal(0.9f, health.m_CurrentHealth, 4);
    }

    [Fact]
    public void HumanSoundsPlayOneAtATimeAndDeathStopsTheRest()
    {
        GameObject go = Make("Human");
        HumanSoundController h = Add<HumanSoundController>(go);
        h.hitSounds = new[] { new AudioClip { length = 1f } };
        h.deathSounds = new[] { new AudioClip { length = 2f } };
        h.meleeSounds = new[] { new AudioClip { length = 1f } };
        h.bossPushingSounds = new AudioClip[0];
        go.SetActive(true);
        Engine.Frame();
        // The asserts take the AudioSources created at startup as index 0 for hits, 1 for death
        // and 2 for melee.
        AudioSource[] s = go.GetComponents<AudioSource>();
        h.PlayHitSound();
        Engine.Run(0.5f);
        // A second hit 0.5 s into the 1 s hit clip does not restart it, so the hit source has
        // stopped by 1.1 s.
        h.PlayHitSound();
        h.PlayMeleeSound();
        Assert.True(s[0].isPlaying && s[2].isPlaying);
        Engine.Run(0.6f);
        Assert.False(s[0].isPlaying);
        // Melee started at 0.5 s with a 1 s clip and would still be playing, so death starting its
        // own sound must stop it.
        h.PlayDeathSound();
        Assert.True(s[1].isPlaying);
        Assert.False(s[2].isPlaying);
    }
}
