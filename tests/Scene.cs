using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene. Objects are built inactive, given their inspector fields,
// then activated, so that Awake sees the fields as in a loaded scene.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        FOG.API.isConnected = false;
        FOG.API.scores.Clear();
        UIItemSlot.mDraggedItem = null;
        GameLogicMobile.isPaused = false;
    }

    protected static GameObject Make(string name, Vector3 position = default(Vector3), Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        if (parent != null) go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    protected static Collider ColliderOf(GameObject go)
    {
        return go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
    }

    protected static AnimationClip Clip(string name, float length, WrapMode wrapMode = WrapMode.Loop)
    {
        return new AnimationClip { name = name, length = length, wrapMode = wrapMode };
    }

    protected static AnimationClip AddClip(GameObject go, string name, float length, WrapMode wrapMode = WrapMode.Loop)
    {
        AnimationClip clip = Clip(name, length, wrapMode);
        (go.GetComponent<Animation>() ?? go.AddComponent<Animation>()).AddClip(clip, name);
        return clip;
    }

    // The UFPS player as a prefab, tagged Player; the mobile one is driven by PlayerControllerMobile.
    protected static GameObject PlayerPrefab(bool mobile = false)
    {
        GameObject p = Engine.Prefab("Player");
        p.tag = "Player";
        Add<vp_FPPlayerEventHandler>(p);
        Add<vp_PlayerDamageHandler>(p);
        Add<vp_SimpleInventory>(p);
        if (mobile) Add<PlayerControllerMobile>(p); else Add<vp_FPInput>(p);
        Add<vp_FPController>(p);
        Add<vp_SimpleHUD>(p);
        Add<Collider>(p);
        return p;
    }

    protected static GameObject Spawn(GameObject prefab, Vector3 position = default(Vector3))
    {
        return (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
    }

    // A zombie prefab as the desktop and mobile scenes use it.
    protected static GameObject ZombiePrefab()
    {
        GameObject z = Engine.Prefab("Zombie");
        Add<vp_DamageHandler>(z);
        Add<AIFollow>(z);
        Add<CharacterController>(z);
        SimpleZombieAI ai = Add<SimpleZombieAI>(z);
        ai.idleAnims = new[] { AddClip(z, "idle", 2f) };
        ai.walkAnims = new[] { AddClip(z, "walk", 1f) };
        ai.runAnims = new[] { AddClip(z, "run", 1f) };
        ai.attackAnims = new[] { AddClip(z, "attack", 1f) };
        ai.dieAnims = new[] { AddClip(z, "die", 2f, WrapMode.Once) };
        GameObject mesh = new GameObject("Mesh");
        mesh.transform.parent = z.transform;
        Add<SkinnedMeshRenderer>(mesh);
        return z;
    }

    // InGameGUI reads ten custom styles of its skin.
    protected static GUISkin Skin()
    {
        GUISkin skin = new GUISkin();
        skin.customStyles = new GUIStyle[10];
        for (int i = 0; i < 10; i++) skin.customStyles[i] = new GUIStyle();
        return skin;
    }

    protected static bool Logged(string message) { return Engine.Log.Contains(message); }
}
