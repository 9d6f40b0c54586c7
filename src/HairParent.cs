/*
 * Runs a timed hair cycle whose delays come from subclasses: WaitDisable enables the collider and
 * fires "start", eventHairStartEnd schedules WaitEnable, which fires "end", and eventHairEndEnd
 * schedules WaitDisable again. Each event method stops the stored coroutine before starting the
 * next, so one timer runs at a time.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
public abstract class HairParent : MonoBehaviour
{
	public Animator hairAnimator;
	protected Collider thisCollider;
	public SpriteRenderer hairHole;
	protected Coroutine coroutine;

	[Header("最小サイズ")]
	public float randomScaleMin = 0.8f;

	[Header("最大サイズ")]
	public float randomScaleMax = 1.5f;

	[Header("最大左ズラし")]
	[Range(-0.2f, 0f)]
	public float randomPositionLeft = -0.1f;

	[Header("最大右ズラし")]
	[Range(0f, 0.2f)]
	public float randomPositionRight = 0.1f;

	[Header("穴scale")]
	[Range(0f, 1f)]
	public float randomHoleScaleMax = 1.0f;

	protected abstract float FirstOffsetTime();
	protected abstract float NextDisableTime();
	protected abstract float NextEnableTime();

	private void Awake()
	{
		thisCollider = GetComponentInChildren<Collider>();

		// A zero hole max skips the randomizing, but the -3.6 x shift is applied in both branches;
		// with the default ±0.1 range the final shift falls between -3.7 and -3.5.
		if (randomHoleScaleMax > 0f)
		{
			float randomScale = Random.Range(randomScaleMin, randomScaleMax);
			transform.SetLocalScale(randomScale);
			// Dividing by the parent scale keeps the hole's size fixed: a parent scale of 1.25
			// with a max of 1.0 gives a hole local scale of 0.8.
			hairHole.transform.SetLocalScale(randomHoleScaleMax / randomScale);

			// ランダムx軸シフト
			transform.AddPositionX(Random.Range(Mathf.Min(randomPositionLeft, 0), randomPositionRight) - 3.6f);
		}
		else
		{
			transform.AddPositionX(-3.6f);
		}
	}

	private void Start()
	{
		coroutine = StartCoroutine(WaitDisable(FirstOffsetTime()));
	}

	protected virtual IEnumerator WaitDisable(float interval)
	{
		yield return new WaitForSeconds(interval);
		thisCollider.enabled = true;

		if (GameManager.Instance.GameState >= GameState.Main && GameManager.Instance.GameState < GameState.GoalEnding)
		{
			// The sound plays only when y lies within ±orthographicSize of world zero, not of the
			// camera position.
			if (-Camera.main.orthographicSize <= transform.position.y && transform.position.y <= Camera.main.orthographicSize)
			{
				SoundManager.Instance.PlaySE("Sounds/SE/se_hairAppear");
			}
		}

		hairAnimator.SetTrigger("start");
	}

	protected virtual IEnumerator WaitEnable(float interval)
	{
		yield return new WaitForSeconds(interval);

		hairAnimator.SetTrigger("end");
	}

	public void ImmidiateEnable()
	{
		StopCoroutine(coroutine);
		coroutine = StartCoroutine(WaitDisable(0f));
	}

	public void eventHairStartEnd()
	{
		StopCoroutine(coroutine);
		coroutine = StartCoroutine(WaitEnable(NextEnableTime()));
	}

	public void eventHairEndEnd()
	{
		StopCoroutine(coroutine);
		coroutine = StartCoroutine(WaitDisable(NextDisableTime()));
	}

	#region 終了処理

	public void DestroyHair()
	{
		// Removes the Animator and every grandchild except hair_hole ones, then this component,
		// which stops the cycle's coroutines.
		Destroy(GetComponent<Animator>());

		foreach (Transform child in transform)
		{
			foreach (Transform grandchild in child)
			{
				if (!grandchild.name.Contains("hair_hole"))
				{
					Destroy(grandchild.gameObject);
				}
			}

			child.localScale = Vector3.one;
		}

		Destroy(this);
	}
	#endregion
}
