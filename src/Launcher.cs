/*
 * Starts the game: one object kept across scenes holds the managers, then analytics start and
 * the BGM plays.
 */
using UnityEngine;

public static class Launcher
{
    [RuntimeInitializeOnLoadMethod]
    static void Launch()
    {
        var managers = new GameObject("Managers");
        Object.DontDestroyOnLoad(managers);
        managers.AddComponent<SoundManager>();
        managers.AddComponent<AdManager>();
        managers.AddComponent<AssetBundleManager>();
        managers.AddComponent<PlayTimeRecorder>();
        var bgmManager = managers.AddComponent<BGMManager>();

        AnalyticsManager.Initialize();
        bgmManager.playBGM();
    }
}
