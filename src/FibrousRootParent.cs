/*
 * Drives a collider through an endless hidden/shown cycle on coroutines, with each duration
 * supplied by the subclass overrides. Awake passes a random scale and x offset once. Start begins
 * with a hidden wait of FirstOffsetTime, and from then on WaitDisable and WaitEnable start each
 * other. Each step stores the new coroutine in one field so that ImmidiateEnable can stop the
 * pending wait and show the collider at once. A sound plays on each appearance while the game
 * state is from Main up to, but not including, GoalEnding.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
public abstract class FibrousRootParent : MonoBehaviour
{
    [Header("最小サイズ")]
    public float randomScaleMin = 0.8f;
    [Header("最大サイズ")]
    public float randomScaleMax = 1.5f;
    [Range(-0.2f, 0)]
    [Header("最大左ズラし")]
    public float randomPositionLeft = -0.1f;
    [Range(0, 0.2f)]
    [Header("最大右ズラし")]
    public float randomPositionRight = 0.1f;

    private Collider thisCollider;
    private Coroutine coroutine;

    protected abstract float FirstOffsetTime();
    protected abstract float NextDisableTime();
    protected abstract float NextEnableTime();

    private void Awake()
    {
        thisCollider = GetComponent<Collider>();
        transform.SetLocalScale(UnityEngine.Random.Range(randomScaleMin, randomScaleMax));
        // The left bound moves 0.02 toward zero but is capped at 0: -0.1 gives Range(-0.08, 0.1),
        // and -0.01 gives Range(0, 0.1).
        transform.AddPositionX(UnityEngine.Random.Range(Mathf.Min(randomPositionLeft + 0.02f, 0), randomPositionRight));
    }

    private void Start()
    {
        coroutine = StartCoroutine(WaitDisable(FirstOffsetTime()));
    }

    private IEnumerator WaitDisable(float interval)
    {
        // 非表示 -> 表示までの時間待ち
        yield return new WaitForSeconds(interval);
        thisCollider.enabled = true;
        if (SingletonMonoBehaviour<GameManager>.Instance.GameState >= GameState.Main && SingletonMonoBehaviour<GameManager>.Instance.GameState < GameState.GoalEnding)
        {
            // World y is compared with ±orthographicSize, the view's half height measured from y =
            // 0.
            if (-Camera.main.orthographicSize <= transform.position.y && transform.position.y <= Camera.main.orthographicSize)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_hairAppear");
            }
        }
        coroutine = StartCoroutine(WaitEnable(NextEnableTime()));
    }

    private IEnumerator WaitEnable(float interval)
    {
        // 表示 -> 非表示までの時間待ち
        yield return new WaitForSeconds(interval);
        thisCollider.enabled = false;
        coroutine = StartCoroutine(WaitDisable(NextDisableTime()));
    }

    /// <summary>
    /// プレイヤーに反応して即表示実行
    /// </summary>
    public void ImmidiateEnable()
    {
        // This stops whichever wait is pending; the zero-length restart then continues the normal
        // cycle.
        StopCoroutine(coroutine);
        coroutine = StartCoroutine(WaitDisable(0));
    }
}
