/*
 * The jobs the rest of the game rests on: save data, play time, time strings, sound, scene
 * changes, fades, small motions and the title.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BasicsTests : GameTest
{
    [Fact]
    public void PlayTimeIsAddedAndSavedOnPause()
    {
        Host.Boot("Title");
        Host.Run(2f);
        Host.Pause(true);
        // Pausing stores the play time: two seconds run before it, so the saved total sits within
        // a tenth of a second of 2.
        var saved = DataManager.Load<float>(Const.TotalPlayTimeTag);
        Assert.InRange(saved, 1.9f, 2.1f);
        // A second session of one second must add to the stored total rather than replace it.
        Restart();
        Host.Boot("Title");
        Host.Run(1f);
        Host.Pause(true);
        Assert.InRange(DataManager.Load<float>(Const.TotalPlayTimeTag), saved + 0.9f, saved + 1.1f);
    }

    [Fact]
    public void TimeStringsShowHoursOnlyWhenThereAreSome()
    {
        // 75.5 seconds is 1 minute 15.5 seconds, shown without hours; 3605 is 1 hour 0 minutes 5
        // seconds, so the hours field appears.
        Assert.Equal("01'15\"500", 75.5f.ToTimeString());
        Assert.Equal("01:00'05\"000", 3605f.ToTimeString());
        // The Japanese forms drop the fraction, so 75.5 gives 01分15秒.
        Assert.Equal("01分15秒", 75.5f.ToTimeStringJ());
        Assert.Equal("01時間00分05秒", 3605f.ToTimeStringJ());
    }

    [Fact]
    public void SoundManagerCallsBackAndMutes()
    {
        Host.Boot("Title");
        var sound = SoundManager.Instance;
        var ended = false;
        sound.PlaySE("Sounds/SE/se_a", () => ended = true);
        // The end callback waits for the clip: not yet fired at 0.9 seconds, fired by 1.1.
        Host.Run(0.9f);
        Assert.False(ended);
        Host.Run(0.2f);
        Assert.True(ended);
        // With SE disabled the play is still logged, but marked muted.
        sound.enabledSE = false;
        sound.PlaySE("Sounds/SE/se_b");
        Assert.True(Logged("[audio] play se_b on SE (muted)"));
    }

    [Fact]
    public void SerializationRebuildsTheDictionary()
    {
        var serialization = new Serialization<string, int>(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } });
        // A round trip through both serialization hooks must give back the same pairs.
        serialization.OnBeforeSerialize();
        serialization.OnAfterDeserialize();
        Assert.Equal(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }, serialization.ToDictionary());
    }

    [Fact]
    public void SceneChangerLoadsOnceAfterItsInterval()
    {
        var changer = Scenes.Add<SceneChanger>("Changer");
        changer.interval = 1f;
        changer.ChangeScene("ShareDialog");
        // The second request, made before the first load, must not cause another one; the check at
        // 1.4 seconds counts exactly one load.
        changer.ChangeScene("ShareDialog");
        Host.Run(0.9f);
        Assert.False(Logged("[scene] load ShareDialog"));
        Host.Run(0.5f);
        Assert.Equal(1, Count("[scene] load ShareDialog"));
    }

    [Fact]
    public void FadeCallbacksComeAFrameAfterTheEvents()
    {
        var fade = Scenes.Add<FadeEventReceiver>("Fade");
        int fadeIn = 0, fadeOut = 0;
        fade.FadeInCallback = () => fadeIn++;
        fade.FadeOutCallback = () => fadeOut++;
        // Both events are raised in the same frame, yet neither callback runs until the next
        // Host.Frame.
        fade.EndFadeIn();
        fade.EndFadeOut();
        Assert.Equal((0, 0), (fadeIn, fadeOut));
        Host.Frame();
        Assert.Equal((1, 1), (fadeIn, fadeOut));
    }

    [Fact]
    public void ShakerReturnsToItsPlace()
    {
        var shaker = Scenes.Add<TransformShaker>("Shaker");
        shaker.transform.position = new Vector3(1f, 2f, 3f);
        shaker.Shake();
        Host.Run(0.1f);
        // A tenth of a second into a shake, y has moved off 2.
        Assert.NotEqual(2f, shaker.transform.position.y);
        // After the other shake and 0.6 more seconds, the transform is back at exactly its
        // starting point.
        shaker.HigeShake();
        Host.Run(0.6f);
        Assert.Equal(new Vector3(1f, 2f, 3f), shaker.transform.position);
    }

    [Fact]
    public void ButtonsAndSlidersPlayTheirSE()
    {
        Host.Boot("Title");
        var button = Scenes.Add<ButtonEventReceiver>("TestButton");
        button.onClickPlaySEFilename = "se_button";
        var slider = Scenes.Add<SliderEventReceiver>("TestSlider");
        slider.onClickPlaySEFilename = "se_slider";
        // Click and Slide succeed only with a matching interactable control and an enabled
        // EventSystem, so the Title boot must supply one.
        Assert.True(Host.Click("TestButton"));
        Assert.True(Host.Slide("TestSlider", 0.5f));
        Assert.True(Logged("[audio] play se_button on SE"));
        Assert.True(Logged("[audio] play se_slider on SE"));
    }

    [Fact]
    public void ParticlesAreDestroyedAfterTheLongestLifetime()
    {
        var particle = Scenes.Add<ParticleSystem>("Particle");
        // The child lives 2 seconds against the parent's default 1, so the destroyer must wait for
        // the child: alive at 1.9, gone by 2.1.
        Scenes.Add<ParticleSystem>("Child", particle.transform).startLifetime = 2f;
        particle.gameObject.AddComponent<ParticleDestroyer>();
        Host.Run(1.9f);
        Assert.True(particle.gameObject);
        Host.Run(0.2f);
        Assert.False(particle.gameObject);
    }

    [Fact]
    public void HierarchyOrderMovesTheSibling()
    {
        var parent = Scenes.Obj("Parent").transform;
        Scenes.Obj("A", parent);
        Scenes.Obj("B", parent);
        var order = Scenes.Add<AnimateHierarchyOrder>("C", parent);
        // Order 0 moves C from last to first; siblingOrder 1.4 then lands it at index 1.
        order.UpdateOrder(0);
        Assert.Equal(0, order.transform.GetSiblingIndex());
        order.siblingOrder = 1.4f;
        order.UpdateOrder();
        Assert.Equal(1, order.transform.GetSiblingIndex());
    }

    [Fact]
    public void TitleClimbsThreeTimesThenStartsTheCanvas()
    {
        Host.Boot("Title");
        var times = new List<float>();
        // Frames are stepped one at a time up to 4.5 seconds, recording the time at which each new
        // climb trigger is logged.
        while (Time.time < 4.5f)
        {
            Host.Frame();
            if (Count("[trigger] TitleSaitou climb") > times.Count) times.Add(Time.time);
        }
        Assert.Equal(3, times.Count);
        // The three climbs come about 0.8 seconds apart, checked to one decimal place.
        Assert.Equal(0.8f, times[1] - times[0], 1);
        Assert.Equal(0.8f, times[2] - times[1], 1);
        Assert.True(Logged("[trigger] Canvas start"));
    }
}
