/*
 * Stage data and progress: counts and the first stage to show after clears and skips, saved
 * across a restart; the art loaded from asset bundles.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks stage data through GameDataManager. A fresh save holds 100 stages with one viewed and
/// none cleared. After one clear and one skip, a restart reloads the counts and moves the first
/// stage to view past them. It also checks that FindStageData calls back only for indices inside
/// the array, and that an activated AssetBundleLoader puts the named sprites on an Image and a
/// SpriteRenderer within a frame.
/// </summary>
public class DataTests : GameTest
{
    [Fact]
    public void ProgressCountsSurviveARestart()
    {
        var stages = GameDataManager.GameData.stages;
        Assert.Equal(100, stages.Length);
        Assert.Equal((1, 0), (GameDataManager.GameData.ViewedStageCount, GameDataManager.TotalClearCount));
        Assert.Same(stages[0], GameDataManager.FirstViewStageData());
        stages[0].StageState = StageState.Cleared;
        stages[1].StageState = StageState.Skipped;
        // Restart reloads from the same save folder, so the asserts below show the states were
        // saved and not only held in memory.
        Restart();
        var data = GameDataManager.GameData;
        // Three are viewed: the cleared stage, the skipped one and the next stage they open. The
        // skip does not add to the clear count.
        Assert.Equal(3, data.ViewedStageCount);
        Assert.Equal(1, data.ClearedStageCount);
        Assert.Equal(1, GameDataManager.TotalClearCount);
        Assert.Equal(2, GameDataManager.FirstViewStageData().Index);
        // With every stage cleared there is no later stage, so the first stage to view falls back
        // to the last one.
        foreach (var stage in data.stages) stage.StageState = StageState.Cleared;
        Assert.Same(GameDataManager.LastStage(), GameDataManager.FirstViewStageData());
    }

    [Fact]
    public void FindStageDataCallsBackOnlyInRange()
    {
        var found = new System.Collections.Generic.List<int>();
        // -1 and 100 fall outside the 100 stages; 0 and 99 give numberings 1 and 100.
        foreach (var index in new[] { -1, 0, 99, 100 })
            GameDataManager.GameData.FindStageData(index, stage => found.Add(stage.StageNumbering));
        Assert.Equal(new[] { 1, 100 }, found);
    }

    [Fact]
    public void AssetBundleLoaderSetsImagesAndSpriteRenderers()
    {
        Host.Boot("Title");
        var image = Scenes.Add<Image>("Image");
        var renderer = Scenes.Add<SpriteRenderer>("Renderer");
        // Created inactive so its bundle info is filled in before SetActive below lets it load.
        var loader = Scenes.Obj("Loader", null, false).AddComponent<AssetBundleLoader>();
        loader.assetBundleInfos[0] = new AssetBundleInfo
        {
            assetBundlePath = "Background/Day",
            loadPacks = new[]
            {
                new AssetBundleLoadPack { assetName = "Sky", targetAssetType = TargetAssetType.Image, targetObjects = new[] { image.gameObject } },
                new AssetBundleLoadPack { assetName = "Ground", targetAssetType = TargetAssetType.SpriteRenderer, targetObjects = new[] { renderer.gameObject } },
            },
        };
        loader.gameObject.SetActive(true);
        Host.Frame();
        Assert.Equal("Sky", image.sprite.name);
        Assert.Equal("Ground", renderer.sprite.name);
    }
}
