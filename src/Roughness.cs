/*
 * Makes climb strength alternate by replacing Saitou's power function; with the default percents
 * and power 5, the first tap (count 1) gives 6 and the second gives 4.
 */
using UnityEngine;


/// <summary>
/// 荒い
/// </summary>
public class Roughness : StatusAilment
{
    public Saitou saitou;
    public float[] percents = new float[]{ 0.8f, 1.2f };
    protected override void Initialize()
    {
        saitou.ChangeGetPowerFunc(( power, climbCount )=> power * percents[ climbCount % percents.Length ] );
    }

    protected override void Destruct()
    {
        saitou.ResetGetPowerFunc();
    }
}
