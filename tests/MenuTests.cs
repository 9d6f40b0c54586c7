/*
 * The loading skit (lottery, lines, gauge, native ad, skit movie), the settings (volumes, skit
 * list) and the review dialog, through their scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the LoadingStage, Option and ReviewDialog scenes through Host and checks their logged
/// effects. The skit test taps through every line of the drawn talk sheet, checking which speaker
/// text and trigger each line gives and how far the gauge has grown, then needs one more tap to
/// reach StageSelect. Other tests check how the skit is drawn from saved show counts, the movie
/// after the last stage, the saved volumes, and the review dialog that follows a cleared stage.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Both lines must be logged, which is how a final tap on the skit arrives at the map.
    /// </summary>
    static bool ArrivedFromLoadingStage()
    {
        return Logged("[scene] load StageSelect") && Logged("[trigger] Mask TransitionFromLoadingStage");
    }

    [Fact]
    public void SkitSpeaksLineByLineShowsTheAdThenReturnsToStageSelect()
    {
        Host.Boot("Title");
        Host.Run(2.5f);
        // The ad held here must be shown in the skit and then replaced by a new one.
        var ad = AdManager.NativeLoadingAdObject;
        LocalCacheManager.Save(Const.StageEndIndexTag, 4);
        SceneManager.LoadScene("LoadingStage");
        Host.Run(1.1f);
        Assert.True(Logged("[text] NativeAdText: [PR]" + ad.AdTitle));
        Assert.NotNull(GameObject.Find("NativeAdImage"));
        Assert.NotSame(ad, AdManager.NativeLoadingAdObject);

        // The show counts hold exactly one 1, at the drawn skit's number; the sheet index is that
        // number minus one, since slot 0 of the list is unused.
        var shown = GameDataManager.LoadShowedManzaiIndexList();
        Assert.Equal(1, shown.Sum());
        var lines = Resources.Load<TalkData>("ExcelData/LoadingStageData").sheets[shown.IndexOf(1) - 1].list;
        var gauge = GameObject.Find("Gauge").GetComponent<RectTransform>();
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            var from = Host.Log.Count;
            Host.Tap();
            Host.Tap(); // before the interval: ignored
            // Waiting the line's interval lets the next step's first tap count, so each step
            // advances exactly one line.
            Host.Run(line.interval);
            var said = Host.Log.Skip(from).ToList();
            // A Double line is spoken by both; a Saito line gives only SaitoText and a Sudo line
            // only SudoText, and the count below rules out any extra text.
            bool saito = line.speakCharacter != "Sudo", sudo = line.speakCharacter != "Saito";
            Assert.Equal(saito, said.Contains("[text] SaitoText: " + line.serif) && said.Contains("[trigger] Saito " + line.animationName));
            Assert.Equal(sudo, said.Contains("[text] SudoText: " + line.serif) && said.Contains("[trigger] Sudo " + line.animationName));
            Assert.Equal((saito ? 1 : 0) + (sudo ? 1 : 0), said.Count(l => l.StartsWith("[text] Saito") || l.StartsWith("[text] Sudo")));
            Assert.Equal(line.speakCharacter == "Sudo" && line.animationName == "SudouTukkomi", said.Contains("[trigger] Canvas Flash"));
            Assert.Equal(line.speakCharacter != "Double" && line.animationName == "SpeakLaugh", said.Contains("[trigger] Canvas Laugh"));
            // The gauge grows evenly to 400 over the sheet: with 8 lines, after the second line (i
            // = 1) it is 400*2/8 = 100, within 0.1.
            Assert.InRange(gauge.sizeDelta.x, 400f * (i + 1) / lines.Count - 0.1f, 400f * (i + 1) / lines.Count + 0.1f);
        }
        // After the last line the skit stays until one more tap.
        Assert.True(Logged("[text] Status: 漫才終わり"));
        Assert.False(Logged("[scene] load StageSelect"));
        Host.Tap();
        Host.Run(1.1f);
        Assert.True(ArrivedFromLoadingStage());
    }

    [Fact]
    public void SkitIsDrawnForTheStageThatEndedAndShownOnesWeighLess()
    {
        // skit 1 (stages 1-100) shown a million times; after stage 11 the other candidate is skit 3 (11-100), not skit 2 (1-10)
        DataManager.Save("ShowedManzai1", 1000000);
        LocalCacheManager.Save(Const.StageEndIndexTag, 10);
        Host.Boot("LoadingStage");
        for (int i = 1; i <= 5; i++)
        {
            // Each load, the boot included, adds one show to skit 3, so before the i-th reload its
            // count is i, while skit 1 stays at its million.
            Assert.Equal(new[] { 0, 1000000, 0, i }, GameDataManager.LoadShowedManzaiIndexList());
            SceneManager.LoadScene("LoadingStage");
            // Two frames let the reloaded scene draw its skit and save the count before the next
            // check.
            Host.Frame();
            Host.Frame();
        }
    }

    [Fact]
    public void AfterTheLastStageATapPlaysTheSkitMovieThenATapReturns()
    {
        // 99 is the last stage's index, so the tap plays the skit movie instead of going on.
        LocalCacheManager.Save(Const.StageEndIndexTag, 99);
        Host.Boot("LoadingStage");
        Host.Run(1.1f);
        var screen = GameObject.Find("MovieScreen").transform;
        Host.Tap();
        Host.Run(0.6f);
        // The screen is at full scale while the movie plays, with the BGM paused, and goes back to
        // zero width and height once the movie ends.
        Assert.Equal(Vector3.one, screen.localScale);
        Assert.True(Logged("[play] Movie movie ManzaiMovie.mp4"));
        Assert.True(Logged("[audio] pause bgm_trendy on BGM"));
        Host.Run(3.6f);
        Assert.True(Logged("[audio] unpause bgm_trendy on BGM"));
        Assert.Equal(new Vector3(0f, 0f, 1f), screen.localScale);
        Assert.Null(GameObject.Find("Movie"));
        // The movie adds no skit show.
        Assert.Equal(0, GameDataManager.LoadShowedManzaiIndexList().Sum());
        Assert.False(Logged("[scene] load StageSelect"));
        Host.Tap();
        Host.Run(1.1f);
        Assert.True(ArrivedFromLoadingStage());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OptionChangesSavesAndRestoresVolumes(bool escape)
    {
        // Half BGM volume is saved and skit 2 marked shown, so the list names skit 2 and keeps
        // skit 1 masked.
        DataManager.Save(Const.BGMVolumeTag, 0.5f);
        GameDataManager.AddShowedManzaiIndex(2);
        Host.Boot("Title");
        SceneManager.LoadScene("Option", LoadSceneMode.Additive);
        Host.Run(0.1f);
        Assert.True(Logged("[text] Version: " + Application.version));
        Assert.True(Logged("[text] ManzaiName(Clone):  1.？？？") && Logged("[text] ManzaiName(Clone):  2.Skit 2"));
        Assert.Equal((0.5f, 1f), (GameObject.Find("BGMSlider").GetComponent<Slider>().value, GameObject.Find("SESlider").GetComponent<Slider>().value));

        var sound = SoundManager.Instance;
        // A slider at zero turns its channel off, and any level above zero turns it back on.
        Host.Slide("BGMSlider", 0f);
        Assert.Equal((0f, false), (sound.bgmVolume, sound.enabledBGM));
        Host.Slide("BGMSlider", 0.3f);
        Host.Slide("SESlider", 0f);
        Assert.Equal((0.3f, true, 0f, false), (sound.bgmVolume, sound.enabledBGM, sound.seVolume, sound.enabledSE));
        // The Escape key or the Close button must each end the option canvas exactly once and
        // unload the scene.
        if (escape) Host.Key(KeyCode.Escape, 3);
        else Host.Click("Close");
        Host.Run(0.6f);
        Assert.Equal(1, Count("[trigger] OptionCanvas End"));
        Assert.True(Logged("[scene] unload Option"));

        // After a restart, Title reads back the volumes the sliders set.
        Restart();
        Host.Boot("Title");
        Assert.Equal((0.3f, 0f), (SoundManager.Instance.bgmVolume, SoundManager.Instance.seVolume));
    }

    [Theory]
    [InlineData("Yes")]
    [InlineData("No")]
    [InlineData("Escape")]
    public void ReviewDialogAnswersOnceThenTheSuccessResultGoesToStageSelect(string answer)
    {
        // Stage index 9, named Stage010 in the analytics, is played so that its success leads to
        // the review dialog.
        LocalCacheManager.Save(Const.SelectStageTag, GameDataManager.GameData.stages[9]);
        Host.Boot("Stage");
        // Each step clears every obstacle and taps to climb, until GameState reaches FailedEnding
        // or a later state; 300 steps bound the loop.
        for (int i = 0; i < 300 && GameManager.Instance.GameState < GameState.FailedEnding; i++)
        {
            RadishManager.Instance.DestroyObstacles(Vector3.zero, float.MaxValue);
            Host.Tap();
            Host.Run(0.25f);
        }
        Host.Run(6);
        Host.Click("Next");
        Host.Run(1);
        Assert.True(Logged("[scene] load ReviewDialog additive"));
        if (answer == "Escape") Host.Key(KeyCode.Escape, 3);
        else Assert.True(Host.Click(answer));
        Host.Run(2);
        // Only Yes opens the review URL, but every answer logs one analytics event and saves the
        // app version under the review-disable key.
        Assert.Equal(answer == "Yes", Logged("[url] " + Const.ReviewURL));
        Assert.Equal(1, Count("[analytics] Review StageName=Stage010, Transition=" + (answer == "Yes")));
        Assert.Equal(Application.version, DataManager.Load<string>(Const.ReviewDisableTag));
        Assert.True(Logged("[scene] unload ReviewDialog") && Logged("[scene] load StageSelect"));
    }
}
