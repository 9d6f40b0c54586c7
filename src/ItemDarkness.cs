/*
 * Pickup that passes its inherited level to the Darkness ailment and starts it.
 */
using UnityEngine;


public class ItemDarkness : Item<Darkness>
{
    protected override void Invocation( Darkness target )
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_dark" );
        target.level = level;
        target.Begin();
    }
}
