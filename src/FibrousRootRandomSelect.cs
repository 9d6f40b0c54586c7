/// <summary>
/// Picks each duration uniformly from the inspector arrays; the int Range overload excludes its
/// upper bound, so every index is in range.
/// </summary>
public class FibrousRootRandomSelect : FibrousRootParent
{
    [UnityEngine.Header("非表示時間")]
    public float[] disableTime;
    [UnityEngine.Header("表示時間")]
    public float[] enableTime;

    protected override float FirstOffsetTime()
    {
        // The first hidden wait is a random fraction of one randomly chosen entry.
        return UnityEngine.Random.Range(0.0f, disableTime[UnityEngine.Random.Range(0, disableTime.Length)]);
    }

    protected override float NextDisableTime()
    {
        return disableTime[UnityEngine.Random.Range(0, disableTime.Length)];
    }

    protected override float NextEnableTime()
    {
        return enableTime[UnityEngine.Random.Range(0, enableTime.Length)];
    }
}
