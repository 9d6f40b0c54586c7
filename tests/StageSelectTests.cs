/*
 * The stage map: what it shows, taps on stages, the animations after a clear or skip, the
 * buttons, the quit dialog, the banner, the voices, the backgrounds and the scroll limits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sets stage states, the selected stage and flags in LocalCacheManager, boots StageSelect and
/// checks the map through its StageNode items and ScrollRect. Node reads the node built for a stage
/// index, and AssertPosition turns a stage index into the expected horizontal position. Tests cover
/// which nodes are open or marked cleared, tapping a stage to load it, the animations after a clear
/// or skip, the scroll buttons, the quit dialog, the voice timer, the background time of day and
/// the scroll bounds.
/// </summary>
public class StageSelectTests : GameTest
{
    static StageData Stage(int index) { return GameDataManager.GameData.stages[index]; }

    static void SetStates(int cleared, int skipped = 0)
    {
        // The first cleared stages are cleared and the next skipped ones skipped; (2,1) clears 0
        // and 1 and skips 2.
        for (int i = 0; i < cleared + skipped; i++) Stage(i).StageState = i < cleared ? StageState.Cleared : StageState.Skipped;
    }

    static void Boot(int select)
    {
        // Saved before boot; the map starts scrolled to this stage.
        LocalCacheManager.Save(Const.SelectStageTag, Stage(select));
        Host.Boot("StageSelect");
    }

    static ScrollRect Scroll { get { return Object.FindObjectOfType<ScrollRect>(); } }

    static StageNode Node(int index) { return Object.FindObjectOfType<InfiniteScroll>().GetItem(index).GetComponent<StageNode>(); }

    /// <summary>Taps the node of a stage (its button is renamed so Click finds that one).</summary>
    static bool TapStage(int index)
    {
        Node(index).button.name = "Stage" + index;
        return Host.Click("Stage" + index);
    }

    /// <summary>
    /// Stage 0 maps to 0 and stage 99 to 1, so stage 10 is about 0.101, checked to three decimals.
    /// </summary>
    static void AssertPosition(float stage) { Assert.Equal(stage / 99f, Scroll.horizontalNormalizedPosition, 3); }

    [Fact]
    public void MapShowsPassedStagesAndTheNextMarksClearedOnesAndStartsAtTheSelectedStage()
    {
        SetStates(2, 1);
        Boot(2);
        Host.Run(1f);
        AssertPosition(2);
        for (int i = 0; i < 6; i++)
        {
            // With two cleared and one skipped, nodes 0 to 3 (the passed ones and the next) are
            // open and numbered; only 0 and 1 show the clear effect.
            Assert.Equal(i < 4, Node(i).button.interactable);
            Assert.Equal(i < 4, Node(i).stageNumberingText.gameObject.activeSelf);
            Assert.Equal(i < 2, Node(i).clearEffect.activeSelf);
        }
    }

    [Fact]
    public void TappingAShownStageFadesOutAndLoadsItWhileTheBannerComesAndGoes()
    {
        SetStates(2);
        Boot(2);
        Assert.True(Logged("[ad] banner show"));
        Host.Run(1f);
        // After two clears, index 3 is not open, so its tap finds no clickable button.
        Assert.False(TapStage(3));
        Assert.True(TapStage(1));
        // The fade starts at once, but Stage loads only after 0.6 seconds.
        Assert.True(Logged("[trigger] Fade FadeOut"));
        Assert.False(Logged("[scene] load Stage"));
        Host.Run(0.6f);
        Assert.True(Logged("[scene] load Stage"));
        Assert.True(Logged("[ad] banner hide"));
        Assert.Equal(1, LocalCacheManager.Load<StageData>(Const.SelectStageTag).Index);
    }

    [Fact]
    public void AfterAFirstClearTheClearAnimationPlaysThenTheNextStageAppears()
    {
        SetStates(3);
        // A clear index without the override flag is a first clear: stage 2's wig goes with the
        // clear animation, then stage 3 appears and the map scrolls to it.
        LocalCacheManager.Save(Const.StageClearIndexTag, 2);
        Boot(2);
        Host.Frame();
        Assert.False(Node(3).button.interactable);
        Assert.True(Node(2).wig.enabled);
        Host.Run(1.6f);
        Assert.True(Logged("[trigger] StageNode(Clone) Clear"));
        Assert.False(Node(2).wig.enabled);
        Host.Run(2f);
        AssertPosition(3);
        Assert.True(Logged("[trigger] StageNode(Clone) Appear"));
        Assert.True(Logged("[audio] play se_stageAppear on SE"));
        Assert.True(Node(3).button.interactable);
        // The overlay canvas blocks the map during the animations and goes a second later.
        Assert.True(Object.FindObjectOfType<StageSelectManager>().canvasOverrap.activeSelf);
        Host.Run(1f);
        Assert.False(Object.FindObjectOfType<StageSelectManager>().canvasOverrap.activeSelf);
    }

    [Fact]
    public void AfterAReClearOnlyTheClearAnimationPlays()
    {
        SetStates(3);
        LocalCacheManager.Save(Const.StageClearIndexTag, 1);
        // The override flag marks a re-clear: only the clear animation plays, the map stays at
        // stage 1, and the flag is removed.
        LocalCacheManager.Save(Const.StageClearOverrideFlagTag, true);
        Boot(1);
        Host.Run(5f);
        Assert.True(Logged("[trigger] StageNode(Clone) Clear"));
        Assert.False(Logged("[trigger] StageNode(Clone) Appear"));
        AssertPosition(1);
        Assert.False(LocalCacheManager.Exists(Const.StageClearOverrideFlagTag));
        Assert.False(Object.FindObjectOfType<StageSelectManager>().canvasOverrap.activeSelf);
    }

    [Fact]
    public void AfterASkipTheNextStageAppears()
    {
        SetStates(2, 1);
        // A skip index plays only the appear animation for the next stage, within 1.5 seconds.
        LocalCacheManager.Save(Const.StageSkipIndexTag, 2);
        Boot(2);
        Host.Frame();
        Assert.False(Node(3).button.interactable);
        Host.Run(1.5f);
        AssertPosition(3);
        Assert.True(Node(3).button.interactable);
        Assert.True(Logged("[trigger] StageNode(Clone) Appear"));
        Assert.False(Logged("[trigger] StageNode(Clone) Clear"));
    }

    [Fact]
    public void FromLoadingStageTheMaskTransitionPlaysInsteadOfTheFade()
    {
        // The flag picks the mask transition over the fade and is removed at boot.
        LocalCacheManager.Save(Const.TransitionFromLoadingStageTag, true);
        Boot(0);
        Assert.True(Logged("[trigger] Mask TransitionFromLoadingStage"));
        Assert.True(Logged("[trigger] Transition End"));
        Assert.False(LocalCacheManager.Exists(Const.TransitionFromLoadingStageTag));
        Host.Run(1.2f);
        Assert.True(Host.Click("ScrollToEnd"));
    }

    [Fact]
    public void ScrollButtonsScrollToTheEndsAndATapStopsThem()
    {
        SetStates(10);
        Boot(5);
        Host.Run(1f);
        // While scrolling to the end, ScrollToBegin does nothing.
        Assert.True(Host.Click("ScrollToEnd"));
        Assert.False(Host.Click("ScrollToBegin"));
        Host.Run(2f);
        // Ten clears open stage 10, so the end is there.
        AssertPosition(10);
        Assert.True(Host.Click("ScrollToBegin"));
        Host.Run(2f);
        // The beginning lies 200 units before stage 0, a negative position.
        Assert.Equal(-200f / Scroll.content.sizeDelta.x, Scroll.horizontalNormalizedPosition, 4);
        Host.Click("ScrollToEnd");
        Host.Run(0.3f);
        // A tap stops the scroll where it is, short of stage 9.
        Host.Tap();
        var stopped = Scroll.horizontalNormalizedPosition;
        Host.Run(1f);
        Assert.Equal(stopped, Scroll.horizontalNormalizedPosition);
        Assert.True(stopped < 9f / 99f);
        Assert.True(Host.Click("ScrollToBegin"));
    }

    [Fact]
    public void EscapeAfterASecondOpensTheQuitDialogWhoseOKQuits()
    {
        Boot(0);
        var dialog = Object.FindObjectOfType<DialogManager>().dialog.gameObject;
        // Escape is ignored in the first second after boot and again right after Cancel.
        Host.Key(KeyCode.Escape);
        Assert.False(dialog.activeSelf);
        Host.Run(1f);
        Host.Key(KeyCode.Escape);
        Assert.True(dialog.activeSelf);
        Assert.True(Host.Click("Cancel"));
        Assert.False(dialog.activeSelf);
        Host.Key(KeyCode.Escape);
        Assert.False(dialog.activeSelf);
        Host.Run(1f);
        Host.Key(KeyCode.Escape);
        Assert.True(Host.Click("OK"));
        Assert.True(Logged("[quit]"));
    }

    [Fact]
    public void SettingsAndAppliStoreLoadTheirScenesAndEscapeIsLeftToOption()
    {
        Boot(0);
        Host.Run(1.5f);
        Assert.True(Host.Click("AppliStore"));
        Assert.True(Logged("[scene] load AppliStoreDialog additive"));
        Assert.True(Host.Click("Settings"));
        Assert.True(Logged("[scene] load Option additive"));
        Host.Key(KeyCode.Escape);
        Assert.False(Object.FindObjectOfType<DialogManager>().dialog.gameObject.activeSelf);
    }

    [Fact]
    public void MicShowsOnceTheLastStageIsClearedAndGoesToTheLastSkit()
    {
        Boot(0);
        Host.Run(1f);
        // The mic is hidden until stage index 99 is cleared. It then saves 99 as the ended stage
        // and loads LoadingStage after 0.6 seconds.
        Assert.False(Host.Click("Mic"));
        Restart();
        Stage(99).StageState = StageState.Cleared;
        Boot(0);
        Host.Run(1f);
        Assert.True(Host.Click("Mic"));
        Assert.Equal(99, LocalCacheManager.Load<int>(Const.StageEndIndexTag));
        Host.Run(0.6f);
        Assert.True(Logged("[scene] load LoadingStage"));
    }

    [Theory]
    [InlineData(3, 1)]
    [InlineData(4, 2)]
    [InlineData(9, 3)]
    [InlineData(19, 4)]
    public void EveryEightAndAHalfSecondsAVoicePlaysFromMoreVoicesAsClearsGrow(int clears, int voices)
    {
        SetStates(clears);
        Boot(0);
        // No voice in the first 8.4 seconds. The second run brings the total to 344.4 seconds, and
        // one voice every 8.5 seconds gives exactly 40 by then.
        Host.Run(8.4f);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("[audio] play se_"));
        Host.Run(8.5f * 40 - 4f);
        var played = Host.Log.Where(l => l.StartsWith("[audio] play se_")).ToList();
        Assert.Equal(40, played.Count);
        // More clears draw from more voices: 3 give 1, 4 give 2, 9 give 3, 19 give 4.
        Assert.Equal(voices, played.Distinct().Count());
    }

    [Fact]
    public void BackgroundChangesTimeOfDayPastStages40And80()
    {
        SetStates(85);
        Boot(45);
        Host.Run(1f);
        // _TexLerp on the second material pack is 1 at stage 45, 2 past stage 80 and 0 back at the
        // start.
        var material = Object.FindObjectOfType<BackgroundChanger>().materialPacks[1].material;
        var lerp = Shader.PropertyToID("_TexLerp");
        Assert.Equal(1f, material.GetFloat(lerp));
        Host.Click("ScrollToEnd");
        Host.Run(3f);
        Assert.Equal(2f, material.GetFloat(lerp));
        Host.Click("ScrollToBegin");
        Host.Run(3f);
        Assert.Equal(0f, material.GetFloat(lerp));

        // a background replicated with flipped rows mirrors them at its own scale
        var replicator = Object.FindObjectOfType<BackgroundReplicator>();
        // Set before copying, so the copy builds its rows with the flip.
        replicator.replaceFlipY = true;
        var scales = Object.Instantiate(replicator.gameObject).transform.Cast<Transform>().Select(t => t.localScale.y);
        Assert.Equal(new[] { -1f, 1f }, scales.Distinct().OrderBy(y => y));
    }

    [Fact]
    public void ScrollOverLeftHoldsTheContentWithinItsLimits()
    {
        Stage(99).StageState = StageState.Cleared;
        Boot(0);
        // A hard rightward fling stops the content at x 200; from the far end, a leftward one
        // stops 400 past the content's width.
        Scroll.velocity = new Vector2(5000f, 0f);
        Host.Run(1f);
        Assert.Equal(200f, Scroll.content.anchoredPosition.x);
        Scroll.horizontalNormalizedPosition = 1f;
        Scroll.velocity = new Vector2(-8000f, 0f);
        Host.Run(1f);
        Assert.Equal(-Scroll.content.sizeDelta.x - 400f, Scroll.content.anchoredPosition.x);
    }
}
