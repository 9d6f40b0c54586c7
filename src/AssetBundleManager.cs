/*
 * Loads an asset bundle from a file path the first time that path is asked for and keeps its
 * AssetLoader under the path, so later calls reuse the same bundle. The callback gets the loader
 * at once, before LoadAsset returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アセットバンドルを読み込み、読み込み済みなら使い回す
/// </summary>
public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
    Dictionary<string, AssetLoader> loaders = new Dictionary<string, AssetLoader>();

    public void LoadAsset(string path, Action<AssetLoader> callback)
    {
        AssetLoader loader;
        if (!loaders.TryGetValue(path, out loader))
        {
            loader = new AssetLoader(AssetBundle.LoadFromFile(path));
            loaders.Add(path, loader);
        }
        callback(loader);
    }
}

/// <summary>
/// 読み込んだアセットバンドルからアセットを取り出す
/// </summary>
public class AssetLoader
{
    AssetBundle assetBundle;

    public AssetLoader(AssetBundle assetBundle)
    {
        this.assetBundle = assetBundle;
    }

    public T LoadAsset<T>(string name) where T : UnityEngine.Object
    {
        return assetBundle.LoadAsset<T>(name);
    }
}
