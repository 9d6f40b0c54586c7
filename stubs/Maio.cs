// Stand-in for the maio movie reward ad plug-in: always ready; a shown movie "plays" for one real second,
// then reports finish and close through the listener flags (its finish/close events do not arrive),
// or its failure while the host's failing is set.
using System;
using UnityEngine;

public static class Maio
{
    public static event Action OnInitialized;
    public static event Action<string, bool> OnChangedCanShow;
    public static event Action<string> OnStartAd;
    public static event Action<string, int, bool, string> OnFinishedAd;
    public static event Action<string> OnClickedAd;
    public static event Action<string> OnClosedAd;
    public static event Action<string, string> OnFailed;

    /// <summary>Host control: shown movies fail to play.</summary>
    public static bool failing;

    static string zone;
    static MaioBridgeListener listener;

    static Maio()
    {
        Host.OnReset(() =>
        {
            zone = null;
            listener = null;
            failing = false;
            OnInitialized = null; OnChangedCanShow = null; OnStartAd = null; OnFinishedAd = null;
            OnClickedAd = null; OnClosedAd = null; OnFailed = null;
        });
    }

    public static void SetAdTestMode(bool testMode) { }

    public static void Start(string mediaId, MaioBridgeListener bridge)
    {
        zone = mediaId;
        listener = bridge;
        Host.After(0, () =>
        {
            OnInitialized?.Invoke();
            OnChangedCanShow?.Invoke(mediaId, true);
        });
    }

    public static bool CanShow() { return zone != null; }

    public static void Show()
    {
        if (zone == null) return;
        var bridge = listener;
        Host.Write("[ad] movie " + zone);
        OnStartAd?.Invoke(zone);
        // The game stops time while the movie plays, so wait 60 frames (one second) instead of game time.
        AfterFrames(60, () =>
        {
            if (failing) { bridge.FailedFlag = true; return; }
            bridge.FinishFlag = true;
            bridge.CloseFlag = true;
        });
    }

    static void AfterFrames(int frames, Action action)
    {
        Host.After(0, () => { if (frames > 1) AfterFrames(frames - 1, action); else action(); });
    }
}

public class MaioBridgeListener
{
    public bool FinishFlag;
    public bool CloseFlag;
    public bool FailedFlag;
}
