/// <summary>
/// Returns hidden and shown durations from two arrays in order, each index wrapping to zero once it
/// passes the end, so the sequences repeat independently.
/// </summary>
public class HairOrder : HairParent
{
    [UnityEngine.Header("非表示時間")]
    public float[] disableTime = new[] { 2.0f };
    [UnityEngine.Header("表示時間")]
    public float[] enableTime = new float[1];
    [UnityEngine.Header("初回非表示時間")]
    public float firstOffsetTime;

    private int disableIndex;
    private int enableIndex;

    protected override float FirstOffsetTime()
    {
        return firstOffsetTime;
    }

    protected override float NextDisableTime()
    {
        if (disableIndex >= disableTime.Length)
        {
            disableIndex = 0;
        }

        // For example, {1, 2, 4} yields 1, 2, 4, 1, …; an empty array throws
        // IndexOutOfRangeException.
        return disableTime[disableIndex++];
    }

    protected override float NextEnableTime()
    {
        if (enableIndex >= enableTime.Length)
        {
            enableIndex = 0;
        }

        return enableTime[enableIndex++];
    }
}
