/*
 * Shared ease-in-out curves over time 0–1: one rises from 0 to 1, the other falls from 1 to 0.
 */
using UnityEngine;

static class AnimationCurveExtensions
{
    public static AnimationCurve Smooth01 = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public static AnimationCurve Smooth10 = AnimationCurve.EaseInOut(0, 1, 1, 0);
}
