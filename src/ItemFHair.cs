/*
 * Pickup that plays a voice clip and starts the FHair ailment.
 */
using UnityEngine;


public class ItemFHair : Item<FHair>
{
    protected override void Invocation( FHair target )
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_hair" );

        target.Begin();
    }
}
