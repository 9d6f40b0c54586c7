/*
 * Values kept in memory across scene loads (not saved), by tag.
 */
using System.Collections.Generic;

public static class LocalCacheManager
{
    static readonly Dictionary<string, object> cache = new Dictionary<string, object>();

    public static void Save(string tag, object value)
    {
        // Overwrites any value already saved under the tag.
        cache[tag] = value;
    }

    public static T Load<T>(string tag)
    {
        // Throws when the tag is missing or when the stored object is not a T; for example, a
        // boxed int cannot be read as float.
        return (T)cache[tag];
    }

    public static T Load<T>(string tag, T defaultValue)
    {
        return Exists(tag) ? Load<T>(tag) : defaultValue;
    }

    public static bool Exists(string tag)
    {
        return cache.ContainsKey(tag);
    }

    public static void Remove(string tag)
    {
        cache.Remove(tag);
    }
}
