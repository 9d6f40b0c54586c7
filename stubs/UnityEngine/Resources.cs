// Stand-in for Unity's Resources, AssetBundle and ISerializationCallbackReceiver: ScriptableObjects from JSON files, prefabs from the host, blank placeholders for art and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        static Resources() { Host.OnReset(cache.Clear); }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        internal static Object Load(string path, Type type)
        {
            // Prefabs are asked of the host rather than read from a Resources folder as in Unity.
            if (type == typeof(GameObject)) return Host.FindPrefab(path);
            if (cache.TryGetValue((type, path), out var o)) return o;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var file = Path.Combine(Host.ResourcesRoot, path + ".json");
                if (!File.Exists(file)) return null;
                using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                    o = (Object)Fill(ScriptableObject.CreateInstance(type), doc.RootElement);
            }
            else if (type == typeof(Sprite))
                o = Sprite.Create(new Texture2D(1024, 1024) { name = name }, new Rect(0, 0, 1024, 1024), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture2D))
                o = new Texture2D(1024, 1024);
            else if (type == typeof(AudioClip))
                o = (Object)Activator.CreateInstance(type, true);
            else
                return null;
            o.name = name;
            return cache[(type, path)] = o;
        }

        static object Fill(object o, JsonElement e)
        {
            foreach (var p in e.EnumerateObject())
            {
                for (var t = o.GetType(); t != null; t = t.BaseType)
                {
                    var f = t.GetField(p.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (f == null) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(o, Read(p.Value, f.FieldType));
                    break;
                }
            }
            (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return o;
        }

        static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
            if (t.IsArray)
            {
                var a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                var i = 0;
                foreach (var x in e.EnumerateArray()) a.SetValue(Read(x, t.GetElementType()), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray()) l.Add(Read(x, t.GetGenericArguments()[0]));
                return l;
            }
            if (e.ValueKind == JsonValueKind.String) return Load(e.GetString(), t);
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return Fill(ScriptableObject.CreateInstance(t), e);
            var c = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
            return Fill(c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t), e);
        }
    }

    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            // Opens no file: LoadAsset only looks under this path through Resources.
            return new AssetBundle { name = path };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Resources.Load<T>(this.name + "/" + name);
        }
    }
}
