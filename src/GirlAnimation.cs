/*
 * Plays the goal sequence as a coroutine. The object travels from where it stood to
 * RadishTopPosition over about one second of smoothed frame time, arching upward on the way. At
 * the end a sound plays and the callback runs. The sunglasses methods each pick one of the two
 * textures and pass it to ChangeTexture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GirlAnimation : MonoBehaviour
{
    public Texture2D sunglassesNoneTexture;
    public Texture2D sunglassesTexture;

    public bool Fat
    {
        set
        {
        }
    }

    public void AnimationPlay(string animationName, int timesPlay = 0)
    {
    }

    public void LandAnimation()
    {
    }

    public void NextAnimation()
    {
    }

    public void JumpAnimation()
    {
    }

    public void AnimationPlay(string animationName, System.Action callback)
    {
    }

    public void Goal(System.Action callback)
    {
        StartCoroutine(GoalAnimation(callback));
    }

    private IEnumerator GoalAnimation(System.Action callback)
    {
        var fromPosition = transform.position;
        var lerp = 0f;
        while (lerp < 1f)
        {
            lerp += Time.smoothDeltaTime;
            // Vector2.Lerp clamps t, so an overshoot of lerp past 1 on the last frame still lands
            // on the target; assigning the Vector2 result to position sets z to 0.
            var pos = Vector2.Lerp(fromPosition, SingletonMonoBehaviour<RadishManager>.Instance.RadishTopPosition, lerp);
            // The arc height is sin(lerp·π)·3, which is 0 at the start, 3 units at lerp 0.5 and
            // about 0 at the end.
            transform.position = pos.AddY(Mathf.Sin(Mathf.Lerp(0, Mathf.PI, lerp)) * (3.0f / 2 + 1.5f));
            yield return null;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_clearSuta");
        callback();
    }

    public void AddSunglasses()
    {
        ChangeTexture(sunglassesTexture);
    }

    public void RemoveSunglasses()
    {
        ChangeTexture(sunglassesNoneTexture);
    }

    private void ChangeTexture(Texture2D texture)
    {
    }
}
