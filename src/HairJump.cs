/*
 * Uses fixed durations, but the shown wait ends differently: after enableTime it sets the
 * animator's "jump" trigger and starts no further wait. eventHairJumpEnd forwards to
 * eventHairEndEnd.
 */
using System.Collections;
using UnityEngine;

public class HairJump : HairParent
{
    [Header("表示時間")]
    public float enableTime;
    [Header("非表示時間")]
    public float disableTime = 1.5f;
    [Header("初回非表示時間")]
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

    protected override IEnumerator WaitEnable(float interval)
    {
        yield return new WaitForSeconds(interval);
        hairAnimator.SetTrigger("jump");
    }

    public void eventHairJumpEnd()
    {
        eventHairEndEnd();
    }
}
