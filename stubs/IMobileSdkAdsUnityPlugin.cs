// Stand-in for the i-mobile ads plug-in: spots are ready at once and again after each show, ads show nothing but a log line,
// native ads come back as requestAdCount objects with a blank image.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType { Banner, Rectangle }
    public enum AdAlignPosition { CENTER }
    public enum AdValignPosition { BOTTOM }

    class NativeView
    {
        public IMobileNativeAdParams adParams;
        public Action<IMobileNativeAdObject[]> callback;
    }

    static string observer;
    static int lastViewId;
    static readonly Dictionary<int, string> views = new Dictionary<int, string>();
    static readonly Dictionary<int, NativeView> nativeViews = new Dictionary<int, NativeView>();
    static readonly Dictionary<string, int> nativeSpots = new Dictionary<string, int>();
    static readonly HashSet<string> started = new HashSet<string>();

    static IMobileSdkAdsUnityPlugin()
    {
        Host.OnReset(() =>
        {
            observer = null;
            lastViewId = 0;
            views.Clear();
            nativeViews.Clear();
            nativeSpots.Clear();
            started.Clear();
        });
    }

    public static void addObserver(string gameObjectName) { observer = gameObjectName; }

    public static void registerFullScreen(string publisherId, string mediaId, string spotId) { }

    public static void registerInline(string publisherId, string mediaId, string spotId) { }

    public static void start(string spotId)
    {
        started.Add(spotId);
        Ready(spotId);
        if (nativeSpots.ContainsKey(spotId)) Deliver(spotId);
    }

    // Tells the observer on the next frame that the spot has an ad loaded.
    static void Ready(string spotId)
    {
        Host.After(0, () =>
        {
            var target = observer == null ? null : GameObject.Find(observer);
            if (target) target.SendMessage("imobileSdkAdsSpotDidReady", spotId);
        });
    }

    public static void stop(string spotId) { started.Remove(spotId); }

    public static void show(string spotId)
    {
        Host.Write("[ad] show interstitial");
        Ready(spotId);
    }

    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool background)
    {
        return Show(type);
    }

    public static int show(string spotId, AdType type, int left, int top)
    {
        return Show(type);
    }

    static int Show(AdType type)
    {
        views[++lastViewId] = type == AdType.Banner ? "banner" : "rectangle";
        setVisibility(lastViewId, true);
        return lastViewId;
    }

    public static void setVisibility(int viewId, bool visible)
    {
        if (views.TryGetValue(viewId, out var kind)) Host.Write("[ad] " + kind + (visible ? " show" : " hide"));
    }

    public static float getImobileScreenWidth(int width) { return width; }

    public static float getImobileScreenHeight(int height) { return height; }

    public static int getNativeAdData(string spotId, IMobileNativeAdParams adParams, Action<IMobileNativeAdObject[]> callback, bool loadImage)
    {
        nativeViews[++lastViewId] = new NativeView { adParams = adParams, callback = callback };
        nativeSpots[spotId] = lastViewId;
        Deliver(spotId);
        return lastViewId;
    }

    public static void replaceCallBack(int viewId, Action<IMobileNativeAdObject[]> callback)
    {
        if (nativeViews.TryGetValue(viewId, out var view)) view.callback = callback;
    }

    // Hands the spot's native view its ads on the next frame, while the spot is started.
    static void Deliver(string spotId)
    {
        Host.After(0, () =>
        {
            if (!started.Contains(spotId) || !nativeSpots.TryGetValue(spotId, out var id)) return;
            var view = nativeViews[id];
            var ads = new IMobileNativeAdObject[view.adParams.requestAdCount];
            for (int i = 0; i < ads.Length; i++)
                ads[i] = new IMobileNativeAdObject { AdTitle = "Ad " + (i + 1), AdImage = new Texture2D(100, 100) };
            view.callback(ads);
        });
    }
}

public class IMobileNativeAdParams
{
    public int requestAdCount = 1;
}

public class IMobileNativeAdObject
{
    public string AdTitle { get; set; }
    public Texture2D AdImage { get; set; }

    public void setClickListener(GameObject target) { }
}
