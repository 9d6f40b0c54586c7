/*
 * Fades the hair's material tint alpha between 0 and 0.5 instead of switching it instantly. After
 * each hidden wait, WaitDisable raises hairEnable and starts the shown wait. Update then adds 0.01
 * alpha per frame and, on reaching 0.5, clears the flag and enables the collider. When WaitEnable
 * later disables the collider, Update lowers alpha by 0.01 per frame toward 0.
 */
using System.Collections;
using UnityEngine;

public class HairGhost : HairParent
{
    [Header("表示時間")]
    public float enableTime;
    [Header("非表示時間")]
    public float disableTime = 1.5f;
    [Header("初回非表示時間")]
    public float firstOffsetTime;

    public SkinnedMeshRenderer hairC;

    /// <summary>
    /// Starts at 0.5, which is the fade's maximum, so the hair begins visible.
    /// </summary>
    private float tintColor_a = 0.5f;

    private bool hairEnable;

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

    private void Start()
    {
        hairAnimator.SetTrigger("ghost");
        coroutine = StartCoroutine(WaitDisable(FirstOffsetTime()));
    }

    private void Update()
    {
        // The fade step is per frame, not per second: going from 0 to 0.5 takes about 50 frames,
        // and enableTime counts from the start of that fade-in.
        if (!thisCollider.enabled && !hairEnable && tintColor_a > 0.0f)
        {
            tintColor_a -= 0.01f;
            hairC.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, tintColor_a));
        }
        else if (hairEnable)
        {
            if (tintColor_a < 0.5f)
            {
                tintColor_a += 0.01f;
                hairC.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, tintColor_a));
            }
            else
            {
                hairEnable = false;
                thisCollider.enabled = true;
            }
        }
    }

    protected override IEnumerator WaitDisable(float interval)
    {
        // 非表示 -> 表示までの時間待ち
        yield return new WaitForSeconds(interval);
        hairEnable = true;
        StopCoroutine(coroutine);
        coroutine = StartCoroutine(WaitEnable(NextEnableTime()));
    }

    protected override IEnumerator WaitEnable(float interval)
    {
        // 表示 -> 非表示までの時間待ち
        yield return new WaitForSeconds(interval);
        thisCollider.enabled = false;
        StopCoroutine(coroutine);
        coroutine = StartCoroutine(WaitDisable(NextDisableTime()));
    }
}
