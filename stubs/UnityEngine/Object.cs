/*
 * Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
 * MonoBehaviour and ScriptableObject, with Unity's lifetime rules (a destroyed object equals
 * null), messages sent by reflection and Instantiate copying a hierarchy's serialized fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name, while Unity's Object.ToString adds the type in parentheses, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Copier.Copy(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Copier.Copy(original, parent); }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj) return;
            if (t > 0f) Host.After(t, () => Destroy(obj));
            else Host.destroyQueue.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.sceneName = Host.DontDestroyScene;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Only components on live, active game objects are searched, so asking for GameObject
        /// gives an empty array in this stub, while Unity's FindObjectsOfType also returns the
        /// active GameObjects themselves.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.live.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool awoken, started, enableSent;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (owner != null) Host.Refresh(this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledSelf && owner != null && owner.activeInHierarchy; } }

        internal virtual void HostEnable() { }
        internal virtual void HostDisable() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Host.Write("[error] Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            Host.Step(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.routines.Contains(routine)).ToList()) StopCoroutine(c);
        }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) StopCoroutine(c); }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal bool done;
        internal int stepFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; routines.Push(routine); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string sceneName;
        internal bool asset;
        bool activeSelfValue = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = components.Contains(typeof(RectTransform));
            Attach(rect ? new RectTransform() : new Transform());
            Host.Created(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
                AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public SceneManagement.Scene scene
        {
            get { return new SceneManagement.Scene(transform.root.gameObject.sceneName); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Host.RefreshTree(this);
        }

        internal void SetActiveSilently(bool value) { activeSelfValue = value; }

        internal void Attach(Component c) { c.owner = this; components.Add(c); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Refresh(c);
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Host.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= Host.Call(b, methodName, value, value != null);
            if (!received) Host.Write("[error] SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // A leading slash leaves an empty first part that some parent would have to be named,
            // so "/Hand" finds no root object here, while Unity reads the leading slash as asking
            // for an object with no parent.
            var parts = name.Split('/');
            foreach (var g in Host.live.ToList())
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                var t = g.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match) return g;
            }
            return null;
        }
    }

    /// <summary>Copies a hierarchy as Object.Instantiate does: serialized fields, references inside the copy remapped.</summary>
    static class Copier
    {
        internal static T Copy<T>(T original, Transform parent) where T : Object
        {
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType());
                var soMap = new Dictionary<object, object> { [so] = copy };
                CopyFields(so, copy, soMap);
                copy.name = so.name + "(Clone)";
                return (T)(object)copy;
            }
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            Host.deferDepth++;
            try
            {
                Clone(source.transform, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            }
            finally { Host.deferDepth--; }
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            Host.EndDefer();
            return (T)map[original];
        }

        static void Clone(Transform src, Transform parent, Dictionary<object, object> map)
        {
            var s = src.gameObject;
            var g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.SetActiveSilently(s.activeSelf);
            map[s] = g;
            map[src] = g.transform;
            foreach (var c in s.components.Skip(1).Where(c => !c.destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabledSelf = b.enabledSelf;
                map[c] = nc;
            }
            if (parent != null) g.transform.SetParentRaw(parent);
            g.transform.localPosition = src.localPosition;
            g.transform.localRotation = src.localRotation;
            g.transform.localScale = src.localScale;
            foreach (Transform child in src) Clone(child, g.transform, map);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
                if (Serialized(f) && !f.IsInitOnly) f.SetValue(dst, Value(f.GetValue(src), map, f.DeclaringType.Assembly == typeof(Object).Assembly));
        }

        static object Value(object v, Dictionary<object, object> map, bool standIn)
        {
            // A null field keeps null in the copy, while Unity's serializer gives a null field of
            // a [Serializable] class a new default instance in the clone.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate d)
            {
                return Delegate.Combine(d.GetInvocationList().Select(x =>
                    x.Target is Object t && map.TryGetValue(t, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
            }
            var type = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), map, standIn), i);
                return na;
            }
            if (v is IList list && type.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var x in list) nl.Add(Value(x, map, standIn));
                return nl;
            }
            if (v is IDictionary dict)
            {
                // Dictionaries are copied into the clone here, while Unity does not serialize
                // Dictionary fields, so its clone keeps whatever value the constructor or field
                // initializer gave.
                var nd = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) nd[e.Key] = Value(e.Value, map, standIn);
                return nd;
            }
            if (type.IsValueType || type.IsSerializable || type.Assembly == typeof(Object).Assembly)
            {
                if (map.TryGetValue(v, out var done)) return done;
                var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                // The map makes two fields that share one plain object share its copy too, while
                // Unity, without [SerializeReference], serializes such objects by value, so each
                // field gets its own object in the clone.
                if (!type.IsValueType) map[v] = n;
                foreach (var f in AllFields(type))
                    if (!f.IsNotSerialized)
                        f.SetValue(n, Value(f.GetValue(v), map, standIn));
                return n;
            }
            // A user field whose type is not serializable is set to null in the copy, while Unity
            // skips such a field, so its clone keeps the field initializer's value.
            return standIn ? v : null;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }
}
