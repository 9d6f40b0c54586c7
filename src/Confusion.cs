/*
 * Turns on a camera filter and an audio mixer snapshot while the ailment is active. Initialize
 * eases the filter's Distortion and Length toward the configured values and moves the BGM to the
 * confusion mixer group. Destruct eases both values back to zero in Disable, which turns the
 * filter off and restores the BGM group only after the distortion ramp ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;


public class Confusion : StatusAilment
{
    public float distortion = 30f;
    public float length = 0.5f;
#region components
    public CameraFilterPack_Distortion_Dream2 cameraFilter;
    public AudioMixerGroup confusionMixerGroup;
    public AudioMixerSnapshot defaultSnapshot,
    confusionSnapshot;
#endregion

    protected override void Initialize()
    {
        cameraFilter.enabled = true;
        StartCoroutine( LerpTargetDistortion( distortion ) );
        StartCoroutine( LerpTargetLength( length ) );
        confusionSnapshot.TransitionTo( 1f );
        SingletonMonoBehaviour<SoundManager>.Instance.ChangeBGMAudioMixerGroup( confusionMixerGroup );
    }

    protected override void Destruct()
    {
        StartCoroutine( Disable() );
        defaultSnapshot.TransitionTo( 1f );
    }

    IEnumerator Disable()
    {
        Coroutine c = StartCoroutine( LerpTargetDistortion( 0f ) );
        StartCoroutine( LerpTargetLength( 0f ) );
        // Only the distortion ramp is awaited; both ramps add the same step each frame, so they
        // finish together.
        yield return c;
        cameraFilter.enabled = false;
        SingletonMonoBehaviour<SoundManager>.Instance.ResetBGMAudioMixerGroup();
    }

    IEnumerator LerpTargetDistortion( float to )
    {
        float from = cameraFilter.Distortion;
        // t grows by the smoothed frame time, so a ramp lasts about one second; Mathf.Lerp clamps
        // t, so the last frame lands exactly on the target.
        float t = 0;
        while( t < 1f ){
            t += Time.smoothDeltaTime;
            cameraFilter.Distortion = Mathf.Lerp( from, to, t );
            yield return null;
        }
    }

    IEnumerator LerpTargetLength( float to )
    {
        float from = cameraFilter.Length;
        float t = 0;
        while( t < 1 ){
            t += Time.smoothDeltaTime;
            cameraFilter.Length = Mathf.Lerp( from, to, t );
            yield return null;
        }
    }
}
