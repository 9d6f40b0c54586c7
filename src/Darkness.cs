/*
 * Shows the sanglass sprite and drives this GameObject's Animator with the Level integer and the
 * Begin and End triggers, so an Animator must sit on the same object.
 */
using UnityEngine;


/// <summary>
/// 闇
/// </summary>
public class Darkness : StatusAilment
{
#region components
    public SpriteRenderer sanglass;
#endregion

    [Range( 1, 2 )]
    public int level = 1;

    protected override void Initialize()
    {
        sanglass.enabled = true;
        var animator = GetComponent<Animator>();
        animator.SetInteger( "Level", level );
        animator.SetTrigger( "Begin" );
    }

    protected override void Destruct()
    {
        sanglass.enabled = false;
        GetComponent<Animator>().SetTrigger( "End" );
    }
}
