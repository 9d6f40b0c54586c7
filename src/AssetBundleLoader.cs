/*
 * Assigns sprites from asset bundles to UI Images or SpriteRenderers at startup, using lists set
 * in the inspector. Start asks AssetBundleManager to load each bundle path. Its callback then goes
 * through every pack, loads the named Sprite and sets it on each target object's component of the
 * chosen type.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Image = UnityEngine.UI.Image;

public enum TargetAssetType
{
	Image,
	SpriteRenderer,
}

[Serializable]
public class AssetBundleLoadPack
{
	public string assetName;
	public TargetAssetType targetAssetType;
	/// <summary>
	/// The default length of one gives a new pack one null target slot.
	/// </summary>
	public GameObject[] targetObjects = new GameObject[1];
}

[Serializable]
public class AssetBundleInfo
{
	public string assetBundlePath;
	public AssetBundleLoadPack[] loadPacks = new AssetBundleLoadPack[1];
}

public class AssetBundleLoader : MonoBehaviour
{
	public AssetBundleInfo[] assetBundleInfos = new AssetBundleInfo[1];
	
	void Start()
	{
		foreach (var info in assetBundleInfos) {
			// Each info is captured by the callback, so its packs are applied only with the
			// AssetLoader passed for that bundle.
			SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsset (info.assetBundlePath, (AssetLoader assetLoader) => {
				foreach (var pack in info.loadPacks) {
					switch (pack.targetAssetType) {
						case TargetAssetType.Image:
							foreach (var targetObject in pack.targetObjects) {
								// The sprite is looked up again for each target object.
								targetObject.GetComponent<Image> ().sprite = assetLoader.LoadAsset<Sprite> (pack.assetName); 
							}
						break;
						case TargetAssetType.SpriteRenderer:
							foreach (var targetObject in pack.targetObjects) {
								targetObject.GetComponent<SpriteRenderer> ().sprite = assetLoader.LoadAsset<Sprite> (pack.assetName); 
							}
						break;
					}
				}
			});
		}
	}
}
