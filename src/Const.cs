/*
 * Shared constants: save and cache tags, store URLs, the skit requirement and the ad ids
 * (placeholders; the DEV_ ids are used in debug builds).
 */
public static class Const
{
    // DataManager（セーブデータ）のタグ
    public const string TotalPlayTimeTag = "TotalPlayTime";
    public const string ReviewDisableTag = "ReviewDisable";
    /// <summary>
    /// Read by SoundManager.Awake with a default of 1 when nothing is saved, and written only by
    /// SaveVolumeBGM, so changing the volume alone does not keep it.
    /// </summary>
    public const string BGMVolumeTag = "BGMVolume";
    /// <summary>
    /// Same rule as BGMVolumeTag, through ChangeVolumeSE and SaveVolumeSE.
    /// </summary>
    public const string SEVolumeTag = "SEVolume";

    // LocalCacheManager（シーン間の一時データ）のタグ
    public const string SelectStageTag = "SelectStage";
    /// <summary>
    /// GameManager.OnGoal sets this to true on a stage's first clear, and sets
    /// StageClearOverrideFlagTag instead when the stage was already cleared.
    /// </summary>
    public const string StageClearFirst = "StageClearFirst";
    public const string StageClearIndexTag = "StageClearIndex";
    public const string StageClearOverrideFlagTag = "StageClearOverrideFlag";
    /// <summary>
    /// GameManager.StageSkip stores the skipped stage's index here and in StageEndIndexTag. A goal
    /// stores its index in StageClearIndexTag and StageEndIndexTag, so the end index is set on both
    /// paths.
    /// </summary>
    public const string StageSkipIndexTag = "StageSkipIndex";
    public const string StageEndIndexTag = "StageEndIndex";
    public const string TransitionFromLoadingStageTag = "TransitionFromLoadingStage";
    public const string ScreenshotPathTag = "ScreenshotPath";
    /// <summary>
    /// GameManager uses this as a DataManager key prefix with the stage index appended to keep the
    /// best time; for example, TimeRecord2 is the key for the third stage.
    /// </summary>
    public const string TimeRecordTag = "TimeRecord";
    public const string DefaultScreenHalfWidthTag = "DefaultScreenHalfWidth";
    public const string DefaultScreenHalfHeightTag = "DefaultScreenHalfHeight";

    public const string ReviewURL = "https://example.com/review";
    public const string DeveloperURL = "https://example.com/developer";

    /// <summary>
    /// この数のクリアごとに漫才を見せる
    /// </summary>
    public const int ManzaiShowRequirementsClearCount = 5;

    // 広告ID（仮）
    public const string IMobilePublisherId = "IMobilePublisherId";
    public const string IMobileMediaId = "IMobileMediaId";
    public const string IMobileSpotIdBanner = "IMobileSpotIdBanner";
    public const string IMobileSpotIdRectangle = "IMobileSpotIdRectangle";
    public const string IMobileSpotIdInterstitial = "IMobileSpotIdInterstitial";
    public const string IMobileSpotIdNativeSuccessAd = "IMobileSpotIdNativeSuccessAd";
    public const string IMobileSpotIdNativeLoadingAd = "IMobileSpotIdNativeLoadingAd";
    public const string MaioMediaId = "MaioMediaId";

    public const string DEV_IMobilePublisherId = "DEV_IMobilePublisherId";
    public const string DEV_IMobileMediaId = "DEV_IMobileMediaId";
    public const string DEV_IMobileSpotIdBanner = "DEV_IMobileSpotIdBanner";
    public const string DEV_IMobileSpotIdRectangle = "DEV_IMobileSpotIdRectangle";
    public const string DEV_IMobileSpotIdInterstitial = "DEV_IMobileSpotIdInterstitial";
    public const string DEV_IMobileSpotIdNativeSuccessAd = "DEV_IMobileSpotIdNativeSuccessAd";
    public const string DEV_IMobileSpotIdNativeLoadingAd = "DEV_IMobileSpotIdNativeLoadingAd";
    public const string DEV_MaioMediaId = "DEV_MaioMediaId";
}
