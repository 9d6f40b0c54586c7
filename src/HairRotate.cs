/*
 * Uses fixed inspector delays and, in place of "start", sets the rotateLeft bool and then the
 * "rotate" trigger, with no sound.
 */
using System.Collections;
using UnityEngine;

public class HairRotate : HairParent
{
	[Header("表示時間")]
	public float enableTime = 0f;

	[Header("初回非表示時間")]
	public float firstOffsetTime = 0f;

	[Header("左回転")]
	public bool left = false;

	[Header("非表示時間")]
	public float disableTime = 1.5f;

	protected override float FirstOffsetTime() { return firstOffsetTime; }

	protected override float NextDisableTime() { return disableTime; }

	protected override float NextEnableTime() { return enableTime; }

	protected override IEnumerator WaitDisable(float interval)
	{
		yield return new WaitForSeconds(interval);
		thisCollider.enabled = true;

		// Set before the trigger so the direction is already in place when the transition fires.
		hairAnimator.SetBool("rotateLeft", left);
		hairAnimator.SetTrigger("rotate");
	}
}
