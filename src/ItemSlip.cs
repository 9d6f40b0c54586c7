/*
 * Pickup that copies gravity, power and withstandTime onto the Slip ailment and starts it, with no
 * sound of its own.
 */
using UnityEngine;


public class ItemSlip : Item<Slip>
{
    [Header( "しがみつき時間" )]
    public float withstandTime;
    [Header( "重力加速度" )]
    public float gravity = -9.81f * 0.5f;
    [Header( "一度に登る力" )]
    public float power = 10f;

    protected override void Invocation( Slip target )
    {
        target.gravity = gravity;
        target.power = power;
        target.withstandTime = withstandTime;

        target.Begin();
    }
}
