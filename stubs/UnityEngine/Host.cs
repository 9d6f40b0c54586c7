/*
 * Stand-in for the Unity player itself (not Unity API): the player loop, scenes, prefabs, time,
 * input and the host log. Tests and the example drive the game through this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static List<GameObject> live = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static int deferDepth;
        static List<GameObject> deferred = new List<GameObject>();
        static readonly List<(float at, long seq, Action action)> after = new List<(float, long, Action)>();
        static long seq;
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<(string name, bool additive)> pendingLoads = new List<(string, bool)>();
        internal static readonly List<string> loaded = new List<string>();
        static string buildingScene;
        static readonly List<Action> resets = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static string ActiveScene;
        internal static int frame;
        internal static bool mouseDown, mouseUp;
        internal static Vector3 mousePosition;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static Action<string> LogSink;
        public static float Now { get; internal set; }
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Write(string line)
        {
            Log.Add(line);
            LogSink?.Invoke(line);
        }

        public static void OnReset(Action action) { resets.Add(action); }

        public static void After(float seconds, Action action)
        {
            after.Add((Now + Math.Max(0f, seconds), seq++, action));
        }

        // ---- scenes and prefabs ----
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds a prefab (an asset: in no scene, never ticked) and registers it under its path.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build = null)
        {
            deferDepth++;
            var root = new GameObject(path.Split('/').Last());
            MakeAsset(root);
            try { build?.Invoke(root); }
            finally { deferDepth--; }
            prefabs[path] = root;
            return root;
        }

        public static GameObject FindPrefab(string path) { return prefabs.TryGetValue(path, out var p) ? p : null; }

        internal static void MakeAsset(GameObject g)
        {
            foreach (var t in Tree(g)) { t.asset = true; live.Remove(t); deferred.Remove(t); }
        }

        internal static void RequestLoad(string name, bool additive) { pendingLoads.Add((name, additive)); }

        static void LoadNow(string name, bool additive)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Write("[error] Scene '" + name + "' couldn't be loaded");
                return;
            }
            if (!additive)
            {
                foreach (var g in live.Where(g => g.transform.parent == null && g.sceneName != DontDestroyScene).ToList()) DestroyNow(g);
                loaded.Clear();
                ActiveScene = name;
            }
            loaded.Add(name);
            Write("[scene] load " + name + (additive ? " additive" : ""));
            buildingScene = name;
            deferDepth++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { deferDepth--; buildingScene = null; }
            EndDefer();
        }

        internal static bool Unload(string name)
        {
            if (!loaded.Remove(name)) return false;
            foreach (var g in live.Where(g => g.transform.parent == null && g.sceneName == name).ToList()) DestroyNow(g);
            Write("[scene] unload " + name);
            return true;
        }

        // ---- object lifetime ----
        internal static void Created(GameObject g)
        {
            g.sceneName = buildingScene ?? ActiveScene;
            live.Add(g);
            if (deferDepth > 0) deferred.Add(g);
        }

        /// <summary>Once no build or copy is under way, wakes what they created: Awake, OnEnable.</summary>
        internal static void EndDefer()
        {
            if (deferDepth > 0) return;
            var list = deferred;
            deferred = new List<GameObject>();
            foreach (var g in list)
                if (!g.destroyed && !g.asset)
                    foreach (var c in g.components.ToList()) Refresh(c);
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var child in g.transform.children.ToList())
                foreach (var x in Tree(child.gameObject)) yield return x;
        }

        internal static void RefreshTree(GameObject g)
        {
            foreach (var x in Tree(g).ToList())
                foreach (var c in x.components.ToList()) Refresh(c);
        }

        internal static void Refresh(Component c)
        {
            var b = c as Behaviour;
            if (b == null || deferDepth > 0 || c.destroyed || c.owner.asset || !live.Contains(c.owner)) return;
            var mono = b as MonoBehaviour;
            if (c.owner.activeInHierarchy)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    if (mono != null) Call(mono, "Awake", null, false);
                }
                if (b.enabled && !b.enableSent && !b.destroyed && c.owner.activeInHierarchy)
                {
                    b.enableSent = true;
                    if (mono != null) Call(mono, "OnEnable", null, false);
                    Guard(b.HostEnable);
                }
            }
            if ((!b.enabled || !c.owner.activeInHierarchy) && b.enableSent)
            {
                b.enableSent = false;
                if (mono != null) Call(mono, "OnDisable", null, false);
                Guard(b.HostDisable);
            }
            if (mono != null && !c.owner.activeInHierarchy) mono.StopAllCoroutines();
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                var tree = Tree(g).ToList();
                foreach (var x in tree)
                    foreach (var c in x.components.ToList()) DestroyComponent(c);
                foreach (var x in tree) { x.destroyed = true; live.Remove(x); }
                g.transform.SetParentRaw(null);
            }
            else if (obj is Component c) { DestroyComponent(c); c.owner.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && !b.destroyed)
            {
                if (b.enableSent)
                {
                    b.enableSent = false;
                    if (b is MonoBehaviour m) Call(m, "OnDisable", null, false);
                    Guard(b.HostDisable);
                }
                if (b is MonoBehaviour mono)
                {
                    mono.StopAllCoroutines();
                    if (b.awoken) Call(mono, "OnDestroy", null, false);
                }
            }
            c.destroyed = true;
        }

        // ---- messages ----
        static MethodInfo Method(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name + withArg), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return methods[(type, name + withArg)] = m;
        }

        /// <summary>Calls a message on a script as Unity does; returns whether it has one.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg, bool withArg)
        {
            var m = Method(b.GetType(), name, withArg);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message that returns an IEnumerator is started as a coroutine here, Awake
                // and Update included. Unity does not run Awake or Update as coroutines.
                if (result is IEnumerator routine && b) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Write("[exception] " + e.GetType().Name + ": " + e.Message);
        }

        // ---- coroutines ----
        internal static void Step(Coroutine c)
        {
            if (!running.Contains(c)) running.Add(c);
            c.stepFrame = frame;
            while (true)
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
                var top = c.routines.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(c); return; }
                if (!moved)
                {
                    c.routines.Pop();
                    if (c.routines.Count == 0) { Finish(c); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { c.routines.Push(nested); continue; }
                c.waiting = current;
                if (current is WaitForSeconds w) c.resumeAt = Now + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            c.owner?.coroutines.Remove(c);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in running.ToList())
            {
                if (c.done || c.stepFrame == frame && !endOfFrame) continue;
                var w = c.waiting;
                if (w is WaitForEndOfFrame != endOfFrame) continue;
                if (w is WaitForSeconds && Now < c.resumeAt) continue;
                if (w is Coroutine co && !co.done) continue;
                Step(c);
            }
        }

        // ---- the player loop ----
        static IEnumerable<MonoBehaviour> Scripts()
        {
            return live.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.frameTime * Time.timeScale;
            Now += Time.deltaTime;
            // Physics is checked once per frame here, and no FixedUpdate message is ever sent.
            // Unity steps physics and FixedUpdate on a fixed timestep, which can run zero, one or
            // several times in a rendered frame.
            Physics();
            foreach (var b in Scripts())
                if (b.enableSent && !b.started && !b.destroyed) { b.started = true; Call(b, "Start", null, false); }
            foreach (var b in Scripts())
                if (b.enableSent && b.started && !b.destroyed) Call(b, "Update", null, false);
            Resume(false);
            var due = after.Where(a => a.at <= Now && a.seq < seq).OrderBy(a => a.at).ThenBy(a => a.seq).ToList();
            foreach (var a in due) { after.Remove(a); Guard(a.action); }
            foreach (var b in Scripts())
                if (b.enableSent && b.started && !b.destroyed) Call(b, "LateUpdate", null, false);
            Resume(true);
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            var loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach (var l in loads) LoadNow(l.name, l.additive);
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = Mathf.RoundToInt(seconds / Time.frameTime); i < n; i++) Frame();
        }

        static void Physics()
        {
            // Only BoxColliders take part here. Any two that overlap on different objects count as
            // touching, with no trigger flag or Rigidbody needed. Unity sends trigger messages
            // only when at least one collider is a trigger and one of the pair has a Rigidbody.
            var colliders = live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>())
                .Where(c => c.enabled && !c.destroyed).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            var old = touching;
            touching = now;
            foreach (var p in now.Where(p => !old.Contains(p))) Trigger(p, "OnTriggerEnter");
            foreach (var p in old.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && p.Item1.enabled && p.Item2.enabled)) Trigger(p, "OnTriggerExit");
        }

        static void Trigger((Collider a, Collider b) p, string message)
        {
            foreach (var m in p.a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (m) Call(m, message, p.b, true);
            foreach (var m in p.b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (m) Call(m, message, p.a, true);
        }

        // ---- host controls ----
        /// <summary>Starts the player: loads the first scene, calls the [RuntimeInitializeOnLoadMethod] methods, runs a frame.</summary>
        public static void Boot(string firstScene)
        {
            LoadNow(firstScene, false);
            var types = GameAssembly().GetTypes();
            // Every method with the attribute runs here after the first scene's Awake and
            // OnEnable, since the attribute's load type is never read. Unity runs methods marked
            // BeforeSceneLoad before the first scene loads.
            foreach (var m in types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                         .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)))
            {
                try { m.Invoke(null, null); }
                catch (TargetInvocationException e) { Report(e.InnerException); }
            }
            Frame();
        }

        static Assembly GameAssembly()
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp")
                   ?? Assembly.Load("Assembly-CSharp");
        }

        /// <summary>Back to a fresh start, as a new run of the program: objects, scenes, time, input, logs and static state go; registered scenes and prefabs stay.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            foreach (var g in live) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            live.Clear(); deferred.Clear(); destroyQueue.Clear(); after.Clear(); running.Clear();
            pendingLoads.Clear(); loaded.Clear(); touching.Clear(); keys.Clear(); keysDown.Clear(); Log.Clear(); Exceptions.Clear();
            deferDepth = 0; frame = 0; Now = 0; Time.timeScale = 1f; Time.deltaTime = 0f; ActiveScene = null;
            mouseDown = mouseUp = false;
            Application.persistentDataPath = persistentDataPath ?? Application.DefaultDataPath();
            foreach (var r in resets.ToList()) r();
            foreach (var t in GameAssembly().GetTypes().Where(t => !t.ContainsGenericParameters)
                         .SelectMany(t => Bases(t)).Distinct().ToList())
            {
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer == null) continue;
                // a type initializer runs once per process; its body is called again directly, as a domain reload would
                var rerun = new System.Reflection.Emit.DynamicMethod("Reinitialize", null, Type.EmptyTypes, typeof(Host).Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }

        static IEnumerable<Type> Bases(Type t)
        {
            for (; t != null && t.Assembly == GameAssembly(); t = t.BaseType) yield return t;
        }

        /// <summary>A tap: a frame with the button going down, then a frame with it going up.</summary>
        public static void Tap() { Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); }
        public static void Tap(Vector2 position)
        {
            mousePosition = new Vector3(position.x, position.y, 0f);
            mouseDown = true;
            Frame();
            mouseDown = false;
            mouseUp = true;
            Frame();
            mouseUp = false;
        }

        /// <summary>A key held for some frames (down in the first).</summary>
        public static void Key(KeyCode key, int frames = 1)
        {
            keys.Add(key);
            keysDown.Add(key);
            for (var i = 0; i < frames; i++) { Frame(); keysDown.Remove(key); }
            keys.Remove(key);
            Frame();
        }

        /// <summary>Sends OnApplicationPause to every script, then runs a frame.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Scripts()) Call(b, "OnApplicationPause", paused, true);
            Frame();
        }
    }
}
