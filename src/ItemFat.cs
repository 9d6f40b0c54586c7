/*
 * Pickup that copies five climbing parameters onto the Overweight ailment before starting it;
 * Overweight then swaps them into Saitou while it is active.
 */
using UnityEngine;


public class ItemFat : Item<Overweight>
{
    /// <summary>
    /// Defaults to zero; then, unless sweating, Saitou skips the cling at the top of a hop and
    /// falls at once.
    /// </summary>
    [Header( "しがみつき時間" )]
    public float withstandTime;
    [Header( "重力加速度" )]
    public float gravity = -9.81f * 0.5f;
    [Header( "一度に登る力" )]
    public float power = 10f;
    [Header( "疲労中の一度に登る力" )]
    public float fatiguePower = 4f;
    [Header( "疲労中のしがみつき時間" )]
    public float fatigueWithstandTime = 0.5f;

    protected override void Invocation( Overweight target )
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_fat" );

        target.gravity = gravity;
        target.power = power;
        target.withstandTime = withstandTime;
        target.fatiguePower = fatiguePower;
        target.fatigueWithstandTime = fatigueWithstandTime;

        target.Begin();
    }
}
