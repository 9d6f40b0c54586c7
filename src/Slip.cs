/*
 * Swaps Saitou's gravity, power, withstand and fatigue parameters for this ailment's values,
 * saving the originals on Initialize and writing them back on Destruct.
 */
using UnityEngine;


/// <summary>
/// すべった
/// </summary>
public class Slip : StatusAilment
{
    public Saitou saitou;
    public float withstandTime, fatigueWithstandTime;

    float tmpGravity,
    tmpPower,
    tmpWithstandTime,
    tmpFatiguePower,
    tmpFatigueWithstandTime;
    public float gravity = -9.81f * 0.5f;
    public float power = 10f;
    public float fatiguePower = 10f;

    protected override void Initialize()
    {
        // Overweight saves and restores the same fields, so with both active Saitou gets its
        // original values back only if they end in reverse order of starting.
        tmpGravity = saitou.gravity;
        tmpPower = saitou.power;
        tmpWithstandTime = saitou.withstandTime;
        tmpFatiguePower = saitou.fatiguePower;
        tmpFatigueWithstandTime = saitou.fatigueWithstandTime;

        saitou.gravity = gravity;
        saitou.power = power;
        saitou.withstandTime = withstandTime;
        saitou.fatiguePower = fatiguePower;
        saitou.fatigueWithstandTime = fatigueWithstandTime;
    }

    protected override void Destruct()
    {
        saitou.gravity = tmpGravity;
        saitou.power = tmpPower;
        saitou.withstandTime = tmpWithstandTime;
        saitou.fatiguePower = tmpFatiguePower;
        saitou.fatigueWithstandTime = tmpFatigueWithstandTime;
    }
}
