/*
 * Picks each delay at random: the first within [0, disableTimeMin], hidden time within the disable
 * range, and shown time within the enable range, which is zero by default.
 */
using UnityEngine;

public class HairRandom: HairParent
{
	[Header("最短表示時間")]
	public float enableTimeMin = 0f;

	[Header("最長表示時間")]
	public float enableTimeMax = 0f;

	[Header("最短非表示時間")]
	public float disableTimeMin = 1.5f;

	[Header("最長非表示時間")]
	public float disableTimeMax = 2.5f;

	protected override float FirstOffsetTime() { return Random.Range(0f, disableTimeMin); }

	protected override float NextDisableTime() { return Random.Range(disableTimeMin, disableTimeMax); }

	protected override float NextEnableTime() { return Random.Range(enableTimeMin, enableTimeMax); }
}
