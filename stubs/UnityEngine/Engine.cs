// Host API of the Unity engine stand-in (not Unity's): the example and the tests drive the game
// through it. Frame runs one pass of the player loop: Start, FixedUpdate, Update, coroutines, OnGUI,
// pending destroys. Script methods are found by name, any access, the most derived first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static int frameCount;
        static bool cloning;

        // Every Debug message.
        public static List<string> Log = new List<string>();
        // The label and button texts ([TEXT]) that the last OnGUI pass drew, one a line, in order.
        public static string ScreenText = "";
        public static List<int> LevelLoads = new List<int>();
        public static List<string> OpenedURLs = new List<string>();

        public static void Frame(float seconds = 0.02f)
        {
            float dt = seconds * Time.timeScale;
            Time.deltaTime = dt;
            Time.time += dt;
            Time.fixedTime += dt;
            Time.timeSinceLevelLoad += dt;
            Time.realtimeSinceStartup += seconds;
            frameCount++;
            Input.keysDown = Input.keysPressed; Input.keysPressed = new HashSet<KeyCode>();
            Input.buttonsDown = Input.buttonsPressed; Input.buttonsPressed = new HashSet<string>();

            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour b in Behaviours())
                    if (!b.started && Live(b)) { b.started = true; again = true; Call(b, "Start", null, false); }
            }
            // FixedUpdate runs at most once a frame and uses the frame's scaled step, while Unity
            // runs it zero or more times a frame at a fixed step.
            if (dt > 0) Each("FixedUpdate");
            // This pass calls no LateUpdate, unlike Unity's player loop.
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner) { coroutines.Remove(c); continue; }
                // A coroutine on an inactive object is only skipped and resumes once the object is
                // active again, while Unity stops all of an object's coroutines when it is
                // deactivated.
                if (c.startFrame == frameCount || Time.time < c.resumeTime || !c.owner.gameObject.activeInHierarchy) continue;
                Step(c);
            }
            GUI.texts = new List<string>();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Live(b) && Find(b.GetType(), "OnGUI") != null) { GUI.color = Color.white; Call(b, "OnGUI", null, false); }
            ScreenText = string.Join("\n", GUI.texts);

            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
            Input.keysDown.Clear();
            Input.buttonsDown.Clear();
        }

        public static void Run(float seconds, float step = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame(step);
        }

        // A GameObject kept out of the scene (an asset): no Awake/Start/Update, not found by Find.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); destroys.Clear(); coroutines.Clear();
            Time.deltaTime = Time.time = Time.fixedTime = Time.timeSinceLevelLoad = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            Input.keys.Clear(); Input.keysPressed.Clear(); Input.keysDown.Clear();
            Input.buttons.Clear(); Input.buttonsPressed.Clear(); Input.buttonsDown.Clear(); Input.axes.Clear();
            Screen.showCursor = true; Screen.lockCursor = false;
            Application.loadedLevel = 0;
            PlayerPrefs.prefs.Clear();
            GUI.skin = null; GUI.color = Color.white; GUI.click = null; GUI.texts.Clear();
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            Random.seed = 0;
            Log.Clear(); ScreenText = ""; LevelLoads.Clear(); OpenedURLs.Clear();
        }

        public static void Press(KeyCode key) { Input.keys.Add(key); Input.keysPressed.Add(key); }
        public static void Release(KeyCode key) { Input.keys.Remove(key); }
        public static void PressButton(string name) { Input.buttons.Add(name); Input.buttonsPressed.Add(name); }
        public static void ReleaseButton(string name) { Input.buttons.Remove(name); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        // The next GUILayout.Button or GUI.Button drawn with this text returns true, once.
        public static void Click(string text) { GUI.click = text; }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (go.inScene && go.activeInHierarchy) yield return go;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static bool Live(MonoBehaviour b) { return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, method, null, false);
        }

        static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            methods[key] = found;
            return found;
        }

        // Calls a script method by name; exceptions are logged, as Unity does, and the loop goes on.
        internal static object Call(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1)
                args[0] = hasArg && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)) ? arg
                    : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator && c is MonoBehaviour && name == "Start")
                    return StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Send(IList<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (Find(c.GetType(), name) != null && !c.destroyed) { received = true; Call(c, name, value, true); }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, startFrame = frameCount };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // Only a WaitForSeconds delays the coroutine past the next frame. Any other yielded
            // value, such as a Coroutine or WaitForEndOfFrame, resumes it on the next frame, while
            // Unity waits for a yielded coroutine to finish.
            c.resumeTime = wait != null ? Time.time + wait.seconds : float.NegativeInfinity;
        }

        // Awake once, when the component is on an active object in the scene.
        internal static void Awake(Component c)
        {
            if (cloning || c.awoken || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake", null, false);
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
                foreach (Component c in t.gameObject.components.ToArray()) Awake(c);
        }

        static void DestroyNow(Object o)
        {
            GameObject go = o as GameObject;
            Component comp = o as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (comp != null)
            {
                // Destroying a Transform is ignored silently, while Unity refuses it and logs an
                // error.
                if (comp is Transform) return;
                comp.gameObject.components.Remove(comp);
            }
            o.destroyed = true;
        }

        // Instantiate: clones the GameObject with its children and components, copying field values
        // and re-pointing references into the original's hierarchy at the clone's counterparts.
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            cloning = true;
            try
            {
                clone = CloneTree(src, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            finally { cloning = false; }
            clone.name = src.name + "(Clone)";
            clone.transform.position = position ?? src.transform.position;
            clone.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
            AwakeTree(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        // Engine components copy all their fields; scripts copy what Unity serializes: public fields of
        // plain values, objects, arrays and lists. Other fields keep what the clone's constructor set.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private script fields are skipped even when marked SerializeField, which
                    // Unity serializes and copies on Instantiate.
                    if (!engine && (!f.IsPublic || f.IsInitOnly)) continue;
                    object value;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, engine, out value)) f.SetValue(dst, value);
                }
            }
            dst.OnCloned(src);
        }

        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, bool engine, out object result)
        {
            result = v;
            if (v == null || type.IsPrimitive || type.IsEnum || type.IsValueType || v is string) return true;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                Type e = type.GetElementType();
                for (int i = 0; i < a.Length; i++)
                {
                    object item;
                    if (CopyValue(a.GetValue(i), e, map, engine, out item)) a.SetValue(item, i);
                }
                result = a;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                Type e = type.GetGenericArguments()[0];
                foreach (object x in (IList)v)
                {
                    object item;
                    list.Add(CopyValue(x, e, map, engine, out item) ? item : x);
                }
                result = list;
                return true;
            }
            // A script field holding an instance of some other class keeps what the clone's
            // constructor set, while Unity copies the contents of a Serializable class.
            return engine;
        }
    }
}
