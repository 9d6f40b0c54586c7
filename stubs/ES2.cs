// Stand-in for the ES2 save plug-in: "File?tag=Key" stores Key in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static readonly Dictionary<string, Dictionary<string, JsonElement>> files = new Dictionary<string, Dictionary<string, JsonElement>>();

    static ES2() { Host.OnReset(files.Clear); }

    static Dictionary<string, JsonElement> Open(string identifier, out string path, out string tag)
    {
        var parts = identifier.Split("?tag=");
        path = Path.Combine(Application.persistentDataPath, parts[0]);
        tag = parts.Length > 1 ? parts[1] : "";
        if (!files.TryGetValue(path, out var data))
        {
            data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
            files[path] = data;
        }
        return data;
    }

    public static void Save(object value, string identifier)
    {
        var data = Open(identifier, out var path, out var tag);
        data[tag] = JsonSerializer.SerializeToElement(value, value.GetType());
        File.WriteAllText(path, JsonSerializer.Serialize(data));
    }

    public static T Load<T>(string identifier)
    {
        return Open(identifier, out _, out var tag)[tag].Deserialize<T>();
    }

    public static bool Exists(string identifier)
    {
        return Open(identifier, out _, out var tag).ContainsKey(tag);
    }

    public static void Delete(string identifier)
    {
        var data = Open(identifier, out var path, out var tag);
        if (data.Remove(tag)) File.WriteAllText(path, JsonSerializer.Serialize(data));
    }
}
