/*
 * Fixed-delay variant of the base cycle that fires "slow" in place of "start" and plays its own
 * sound under the same game state and height checks.
 */
using System.Collections;
using UnityEngine;

public class HairSlow : HairParent
{
	[Header("表示時間")]
	public float enableTime = 0f;

	[Header("初回非表示時間")]
	public float firstOffsetTime = 0f;

	[Header("非表示時間")]
	public float disableTime = 1.5f;

	protected override float FirstOffsetTime() { return firstOffsetTime; }

	protected override float NextDisableTime() { return disableTime; }

	protected override float NextEnableTime() { return enableTime; }

	protected override IEnumerator WaitDisable(float interval)
	{
		yield return new WaitForSeconds(interval);
		thisCollider.enabled = true;

		if (GameManager.Instance.GameState >= GameState.Main && GameManager.Instance.GameState < GameState.GoalEnding)
		{
			if (-Camera.main.orthographicSize <= transform.position.y && transform.position.y <= Camera.main.orthographicSize)
			{
				SoundManager.Instance.PlaySE("Sounds/SE/se_ke_slow");
			}
		}

		hairAnimator.SetTrigger("slow");
	}

	/// <summary>
	/// Forwarding to eventHairStartEnd schedules WaitEnable, so the slow phase leads into the usual
	/// "end" trigger.
	/// </summary>
	public void eventHairSlowEnd() { eventHairStartEnd(); }
}
