/*
 * Scales this object to a local scale over a duration, then calls back.
 */
using System;
using System.Collections;
using UnityEngine;

public class LocalScaleTo : MonoBehaviour
{
    public void ChangeLocalScale(Vector3 scale, float duration, Action onEnd, EasingType easingType = EasingType.Linear)
    {
        StartCoroutine(Scale(scale, duration, onEnd, easingType));
    }

    IEnumerator Scale(Vector3 to, float duration, Action onEnd, EasingType easingType)
    {
        var from = transform.localScale;
        for (var t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            var e = easingType == EasingType.Smooth ? AnimationCurveExtensions.Smooth01.Evaluate(t) : t;
            transform.localScale = Vector3.Lerp(from, to, e);
            yield return null;
        }
        transform.localScale = to;
        onEnd();
    }
}
