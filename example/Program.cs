// Plays Unity's part for the desktop game's story scene: builds the scene in code (blank placeholders
// for the art) and runs the player loop: clicks START GAME and STORY, shoots a zombie now and then
// and prints the screen whenever it changes, until the second wave is over.
using UnityEngine;

public static class Program
{
    static string screen = "";

    // Roots are built inactive and activated once their fields are set, as in a loaded scene.
    static GameObject Make(string name, Vector3 position = default(Vector3), Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        go.tag = tag;
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    // A blank placeholder clip, added to the object's Animation.
    static AnimationClip[] Clip(GameObject go, string name, float length, WrapMode wrapMode)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        clip.wrapMode = wrapMode;
        go.GetComponent<Animation>().AddClip(clip, name);
        return new AnimationClip[] { clip };
    }

    static void Frame()
    {
        Engine.Frame();
        if (Engine.ScreenText == screen) return;
        screen = Engine.ScreenText;
        System.Console.WriteLine("---- " + Time.time.ToString("f2") + " s\n" + screen);
    }

    static int Main()
    {
        GameObject menuCamera = Make("Main Menu Camera", new Vector3(0, 3, -5), null, "MainCamera");
        menuCamera.AddComponent<Camera>();

        // Prefabs
        GameObject player = Engine.Prefab("Player");
        player.tag = "Player";
        player.AddComponent<vp_FPPlayerEventHandler>();
        player.AddComponent<vp_PlayerDamageHandler>();
        player.AddComponent<vp_SimpleInventory>();
        player.AddComponent<vp_FPInput>();
        player.AddComponent<vp_FPController>();
        player.AddComponent<vp_SimpleHUD>();
        player.AddComponent<Collider>();

        GameObject zombie = Engine.Prefab("Zombie");
        zombie.AddComponent<vp_DamageHandler>();
        zombie.AddComponent<AIFollow>();
        zombie.AddComponent<CharacterController>();
        zombie.AddComponent<Animation>();
        SimpleZombieAI ai = zombie.AddComponent<SimpleZombieAI>();
        ai.idleAnims = Clip(zombie, "idle", 2f, WrapMode.Loop);
        ai.walkAnims = Clip(zombie, "walk", 1f, WrapMode.Loop);
        ai.runAnims = Clip(zombie, "run", 1f, WrapMode.Loop);
        ai.attackAnims = Clip(zombie, "attack", 1f, WrapMode.Loop);
        ai.dieAnims = Clip(zombie, "die", 2f, WrapMode.Once);
        Make("ZombieMesh", Vector3.zero, zombie.transform).AddComponent<SkinnedMeshRenderer>();

        GameObject shotgun = Engine.Prefab("ShotgunPickup");
        vp_WeaponPickup pickup = shotgun.AddComponent<vp_WeaponPickup>();
        pickup.InventoryName = "Shotgun";
        pickup.AmmoIncluded = 8;
        shotgun.AddComponent<Collider>();

        // Scene
        GameObject startPos = Make("PlayerStartPos");

        // 15 units ahead: within the waves' spawn distances (5 to 25) and the zombies' spawnRange
        // (20), so they wake and come, and are shot long before they reach the player.
        GameObject group = Make("SpawnAreaGroup", new Vector3(0, 0, 15));
        SpawnAreaGroup areas = group.AddComponent<SpawnAreaGroup>();
        for (int i = 0; i < 4; i++)
        {
            GameObject area = Make("SpawnArea" + i, new Vector3(i * 4 - 6, 0, 15), group.transform);
            area.AddComponent<Renderer>();
            area.AddComponent<SpawnArea>();
        }

        GameObject zombies = Make("Zombies");

        GameObject spawner = Make("ItemSpawner", new Vector3(8, 0, 4), null, "ItemSpawner");
        spawner.AddComponent<ItemSpawner>().itemPrefab = shotgun;

        GameObject logic = Make("GameLogic");
        Gamelogic gamelogic = logic.AddComponent<Gamelogic>();
        InGameGUI gui = logic.AddComponent<InGameGUI>();
        gamelogic.playerPrefab = player;
        gamelogic.playerStartPos = startPos.transform;
        gamelogic.waves = new Wave[2];
        for (int w = 0; w < 2; w++)
        {
            Wave wave = Make("Wave" + (w + 1), Vector3.zero, logic.transform).AddComponent<Wave>();
            wave.enemyPrefabs = new GameObject[3 + w];
            for (int i = 0; i < wave.enemyPrefabs.Length; i++) wave.enemyPrefabs[i] = zombie;
            wave.spawnAreaGroups = new SpawnAreaGroup[] { areas };
            wave.zombieHolder = zombies.transform;
            gamelogic.waves[w] = wave;
        }
        gui.gamelogic = gamelogic;
        gui.mainMenuCamera = menuCamera;
        gui.skin = new GUISkin();
        gui.skin.customStyles = new GUIStyle[10];
        for (int i = 0; i < 10; i++) gui.skin.customStyles[i] = new GUIStyle();
        gui.menuBackground = new Texture2D(64, 64);
        gui.separator = new Texture2D(64, 4);
        gui.instructions = new Texture2D(800, 400);

        foreach (GameObject go in new GameObject[] { menuCamera, startPos, group, zombies, spawner, logic })
            go.SetActive(true);

        // The player loop
        Frame();
        Engine.Click("START GAME");
        Frame();
        Frame();
        Engine.Click("STORY");
        float nextShot = 0f;
        while (Time.time < 120f)
        {
            Frame();
            if (gamelogic.currentWaveID == 1 && !gamelogic.currentWave.IsActive()) return 0;
            if (Time.time < nextShot) continue;
            // A shot at a live zombie.
            foreach (SimpleZombieAI z in Object.FindObjectsOfType<SimpleZombieAI>())
            {
                if (z.GetComponent<vp_DamageHandler>().m_CurrentHealth <= 0) continue;
                z.SendMessage("Damage", 1f);
                nextShot = Time.time + 0.5f;
                break;
            }
        }
        System.Console.WriteLine("Time out: the second wave is not over.");
        return 1;
    }
}
