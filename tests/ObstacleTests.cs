/*
 * Stage obstacles through the Stage scene and the example's prefabs: hair and root cycles, sensors,
 * continue, gorilla, items and zones, sparrows, the stage skip and the girl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the Stage scene on a chosen stage, then spawns stage blocks, items and zones and moves
/// them onto or away from the player's Saitou, checking the effects in the host log and component
/// state. Play must run first: it clears earlier stages, selects and boots the stage, taps once,
/// and keeps the Saitou that At measures from. Spawn puts a block far from play and returns one
/// part, and Place moves that part's collider centre to a point. Record steps single frames to
/// collect timed log lines, and Heard counts played clips.
/// </summary>
public class ObstacleTests : GameTest
{
    /// <summary>
    /// Set by Play and read by At, Hit and the item checks.
    /// </summary>
    Saitou saitou;

    void Play(int stage, int cleared = 0)
    {
        // Stages before the given count are cleared before boot; the skip test uses this with the
        // stage index to decide whether Skip is offered.
        for (var i = 0; i < cleared; i++) GameDataManager.GameData.stages[i].StageState = StageState.Cleared;
        LocalCacheManager.Save(Const.SelectStageTag, GameDataManager.GameData.stages[stage]);
        Host.Boot("Stage");
        Host.Tap();
        saitou = GameManager.Instance.saitou;
    }

    /// <summary>A stage block instance far from the play, its T (by exact type).</summary>
    static T Spawn<T>(string block, Func<T, bool> which = null) where T : Component
    {
        var b = Object.Instantiate(Resources.Load<GameObject>("StageBlocks/" + block));
        // Put far off at x 100 so no part touches the Saitou until Place moves it.
        b.transform.position = new Vector3(100f, 50f, 0f);
        Host.Frame();
        // Without a filter, the first child whose exact type is T is returned, passing over
        // subclasses; a filter replaces that type test.
        return b.GetComponentsInChildren<T>().First(c => which?.Invoke(c) ?? c.GetType() == typeof(T));
    }

    /// <summary>Moves the object so that its collider's centre is at the point.</summary>
    static void Place(Component c, Vector3 at)
    {
        var box = c.GetComponentInChildren<BoxCollider>();
        // Shifts by the gap between the point and the collider's world centre, so a collider
        // offset inside the prefab still lands centred on the point.
        c.transform.position += at - box.transform.TransformPoint(box.center);
    }

    Vector3 At(float dy) { return saitou.transform.position + new Vector3(0f, dy, 0f); }

    static List<(float t, string line)> Record(float seconds, string prefix, Action each = null)
    {
        var list = new List<(float, string)>();
        // Runs seconds*60 frames, so 12 seconds is 720. Each new log line with the prefix is kept
        // with the time it appeared, the prefix cut off.
        for (int i = 0, n = Mathf.RoundToInt(seconds * 60f); i < n; i++)
        {
            var from = Host.Log.Count;
            Host.Frame();
            each?.Invoke();
            list.AddRange(Host.Log.Skip(from).Where(l => l.StartsWith(prefix)).Select(l => (Host.Now, l.Substring(prefix.Length))));
        }
        return list;
    }

    /// <summary>
    /// The space after the clip name keeps a clip whose name extends this one from being counted.
    /// </summary>
    static int Heard(string clip) { return Host.Log.Count(l => l.StartsWith("[audio] play " + clip + " ")); }

    [Fact]
    public void HairKindsCycleWithTheirOwnTriggers()
    {
        Play(0);
        foreach (var n in new[] { 1, 2, 3, 4 })
            Object.Instantiate(Resources.Load<GameObject>("StageBlocks/StageBlock" + n)).transform.position = new Vector3(100f, 20f * n, 0f);
        var ghost = Object.FindObjectOfType<HairGhost>().GetComponentInChildren<Collider>();
        var ghostShows = 0;
        var ghostWas = false;
        // The callback counts each time the ghost's collider turns on or off.
        var log = Record(12f, "[trigger] Hair", () => { if (ghost.enabled != ghostWas) { ghostWas = ghost.enabled; ghostShows++; } });
        var cycles = new Dictionary<string, string>
        {
            ["Normal"] = "start end", ["Fall"] = "start fall", ["Jump"] = "start jump", ["Lose"] = "start lose",
            ["Rotate"] = "rotate end", ["Slow"] = "slow end", ["Stop"] = "start stop end", ["Random"] = "start end",
            ["RandomSlow"] = "slow end", ["RandomStop"] = "start stop end", ["Order"] = "start end", ["Ghost"] = "ghost",
        };
        foreach (var kind in cycles)
        {
            var seen = log.Where(x => x.line.StartsWith(kind.Key + " ")).Select(x => x.line.Substring(kind.Key.Length + 1)).ToList();
            var cycle = kind.Value.Split(' ');
            // Every kind but Ghost must run at least two full cycles in 12 seconds, and each seen
            // trigger must match the cycle at its position.
            Assert.True(seen.Count >= (kind.Key == "Ghost" ? 1 : 2 * cycle.Length), kind.Key + ": " + string.Join(",", seen));
            Assert.Equal(Enumerable.Range(0, seen.Count).Select(i => cycle[i % cycle.Length]), seen);
        }
        Assert.True(ghostShows >= 2);

        // Times between successive triggers of one kind.
        List<float> Gaps(string kind) =>
            log.Where(x => x.line.StartsWith(kind + " ")).Select(x => x.t).Zip(log.Where(x => x.line.StartsWith(kind + " ")).Skip(1), (a, b) => b.t - a).ToList();
        // shown: clip 0.3 + enable time, hidden: clip 0.3 + disable time
        var random = Gaps("Random");
        // Even gaps are shown spans and odd gaps hidden spans, so the shown ones sit a second
        // lower at both ends of the range.
        Assert.All(random.Where((g, i) => i % 2 == 0), g => Assert.InRange(g, 0.78f, 1.82f));
        Assert.All(random.Where((g, i) => i % 2 == 1), g => Assert.InRange(g, 1.78f, 2.82f));
        var order = Gaps("Order");
        // Order repeats four fixed gaps, each allowed 0.04 seconds, a little over two frames at 60
        // per second.
        var expected = new[] { 0.8f, 1.3f, 1.3f, 2.3f };
        Assert.All(order.Select((g, i) => (g, i)), x => Assert.InRange(x.g, expected[x.i % 4] - 0.04f, expected[x.i % 4] + 0.04f));
    }

    [Theory]
    [InlineData("StageBlock1", typeof(HairSensor), false)]
    [InlineData("StageBlock2", typeof(HairSensorJustOnce), true)]
    [InlineData("StageBlock1", typeof(FibrousRootSensor), false)]
    [InlineData("StageBlock4", typeof(FibrousRootSensorJustOnce), true)]
    public void SensorShowsItsObstacleAtOnceWhenTheSaitouPasses(string block, Type type, bool once)
    {
        Play(0);
        // Found by exact sensor type, since a block may hold both a sensor and its just-once
        // variant.
        var sensor = Spawn<MonoBehaviour>(block, c => c.GetType() == type);
        // The just-once sensors are read through their base types here, so hairNormal or
        // fibrousRoot is reached from either.
        var target = sensor is HairSensor hs ? (Component)hs.hairNormal : ((FibrousRootSensor)sensor).fibrousRoot;
        target.transform.position = new Vector3(100f, 0f, 0f); // in view, so it is heard when it shows
        Host.Run(1f);
        // Still hidden a second after spawn, before any pass.
        Assert.False(target.GetComponentInChildren<Collider>().enabled);
        // Each pass places the sensor just above the Saitou, then 20 away. A repeating sensor
        // sounds on both passes, a just-once one only on the first.
        for (var pass = 1; pass <= 2; pass++)
        {
            Place(sensor, At(0.3f));
            Host.Frame();
            Host.Frame();
            Assert.True(target.GetComponentInChildren<Collider>().enabled);
            Assert.Equal(once ? 1 : pass, Heard("se_hairAppear"));
            Place(sensor, At(20f));
            Host.Frame();
        }
    }

    [Fact]
    public void FibrousRootShowsAndHidesAtItsTimes()
    {
        Play(0);
        var collider = Spawn<FibrousRootOrder>("StageBlock3").GetComponent<Collider>();
        var from = Host.Now;
        var changes = new List<float>();
        for (var i = 0; i < 6 * 60; i++)
        {
            Host.Frame();
            // A change is recorded whenever the collider differs from the state the count implies:
            // even counts mean hidden, odd counts shown.
            if (collider.enabled != (changes.Count % 2 == 1)) changes.Add(Host.Now - from);
        }
        // first offset 1, then shown 0.5, hidden 1, shown 1, hidden 2
        var expected = new[] { 1f, 0.5f, 1f, 1f, 2f };
        Assert.Equal(expected.Length, changes.Count);
        // Each change time minus the one before, the first taken from zero, gives the spans to
        // match.
        var gaps = changes.Zip(changes.Prepend(0f), (t, before) => t - before);
        Assert.All(gaps.Zip(expected), x => Assert.InRange(x.First, x.Second - 0.04f, x.Second + 0.04f));
    }

    /// <summary>A shown hair put on the saitou: the continue animation, then the dialog.</summary>
    HairParent Hit()
    {
        // Picks the part named HairNormal among the block's HairNormal components.
        var hair = Spawn<HairNormal>("StageBlock1", h => h.name == "HairNormal");
        // 0.1 seconds lets the hair show before it reaches the Saitou; 1.2 seconds covers the
        // continue animation up to the dialog.
        Host.Run(0.1f);
        Place(hair, At(0f));
        Host.Run(1.2f);
        return hair;
    }

    static void Ended(string state)
    {
        // Any StageEnd analytics line whose text contains the given state passes.
        Assert.Contains(Host.Log, l => l.StartsWith("[analytics] StageEnd") && l.Contains("State=" + state));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HairHitAsksToContinue(bool yes)
    {
        // Stage index 5 has a gorilla, whose height the continue is checked against.
        Play(5);
        var gorilla = Object.FindObjectOfType<Gorilla>();
        var from = gorilla.transform.position.y;
        var hair = Hit();
        Assert.Equal(GameState.Continue, GameManager.Instance.GameState);
        Assert.True(Host.Click(yes ? "OK" : "Cancel"));
        Host.Run(2.5f);
        if (yes)
        {
            Assert.Equal(GameState.Main, GameManager.Instance.GameState);
            Assert.Null(hair.GetComponentInChildren<Collider>());
            // Continuing removes the hair's collider and drops the gorilla 5 below where it
            // started, to one decimal place.
            Assert.Equal(from - 5f, gorilla.transform.position.y, 1);
            // After the continue, a tap makes the gorilla climb again, and a second hit fails the
            // stage without another offer.
            Host.Tap();
            Assert.True(gorilla.GetComponent<Animator>().GetBool("Climb"));
            Hit();
        }
        Assert.Equal(GameState.FailedResult, GameManager.Instance.GameState);
        Ended(yes ? "FailedContinueObstacle" : "FailedObstacle");
    }

    [Fact]
    public void GorillaClimbsFromTheSecondBlockAndItsHitFails()
    {
        Play(5);
        var radish = RadishManager.Instance;
        var gorilla = Object.FindObjectOfType<Gorilla>();
        // Until the second block has scrolled, each half-unit scroll lowers the gorilla by the
        // same amount, so it rides with the blocks.
        while (radish.ScrollRadishCount < 2)
        {
            var y = gorilla.transform.position.y;
            radish.Scroll(0.5f);
            Host.Frame();
            if (radish.ScrollRadishCount < 2) Assert.Equal(y - 0.5f, gorilla.transform.position.y, 3);
        }
        // Placed 1.5 below the Saitou it hits him, and its height then holds while the dialog
        // waits.
        Place(gorilla, At(-1.5f));
        Host.Run(1.5f);
        var waiting = gorilla.transform.position.y;
        Host.Run(4f);
        Assert.Equal(waiting, gorilla.transform.position.y);
        Assert.True(Host.Click("Cancel"));
        Host.Run(1.5f);
        Ended("FailedGorilla");
    }

    [Theory]
    [InlineData("StageBlock1", typeof(ItemDarkness), "se_saitou_dark")]
    [InlineData("StageBlock1", typeof(ItemFHair), "se_saitou_hair")]
    [InlineData("StageBlock2", typeof(ItemWave), "se_saitou_ohmygod")]
    [InlineData("StageBlock2", typeof(ItemConfusion), "se_saitou_ohmygod")]
    [InlineData("StageBlock3", typeof(ItemBadWithDirections), "se_saitou_rotate")]
    [InlineData("StageBlock3", typeof(ItemFat), "se_saitou_fat")]
    [InlineData("StageBlock4", typeof(ItemSlip), "se_ojyamaGet")]
    public void ItemStartsItsAilmentUntilTheSaitouClimbsItsEffectHeight(string block, Type type, string se)
    {
        Play(0);
        var item = Spawn<MonoBehaviour>(block, c => c.GetType() == type);
        // effectHeight is set to 1 through reflection so that one tap's climb ends the ailment, as
        // checked below.
        type.GetField("effectHeight").SetValue(item, 1f);
        // Each ailment is judged by the object it turns on; for ItemSlip, the default arm, it is
        // active while gravity is weaker than -9.81.
        bool Active() => Object.FindObjectOfType<StatusAilment>() != null && item switch
        {
            ItemDarkness => Object.FindObjectOfType<Darkness>().sanglass.enabled,
            ItemFHair => Object.FindObjectOfType<FHair>().bigHair.enabled,
            ItemWave => Object.FindObjectOfType<Wave>().cameraFilter.enabled,
            ItemConfusion => Object.FindObjectOfType<Confusion>().cameraFilter.enabled,
            ItemBadWithDirections => Camera.main.transform.eulerAngles.z is > 1f and < 359f,
            ItemFat => Object.FindObjectOfType<Overweight>().sudou.activeSelf,
            _ => saitou.gravity > -9.81f,
        };
        Assert.False(Active());
        Place(item, At(0f));
        Host.Frame();
        // Every item plays se_ojyamaGet once when taken, plus its own clip, which for ItemSlip is
        // the same one.
        Assert.Equal(1, Heard("se_ojyamaGet"));
        Assert.True(Heard(se) >= 1);
        Host.Run(1.5f);
        Assert.True(Active());
        Host.Tap();
        Host.Run(1.5f);
        Assert.False(Active());
    }

    [Theory]
    [InlineData("StatusAilmentBlockRoughness")]
    [InlineData("StatusAilmentBlockSlip")]
    public void ZoneChangesTheClimbWhileTheSaitouIsInside(string name)
    {
        Play(0);
        // The climb height of one tap, read 0.3 seconds in, then three seconds to settle before
        // the next measure.
        float Climb()
        {
            Host.Tap();
            Host.Run(0.3f);
            var height = saitou.ClimbHeight;
            Host.Run(3f);
            return height;
        }
        var outside = Climb();
        var zone = Object.Instantiate(Resources.Load<GameObject>("StatusAilmentBlocks/" + name)).transform;
        Place(zone, At(1f));
        Host.Frame();
        var inside = Climb();
        Place(zone, At(20f));
        Host.Frame();
        // Inside the zone the climb must differ from outside by more than 10 percent either way;
        // back outside it must match to two decimals.
        Assert.NotInRange(inside / outside, 0.9f, 1.1f);
        Assert.Equal(outside, Climb(), 2);
    }

    [Fact]
    public void SparrowsComeByHeightAndBySpawnerAndFlyAcross()
    {
        Play(20);
        var radish = RadishManager.Instance;
        // Scrolls half a unit per frame until the first sparrow appears by height.
        while (!Object.FindObjectOfType<Sparrow>())
        {
            radish.Scroll(0.5f);
            Host.Frame();
        }
        // The first sparrow must come by 4 plus half of 26.72, give or take half a unit: between
        // 17.36 and 17.86.
        Assert.InRange(radish.TotalScrollHeight, 4f + (30.72f - 4f) / 2f, 4.5f + (30.72f - 4f) / 2f);
        var sparrow = Object.FindObjectOfType<Sparrow>();
        Host.Run(6f);
        // A destroyed Unity object compares as false, so the sparrow is gone after flying across.
        Assert.False(sparrow);
        var heard = Heard("se_takashi_piyo");
        Assert.True(heard >= 1);
        var spawner = Spawn<SparrowSpawner>("StageBlock3");
        Place(spawner, At(0f));
        Host.Frame();
        // A spawner touching the Saitou destroys itself and releases a sparrow.
        Assert.False(spawner);
        Assert.True(Object.FindObjectOfType<Sparrow>());
        Host.Run(6f);
        Assert.False(Object.FindObjectOfType<Sparrow>());
        Assert.True(Heard("se_takashi_piyo") > heard);
    }

    [Theory]
    [InlineData(1, 1, "[scene] load StageSelect")]
    [InlineData(5, 5, "[trigger] Transition start")]
    [InlineData(1, 0, null)]
    public void SkipAfterAFullMoviePassesTheStage(int cleared, int stage, string then)
    {
        Play(stage, cleared);
        Hit();
        Host.Click("Cancel");
        Host.Run(1.5f);
        // Skip is offered only when then is set; for stage index 0 after one clear it is not, and
        // the test ends there.
        Assert.Equal(then != null, Host.Click("Skip"));
        if (then == null) return;
        // Opening the skip dialog hides the rectangle ad, and cancelling shows it again.
        Assert.Equal("[ad] rectangle hide", Host.Log.Last(l => l.StartsWith("[ad]")));
        Assert.True(Host.Click("SkipCancel"));
        Assert.Equal("[ad] rectangle show", Host.Log.Last(l => l.StartsWith("[ad]")));
        Assert.True(Host.Click("Skip"));
        // While the movie ad fails, OK leaves the stage unskipped and time at normal speed. The
        // second OK plays it, so two movie calls are logged.
        Maio.failing = true;
        Assert.True(Host.Click("SkipOK"));
        Host.Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Maio.failing = false;
        Assert.True(Host.Click("SkipOK"));
        Host.Run(2f);
        Assert.Equal(2, Host.Log.Count(l => l.StartsWith("[ad] movie")));
        Assert.Equal(StageState.Skipped, GameDataManager.GameData.stages[stage].StageState);
        Ended("Skipped");
        Assert.Contains(then, Host.Log);
    }

    [Fact]
    public void GirlClimbsClingsAndLands()
    {
        Play(0);
        var girl = Object.Instantiate(Resources.Load<GameObject>("Girl")).GetComponent<Girl>();
        girl.transform.position = new Vector3(3f, -3f, 0f);
        Host.Frame();
        // Climbing is under way after 0.3 seconds and turns to Withstand with its particle by 0.7,
        // then the girl stands again at her starting height of -3.
        girl.Climb();
        Host.Run(0.3f);
        Assert.Equal(GirlState.Climb, girl.GirlState);
        Assert.True(girl.transform.position.y > -2.5f);
        Host.Run(0.4f);
        Assert.Equal(GirlState.Withstand, girl.GirlState);
        Assert.True(Logged("[play] GirlWithstand particle"));
        Host.Run(2f);
        Assert.Equal(GirlState.Stand, girl.GirlState);
        Assert.Equal(-3f, girl.transform.position.y, 3);
    }
}
