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
        // The start rotation is taken once, so each frame lerps from it. The final assignment is
        // needed because Ease stops before passing 1.
        var from = transform.rotation;
        yield return MonoBehaviourExtensions.Ease(duration, easingType, e => transform.rotation = Quaternion.Lerp(from, to, e));
        transform.rotation = to;
    }
}
