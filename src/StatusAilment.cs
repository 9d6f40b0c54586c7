/*
 * Runs a temporary status effect that lasts until the player climbs effectHeight higher than where
 * it began. Begin records that cure height, spawns particle copies and calls the subclass
 * Initialize. Update calls End once ClimbHeight reaches it, which spawns particles again and calls
 * Destruct. Wave fades a wave camera filter and an audio snapshot in and out.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Linq;

public abstract class StatusAilment : MonoBehaviour
{
    public ParticleSystem smoke;
    [UnityEngine.Serialization.FormerlySerializedAs("light")]
    public ParticleSystem lightParticle;
    public float effectHeight = 10;

    /// <summary>
    /// float.MaxValue means inactive; e.g. Begin at height 30 with effectHeight 10 ends the effect
    /// at 40.
    /// </summary>
    float cureHeight = float.MaxValue;

    void Update()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.saitou.ClimbHeight < cureHeight)
        {
            return;
        }
        End();
    }

    public void Begin()
    {
        cureHeight = SingletonMonoBehaviour<GameManager>.Instance.saitou.ClimbHeight + effectHeight;
        changeParticle();
        Initialize();
    }

    public void End(bool change = true)
    {
        // A cureHeight above half of float.MaxValue means inactive, so a second End, or End before
        // Begin, skips Destruct.
        if (float.MaxValue / 2 < cureHeight) { return; }
        cureHeight = float.MaxValue;
        if (change) { changeParticle(); }
        Destruct();
    }

    void changeParticle()
    {
        if (smoke)
        {
            // The templates stay as they are; each call clones them at the template position under
            // the same parent.
            var newSmoke = Instantiate(smoke);
            newSmoke.gameObject.SetActive(true);
            newSmoke.transform.position = smoke.transform.position;
            newSmoke.transform.parent = smoke.transform.parent;
            newSmoke.Play();
        }
        if (lightParticle)
        {
            var newLight = Instantiate(lightParticle);
            newLight.gameObject.SetActive(true);
            newLight.transform.position = lightParticle.transform.position;
            newLight.transform.parent = lightParticle.transform.parent;
            newLight.Play();
        }
    }

    protected abstract void Initialize();
    protected abstract void Destruct();
}

public class Wave : StatusAilment
{
    public CameraFilterPack_Distortion_Wave_Horizontal cameraFilter;
    public AudioMixerSnapshot defaultSnapshot;
    public AudioMixerSnapshot waveSnapshot;
    public float length = 10;

    protected override void Initialize()
    {
        cameraFilter.enabled = true;
        StartCoroutine(LerpTargetLength(length));
        waveSnapshot.TransitionTo(1);
    }

    protected override void Destruct()
    {
        StartCoroutine(Disable());
        defaultSnapshot.TransitionTo(1);
    }

    IEnumerator Disable()
    {
        var c = StartCoroutine(LerpTargetLength(0));
        // Waiting on the nested coroutine keeps the filter on until Length reaches 0.
        yield return c;
        cameraFilter.enabled = false;
    }

    IEnumerator LerpTargetLength(float to)
    {
        float from = cameraFilter.Length;
        float t = 0;
        while (t < 1)
        {
            // With no duration divisor each lerp takes about one second, like the snapshot
            // transitions.
            t += Time.smoothDeltaTime;
            cameraFilter.Length = Mathf.Lerp(from, to, t);
            yield return null;
        }
    }
}
