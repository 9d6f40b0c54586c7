/*
 * Fixed-delay variant that inserts a pause: WaitEnable fires "stop", and eventHairStopEnd waits
 * stopTime before firing "end".
 */
using System.Collections;
using UnityEngine;

public class HairStop : HairParent
{
	[Header("表示時間")]
	public float enableTime = 0f;

	[Header("初回非表示時間")]
	public float firstOffsetTime = 0f;

	[Header("非表示時間")]
	public float disableTime = 1.5f;

	[Header("ストップ時間")]
	public float stopTime = 0.5f;

	protected override float FirstOffsetTime() { return firstOffsetTime; }

	protected override float NextDisableTime() { return disableTime; }

	protected override float NextEnableTime() { return enableTime; }
	
	protected override IEnumerator WaitEnable(float interval)
	{
		yield return new WaitForSeconds(interval);

		hairAnimator.SetTrigger("stop");
	}

	private IEnumerator stopEnable(float interval)
	{
		yield return new WaitForSeconds(interval);

		hairAnimator.SetTrigger("end");
	}

	public void eventHairStopEnd()
	{
		StopCoroutine(coroutine);
		// Replaces the current coroutine; with the default 0.5, "end" fires half a second after
		// this call.
		coroutine = StartCoroutine(stopEnable(stopTime));
	}
}
