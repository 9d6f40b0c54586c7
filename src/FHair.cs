/*
 * Shows the big hair sprite and activates the hair animator's object on start; on end it hides the
 * sprite and fires the animator's end trigger.
 */
using UnityEngine;


/// <summary>
/// F毛
/// </summary>
public class FHair : StatusAilment
{
    public Animator fHairAnimator;
    public SpriteRenderer bigHair;

    protected override void Initialize()
    {
        bigHair.enabled = true;
        fHairAnimator.gameObject.SetActive( true );
    }

    protected override void Destruct()
    {
        bigHair.enabled = false;
        fHairAnimator.SetTrigger( "end" );
    }
}
