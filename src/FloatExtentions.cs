/*
 * Formats a duration in seconds as a minutes/seconds string, with an hours prefix only when there
 * is a whole hour.
 */
using UnityEngine;
using System;

static class FloatExtentions
{
	public static string ToTimeString(this float f)
	{
		var ts = TimeSpan.FromSeconds(f);
		// 75.5 gives 01'15"500.
		var tmp = string.Format("{0:D2}'{1:D2}\"{2:D3}", ts.Minutes, ts.Seconds, ts.Milliseconds);
		if(ts.Hours > 0)
		{
			// 3725.25 gives 01:02'05"250.
			tmp = string.Format("{0:D2}:{1}", ts.Hours, tmp);
		}
		return tmp;
	}

	public static string ToTimeStringJ(this float f)
	{
		var ts = TimeSpan.FromSeconds(f);
		// Milliseconds are dropped: 75.5 gives 01分15秒.
		var tmp = string.Format("{0:D2}分{1:D2}秒", ts.Minutes, ts.Seconds);
		if(ts.Hours > 0)
		{
			tmp = string.Format("{0:D2}時間{1}", ts.Hours, tmp);
		}
		return tmp;
	}
}
