/*
 * Relays the ends of fade animations to replaceable callbacks, each run one frame later by a
 * coroutine. Both callbacks start as empty actions, so an end event with nothing assigned does
 * nothing. EndFadeIn runs fadeInCallback and EndFadeOut runs fadeOutCallback.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// フェードのアニメーションの終了後に呼び出される関数
/// 暗転しているので、重い処理とかSEとかBGMとか画像切り替えとかそういう見えない処理を行う
/// </summary>
[RequireComponent(typeof(Animator))]
public class FadeEventReceiver : MonoBehaviour
{
    Animator animator;

    /// <summary>
    /// 暗転終了時に呼ばれる
    /// </summary>
    System.Action fadeInCallback = () => { };

    /// <summary>
    /// フェードイン終了時に呼ばれる
    /// </summary>
    System.Action fadeOutCallback = () => { };

    public System.Action FadeInCallback { set { this.fadeInCallback = value; } }
    public System.Action FadeOutCallback { set { this.fadeOutCallback = value; } }

    /// <summary>
    /// The Animator is fetched on first access and cached; RequireComponent keeps one on this
    /// object.
    /// </summary>
    public Animator Animator { get { return animator ?? (animator = GetComponent<Animator>()); } }

    public void EndFadeIn()
    {
        StartCoroutine(_EndFadeIn());
    }

    IEnumerator _EndFadeIn()
    {
        yield return null;  // フレーム終了まで待たないとアニメーションが終わってない扱いになる
        fadeInCallback();
    }

    public void EndFadeOut()
    {
        StartCoroutine(_EndFadeOut());
    }

    IEnumerator _EndFadeOut()
    {
        yield return null;  // フレーム終了まで待たないとアニメーションが終わってない扱いになる
        fadeOutCallback();
    }
}
