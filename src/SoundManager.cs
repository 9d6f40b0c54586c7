/*
 * Plays the BGM and the sound effects on two AudioSources (children "BGM" and "SE"). Clips load
 * from Resources by path; the volumes come from the save data.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    AudioSource bgmSource;
    AudioSource seSource;

    public float bgmVolume { get; private set; }
    public float seVolume { get; private set; }

    /// <summary>
    /// BGMのオン/オフ（ミュート）
    /// </summary>
    public bool enabledBGM
    {
        // Muting leaves bgmVolume untouched, so turning BGM back on restores the same level.
        get { return !bgmSource.mute; }
        set { bgmSource.mute = !value; }
    }

    /// <summary>
    /// SEのオン/オフ（ミュート）
    /// </summary>
    public bool enabledSE
    {
        get { return !seSource.mute; }
        set { seSource.mute = !value; }
    }

    void Awake()
    {
        // Both sources live on children of this object, so they share its lifetime; only the BGM
        // source loops.
        bgmSource = CreateSource("BGM");
        bgmSource.loop = true;
        seSource = CreateSource("SE");
        // Saved volumes are applied on start, defaulting to full volume 1 when nothing is saved.
        ChangeVolumeBGM(DataManager.Load(Const.BGMVolumeTag, 1f));
        ChangeVolumeSE(DataManager.Load(Const.SEVolumeTag, 1f));
    }

    AudioSource CreateSource(string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(transform);
        return child.AddComponent<AudioSource>();
    }

    public void PlayBGM(string path)
    {
        bgmSource.clip = Resources.Load<AudioClip>(path);
        bgmSource.Play();
    }

    public void PauseBGM()
    {
        bgmSource.Pause();
    }

    public void UnPauseBGM()
    {
        bgmSource.UnPause();
    }

    /// <summary>
    /// BGMを最初から再生し直す
    /// </summary>
    public void ReplayBGM()
    {
        // Play on the current clip restarts it from the beginning, whereas UnPauseBGM resumes it.
        bgmSource.Play();
    }

    /// <summary>
    /// SEを再生する。onEndは再生が終わったときに呼ばれる
    /// </summary>
    public void PlaySE(string path, Action onEnd = null)
    {
        var clip = Resources.Load<AudioClip>(path);
        // PlayOneShot lets effects overlap on the one source instead of cutting each other off.
        seSource.PlayOneShot(clip);
        if (onEnd != null)
        {
            // onEnd is timed by the clip length on a coroutine of this manager, so StopSE does not
            // cancel it.
            this.CallWaitForSeconds(clip.length, onEnd);
        }
    }

    public void StopSE()
    {
        seSource.Stop();
    }

    public void ChangeVolumeBGM(float volume)
    {
        // Applies the volume now without saving it; SaveVolumeBGM keeps it separately, so callers
        // that want both must call both.
        bgmVolume = volume;
        bgmSource.volume = volume;
    }

    public void ChangeVolumeSE(float volume)
    {
        seVolume = volume;
        seSource.volume = volume;
    }

    public void SaveVolumeBGM(float volume)
    {
        DataManager.Save(Const.BGMVolumeTag, volume);
    }

    public void SaveVolumeSE(float volume)
    {
        DataManager.Save(Const.SEVolumeTag, volume);
    }

    public void ChangeBGMAudioMixerGroup(AudioMixerGroup group)
    {
        bgmSource.outputAudioMixerGroup = group;
    }

    public void ResetBGMAudioMixerGroup()
    {
        // With no group, the BGM goes straight to the listener instead of through a mixer.
        bgmSource.outputAudioMixerGroup = null;
    }
}
