/*
 * The host's part: boots the engine stand-in with the game's scenes and prefabs, loads Title,
 * then reads input lines from stdin and prints what the host shows.
 *   tap | key Escape | click <button> | slide <slider> <value> | wait <seconds> | pause
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.LogSink = Console.WriteLine;
        Scenes.Register();
        Host.Boot("Title");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (!Run(words)) Console.WriteLine("? " + line);
        }
    }

    static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "tap": Host.Tap(); return true;
            case "key": Host.Key(Enum.Parse<KeyCode>(words[1])); return true;
            case "click": return Host.Click(words[1]);
            case "slide": return Host.Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
            case "wait": Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return true;
            case "pause": Host.Pause(true); Host.Pause(false); return true;
        }
        return false;
    }
}
