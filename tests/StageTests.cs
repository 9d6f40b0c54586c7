/*
 * The Stage scene: a stage played from the title to the success result and where its buttons
 * lead, and a fall to the failed result and where its buttons lead.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots scenes through Host and checks Host.Log lines and scene objects. Logged, Count,
/// Restart and dataPath are not declared here and come from the GameTest base.
/// </summary>
public class StageTests : GameTest
{
    /// <summary>Stage alone with this stage selected, as StageSelect leaves it.</summary>
    static void Play(int index)
    {
        LocalCacheManager.Save(Const.SelectStageTag, GameDataManager.GameData.stages[index]);
        Host.Boot("Stage");
    }

    static void FromTitle()
    {
        Host.Boot("Title");
        Host.Run(6);
        Assert.True(Host.Click("Start"));
        Host.Run(3);
    }

    /// <summary>Taps until the goal, then waits for the result's voices. The blocks' hairs
    /// are cleared as a continue clears them, so the climb does not rest on their timing.</summary>
    static void ClimbToGoal(float interval = 0.25f)
    {
        // The loop stops early once GameState reaches FailedEnding or any later enum value.
        // Otherwise it stops after 300 taps, which is 75 seconds of play at the default 0.25 s
        // interval.
        for (int i = 0; i < 300 && GameManager.Instance.GameState < GameState.FailedEnding; i++)
        {
            RadishManager.Instance.DestroyObstacles(Vector3.zero, float.MaxValue);
            Host.Tap();
            Host.Run(interval);
        }
        Host.Run(6);
        Assert.Equal(GameState.GoalResult, GameManager.Instance.GameState);
    }

    /// <summary>
    /// Unlike ClimbToGoal, no obstacles are cleared here, and each tap is 0.25 s apart. The 4 s
    /// wait afterwards lets a fall finish before the caller checks the state.
    /// </summary>
    static void Climb(int taps)
    {
        for (int i = 0; i < taps; i++) { Host.Tap(); Host.Run(0.25f); }
        Host.Run(4);
    }

    [Fact]
    public void StageFromTheTitleReachesTheGoalAndShowsTheSuccessResult()
    {
        FromTitle();
        Assert.Equal(GameState.Main, GameManager.Instance.GameState);
        ClimbToGoal();
        // The goal is confirmed by the climbed scroll height passing stage 0's Height.
        Assert.True(RadishManager.Instance.TotalScrollHeight > GameDataManager.GameData.stages[0].Height);
        Assert.Contains(Host.Log, l => l.StartsWith("[text] TimeRecord: 第1面 00'"));
        Assert.NotNull(GameObject.Find("SuccessResult/Record"));
        Assert.NotNull(GameObject.Find("SuccessResult/HairEffect"));
        Assert.True(Logged("[audio] play se_saitou_ore on SE") && Logged("[audio] play se_takashi_record on SE"));
        Assert.True(Logged("[text] AdTextL: [PR]Ad 1") && Logged("[text] AdTextR: [PR]Ad 2"));
        Assert.False(AdManager.Instance.LoadedNativeSuccessAd);

        Assert.True(Host.Click("Next"));
        Host.Run(2);
        Assert.True(Logged("[scene] load StageSelect"));
        Assert.True(AdManager.Instance.LoadedNativeSuccessAd);
        Host.Run(5);
        Assert.Equal(1f / 99f, Object.FindObjectOfType<UnityEngine.UI.ScrollRect>().horizontalNormalizedPosition, 3);

        // a slower clear of the cleared stage: no record mark, no hair effect
        Restart();
        Assert.True(GameDataManager.GameData.stages[0].IsCleared);
        Play(0);
        // A 0.3 s interval makes this clear slower than the first one at 0.25 s, so it sets no new
        // time record.
        ClimbToGoal(0.3f);
        Assert.Null(GameObject.Find("SuccessResult/Record"));
        Assert.Null(GameObject.Find("SuccessResult/HairEffect"));
        Assert.False(Logged("[audio] play se_takashi_record on SE"));

        // the Saitou clings between the nearest points of the radish's edge above and below him
        var edge = Object.FindObjectOfType<EdgeCollider2D>();
        // The probe sits one unit below the edge's origin, at local y = -1. Between (5,-5) and
        // (0,0), y = -1 falls at x = 1, so the expected cling is edge x + 1. The points (0,-10)
        // and (0,10) are farther away and must not decide it.
        edge.points = new[] { new Vector2(0f, -10f), new Vector2(5f, -5f), Vector2.zero, new Vector2(0f, 10f) };
        var clingX = float.NaN;
        RadishManager.Instance.FindAdsorptionPositionAndAngle(edge.transform.position - new Vector3(0f, 1f, 0f), (x, angle) => clingX = x);
        Assert.Equal(edge.transform.position.x + 1f, clingX, 3);
    }

    [Theory]
    [InlineData(0, 4, false, "[scene] load LoadingStage")]
    [InlineData(99, 0, true, "[scene] load LoadingStage")]
    public void NextLeadsToTheReviewOrTheSkit(int index, int clearedBefore, bool reviewed, string line)
    {
        // Saving the current app version under ReviewDisableTag is what this case uses to mark the
        // review as already given.
        if (reviewed) DataManager.Save(Const.ReviewDisableTag, Application.version);
        // The loop starts at 1, so stage 0 is left as it is. When clearedBefore is 0, no stage is
        // changed.
        for (int i = 1; i <= clearedBefore; i++) GameDataManager.GameData.stages[i].StageState = StageState.Cleared;
        Play(index);
        ClimbToGoal();
        Host.Click("Next");
        Host.Run(2);
        Assert.True(Logged(line));
        // In both cases Next must lead away from StageSelect.
        Assert.False(Logged("[scene] load StageSelect"));
    }

    [Fact]
    public void ShareWritesTheScreenshotAndOpensTheShareDialog()
    {
        Play(0);
        ClimbToGoal();
        Assert.True(Host.Click("Share"));
        Host.Run(0.5f);
        // The screenshot is expected as hage.png directly under dataPath, and its path is also
        // logged.
        var path = Path.Combine(dataPath, "hage.png");
        Assert.True(File.Exists(path) && Logged("[screenshot] " + path));
        Assert.True(Logged("[scene] load ShareDialog additive"));
        Assert.NotNull(GameObject.Find("SuccessResult/Share"));
    }

    [Fact]
    public void FallFromHeightEndsInTheFailedResultAndRetryPlaysAgain()
    {
        FromTitle();
        // After two taps play is still in Main. Eight more taps, ten in all, end the stage in the
        // fall.
        Climb(2);
        Assert.Equal(GameState.Main, GameManager.Instance.GameState);
        Climb(8);
        Assert.True(Logged("[analytics] StageEnd StageName=Stage001, State=FailedFall"));
        Assert.NotNull(GameObject.Find("FailedResult"));
        Assert.True(Logged("[ad] rectangle show") && Logged("[audio] play se_takashi_gameover1 on SE"));

        Assert.True(Host.Click("Retry"));
        Host.Run(1);
        Assert.True(Logged("[ad] rectangle hide") && Logged("[scene] load Stage"));
        Assert.Null(GameObject.Find("TitleManager"));
        Climb(10);
        // Retry replays the stage, and ten more taps end it again. The StageEnd log and the
        // interstitial ad are then each counted twice.
        Assert.Equal(2, Count("[analytics] StageEnd StageName=Stage001, State=FailedFall"));
        Assert.Equal(2, Count("[ad] show interstitial"));
    }

    [Theory]
    [InlineData("StageSelect", "[scene] load StageSelect", "[ad] rectangle hide")]
    [InlineData("DeveloperStore", "[url] " + Const.DeveloperURL, "[analytics] DeveloperStore StageName=Stage001")]
    public void FailedResultButtons(string button, string line, string alsoLogged)
    {
        Play(0);
        Climb(10);
        Assert.True(Host.Click(button));
        Host.Run(1);
        Assert.True(Logged(line) && Logged(alsoLogged));
    }
}
