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
        yield return MonoBehaviourExtensions.Ease(duration, easingType, e => transform.SetLocalEulerAnglesZ(from + angle * e));
        transform.SetLocalEulerAnglesZ(from + angle);
    }
}
