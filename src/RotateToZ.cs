/*
 * Turns this object about Z by an added angle over a duration.
 */
using System.Collections;
using UnityEngine;

public class RotateToZ : MonoBehaviour
{
    /// <summary>
    /// 今の角度にangleを足した角度まで回す
    /// </summary>
    public void ChangeRotation(float angle, float duration, EasingType easingType)
    {
        StartCoroutine(Rotate(angle, duration, easingType));
    }

    IEnumerator Rotate(float angle, float duration, EasingType easingType)
    {
        var from = transform.localEulerAngles.z;
        for (var t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            var e = easingType == EasingType.Smooth ? AnimationCurveExtensions.Smooth01.Evaluate(t) : t;
            transform.SetLocalEulerAnglesZ(from + angle * e);
            yield return null;
        }
        transform.SetLocalEulerAnglesZ(from + angle);
    }
}
