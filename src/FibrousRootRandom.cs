/// <summary>
/// Draws each duration at random: the first hidden wait from 0 to disableTimeMin, later hidden
/// waits between disableTimeMin and disableTimeMax, and shown spans between enableTimeMin and
/// enableTimeMax.
/// </summary>
public class FibrousRootRandom : FibrousRootParent
{
    [UnityEngine.Header("最短表示時間")]
    public float enableTimeMin;
    [UnityEngine.Header("最長表示時間")]
    public float enableTimeMax;
    [UnityEngine.Header("最短非表示時間")]
    public float disableTimeMin = 1.5f;
    [UnityEngine.Header("最長非表示時間")]
    public float disableTimeMax = 2.5f;

    protected override float FirstOffsetTime()
    {
        return UnityEngine.Random.Range(0.0f, disableTimeMin);
    }

    protected override float NextDisableTime()
    {
        return UnityEngine.Random.Range(disableTimeMin, disableTimeMax);
    }

    protected override float NextEnableTime()
    {
        return UnityEngine.Random.Range(enableTimeMin, enableTimeMax);
    }
}
