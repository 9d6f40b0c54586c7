/*
 * Calls an action on the next frame or after some seconds, on a coroutine of the behaviour; and
 * the eased 0-1 progress that the tweens (RotateTo, RotateToZ, LocalScaleTo) apply each frame.
 */
using System;
using System.Collections;
using UnityEngine;

static class MonoBehaviourExtensions
{
    public static void CallWaitForOneFrame(this MonoBehaviour behaviour, Action action)
    {
        behaviour.StartCoroutine(WaitForOneFrame(action));
    }

    public static void CallWaitForSeconds(this MonoBehaviour behaviour, float seconds, Action action)
    {
        behaviour.StartCoroutine(WaitForSeconds(seconds, action));
    }

    /// <summary>
    /// duration秒かけて、0から1へ進む値をeasingTypeで緩急をつけて毎フレームstepに渡す（1は渡さない）
    /// </summary>
    public static IEnumerator Ease(float duration, EasingType easingType, Action<float> step)
    {
        for (var t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            step(easingType == EasingType.Smooth ? AnimationCurveExtensions.Smooth01.Evaluate(t) : t);
            yield return null;
        }
    }

    static IEnumerator WaitForOneFrame(Action action)
    {
        yield return null;
        action();
    }

    static IEnumerator WaitForSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
