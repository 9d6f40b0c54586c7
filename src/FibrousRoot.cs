/// <summary>
/// Returns fixed values to the base cycle: firstOffsetTime before the first appearance, then
/// enableTime shown and disableTime hidden on every later pass.
/// </summary>
public class FibrousRoot : FibrousRootParent
{
    [UnityEngine.Header("表示時間")]
    public float enableTime;
    [UnityEngine.Header("非表示時間")]
    public float disableTime = 1.5f;
    [UnityEngine.Header("初回非表示時間")]
    public float firstOffsetTime;

    protected override float FirstOffsetTime()
    {
        return firstOffsetTime;
    }

    protected override float NextDisableTime()
    {
        return disableTime;
    }

    protected override float NextEnableTime()
    {
        return enableTime;
    }
}
