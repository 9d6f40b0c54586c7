/*
 * Moves a bird sideways at speed units per second while moveFlag is set and destroys it once x
 * leaves -15..15.
 */
using UnityEngine;


public class Sparrow : MonoBehaviour
{
    public Animator birdAnimator;
    public bool moveFlag, flyFlag;
    bool isPlayingSE;

    public float speed = -1f;

    void OnEnable(){ birdAnimator.SetBool( "fly", flyFlag ); }

    void Update()
    {
        if( !moveFlag ) return;

        transform.AddPositionX( speed * Time.smoothDeltaTime );
        if( transform.position.x < -15 || transform.position.x > 15f ) Destroy( gameObject );

        // The chirp starts on entering -4..4; the PlaySE callback clears the flag, so it can chirp
        // again while still in range.
        if( !isPlayingSE )
            if( transform.position.x < 4f && transform.position.x > -4f ){
                isPlayingSE = true;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_takashi_piyo", ()=> isPlayingSE = false );
            }
    }
}
