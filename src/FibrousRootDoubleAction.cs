/// <summary>
/// Makes every second hidden/shown pair zero-length, so after each enableTime showing the collider
/// hides for 0 s, reappears for 0 s, then hides for disableTime before the next full showing.
/// </summary>
public class FibrousRootDoubleAction : FibrousRootParent
{
    [UnityEngine.Header("表示時間")]
    public float enableTime;
    [UnityEngine.Header("非表示時間")]
    public float disableTime = 1.5f;

    public float firstOffsetTime;
    private bool doubleFlag;

    protected override float FirstOffsetTime()
    {
        return firstOffsetTime;
    }

    protected override float NextDisableTime()
    {
        if (doubleFlag)
        {
            doubleFlag = false;
            return disableTime;
        }
        else
        {
            doubleFlag = true;
            return 0;
        }
    }

    protected override float NextEnableTime()
    {
        // This reads the flag NextDisableTime has just toggled, so the result depends on the base
        // cycle alternating the two calls; true gives the zero-length showing.
        return doubleFlag ? 0 : enableTime;
    }
}
