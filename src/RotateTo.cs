/*
 * Turns this object to a rotation over a duration.
 */
using System.Collections;
using UnityEngine;

public class RotateTo : MonoBehaviour
{
    public void ChangeRotation(Quaternion rotation, float duration, EasingType easingType)
    {
        StartCoroutine(Rotate(rotation, duration, easingType));
    }

    IEnumerator Rotate(Quaternion to, float duration, EasingType easingType)
    {
        var from = transform.rotation;
        for (var t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            var e = easingType == EasingType.Smooth ? AnimationCurveExtensions.Smooth01.Evaluate(t) : t;
            transform.rotation = Quaternion.Lerp(from, to, e);
            yield return null;
        }
        transform.rotation = to;
    }
}
