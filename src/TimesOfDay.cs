/*
 * Names the three times of day: daytime, evening and night.
 */
using UnityEngine;


/// <summary>
/// 昼夜の切り替え
/// </summary>
public enum TimesOfDay
{
	DayTime, ///< 昼
	Evening, ///< 夕
	Night, ///< 夜
}
