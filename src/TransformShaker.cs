/*
 * Bobs this transform vertically in a decaying sine wave, with a normal and a smaller preset.
 */
using UnityEngine;
using System.Collections;

public class TransformShaker : MonoBehaviour
{
    public float distanceY = 1;
    public float shakeTime = 0.5f;
    public int shakeCount = 3;

    public float higeDistanceY = 0.5f;
    public float higeShakeTime = 0.2f;
    public int higeShakeCount = 2;

    Vector3 position;
    int shaking;

    public void Shake()
    {
        StartCoroutine(Lerp(distanceY, shakeTime, shakeCount));
    }

    public void HigeShake()
    {
        StartCoroutine(Lerp(higeDistanceY, higeShakeTime, higeShakeCount));
    }

    IEnumerator Lerp(float _distance, float _time, int _count)
    {
        // The counter lets shakes overlap: the first records the rest position and the last to
        // finish puts it back.
        if (shaking++ == 0) position = transform.position;
        float t = 0;
        while (t < 1)
        {
            t += Time.smoothDeltaTime / _time;
            // Gives _count full cycles while the amplitude falls linearly to 0; defaults give 3
            // cycles in about 0.5 s starting at 1 unit.
            float angle = Mathf.Lerp(0, 2 * Mathf.PI * _count, t);
            float _distanceY = Mathf.Lerp(_distance, 0, t);
            transform.SetPositionY(position.y + Mathf.Sin(angle) * _distanceY);
            yield return null;
        }

        if (--shaking == 0) transform.position = position;
    }
}
