/*
 * Wraps ES2 so every value lives in the one SaveData file, addressed by a tag query suffix. Load
 * with a default checks Exists first and returns the default when the tag is absent. Save and
 * Remove then call PlayerPrefs.Save.
 */
using UnityEngine;

public static class DataManager
{
    static string fileName = "SaveData";

    public static void Save(string tag, object value)
    {
        ES2.Save(value, fileName + "?tag=" + tag);

        PlayerPrefs.Save();
    }

    public static T Load<T>(string tag, T defaultValue)
    {
        if (Exists(tag))
        {
            return Load<T>(tag);
        }
        else
        {
            return defaultValue;
        }
    }

    public static T Load<T>(string tag)
    {
        return ES2.Load<T>(fileName + "?tag=" + tag);
    }

    public static bool Exists(string tag)
    {
        return ES2.Exists(fileName + "?tag=" + tag);
    }

    public static void Remove(string tag)
    {
        ES2.Delete(fileName + "?tag=" + tag);
        PlayerPrefs.Save();
    }
}
