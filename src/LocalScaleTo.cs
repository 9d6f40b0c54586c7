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
        yield return MonoBehaviourExtensions.Ease(duration, easingType, e => transform.localScale = Vector3.Lerp(from, to, e));
        transform.localScale = to;
        onEnd();
    }
}
