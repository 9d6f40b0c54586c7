/*
 * Pickup that plays a voice clip, passes its rotateAngle to the BadWithDirections ailment and
 * starts it.
 */
using UnityEngine;


public class ItemBadWithDirections : Item<BadWithDirections>
{
    [Header( "回転角度" )]
    public float rotateAngle = 30f;

    protected override void Invocation( BadWithDirections target )
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_rotate" );

        target.rotateAngle = rotateAngle;
        target.Begin();
    }
}
