/*
 * Pickup that plays a voice clip, copies its distortion and length targets onto the Confusion
 * ailment and starts it.
 */
using UnityEngine;


public class ItemConfusion : Item<Confusion>
{
    [Header( "歪みの強度" )]
    public float distortion = 30f;
    [Header( "歪みの強度" )]
    public float length = 0.5f;

    protected override void Invocation( Confusion target )
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_ohmygod" );

        target.distortion = distortion;
        target.length = length;
        target.Begin();
    }
}
