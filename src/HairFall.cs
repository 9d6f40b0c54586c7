/*
 * Keeps fixed durations but replaces the end of the shown wait: after enableTime it fires the
 * animator's "fall" trigger. eventHairFallDisable turns the collider off, and eventHairFallEnd
 * forwards to eventHairEndEnd.
 */
using System.Collections;
using UnityEngine;

public class HairFall : HairParent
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
        // No further wait is started here, unlike FibrousRootParent, where the next one is
        // chained.
        yield return new WaitForSeconds(interval);
        hairAnimator.SetTrigger("fall");
    }

    public void eventHairFallDisable()
    {
        thisCollider.enabled = false;
    }

    public void eventHairFallEnd()
    {
        eventHairEndEnd();
    }
}
