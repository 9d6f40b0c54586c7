/*
 * Pickup that plays a voice clip, passes its length to the Wave ailment and starts it.
 */
using UnityEngine;


/// <summary>
/// 波
/// </summary>
public class ItemWave : Item<Wave>
{
    [Header( "波の幅" )]
    public float length = 10f;

    protected override void Invocation( Wave target )
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_ohmygod" );

        target.length = length;
        target.Begin();
    }
}
